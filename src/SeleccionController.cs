/*
 * Van selection and shop screen. Start reads the balance and the lock keys m2Lock, m3Lock and
 * m4Lock, shows the van from Global.van_act and, when online, sets up a rewarded video ad. Arrow
 * buttons cycle vanActual through 1..4 and inicia_van redraws the lock state. Tapping a locked van
 * opens the price popup, OnYes spends dineroFull to unlock it, and OnVideo grants 100 after a
 * completed video or at once when none is loaded. OnGO stores the choice in Global.van_act and
 * shows the loading bar; 17 s later Update loads Game_pizza.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class SeleccionController : MonoBehaviour
{
	public Text dinerito;
	private int moneyActual;
	public GameObject tap_unlock;
	public Text pregunta_precio;
	public GameObject ima_block;
	public TextMesh text_block;
	public GameObject emergente_unlock;
	public GameObject emergente_insuficiente;
	public GameObject cosas_rotando;
	/// <summary>
	/// Van on screen, 1..4; copied to Global.van_act only when OnGO accepts it.
	/// </summary>
	private int vanActual;
	private int precio_objetivo;
	private bool esta1bloqueado;
	/// <summary>
	/// Each flag is true while its van is locked, mirroring the saved key where 1 means locked.
	/// </summary>
	private bool esta2bloqueado;
	private bool esta3bloqueado;
	private bool esta4bloqueado;
	public GameObject loading;
	/// <summary>
	/// Raised by _wait when the loading delay ends; Update consumes it once.
	/// </summary>
	private bool esta_cargado;
	public Button bt_go;
	public GameObject rota;
	/// <summary>
	/// Set by the first OnBack; after that OnGO and further OnBack calls do nothing.
	/// </summary>
	private bool ha_pulsado;

	public GameObject vana1;
	public GameObject vana2;
	public GameObject vana3;
	public GameObject vana4;
	public Slider barra_loading;
	public Text porcentajer;

	private string clave_video;
	/**
	 * video publi
	*/
	private RewardBasedVideoAd rewardBasedVideo;
	private AdRequest request_v;
	/// <summary>
	/// True once init_video has subscribed the handlers. OnDisable unsubscribes only in that case,
	/// and OnVideo checks it to set up on a later attempt.
	/// </summary>
	private bool tiene_publi_video;
	/// <summary>
	/// Raised by the rewarded callback and read on close to decide the payout.
	/// </summary>
	private bool video_terminado;

	void Start()
	{
		moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
		dinerito.text = moneyActual.ToString () + "$";
		esta1bloqueado = false;
		// A missing key reads as 1, so vans 2 to 4 start locked until OnYes writes 0.
		if (PlayerPrefs.GetInt ("m2Lock", 1) == 1) {
			esta2bloqueado = true;
		} else {
			esta2bloqueado = false;
		}
		if (PlayerPrefs.GetInt ("m3Lock", 1) == 1) {
			esta3bloqueado = true;
		} else {
			esta3bloqueado = false;
		}
		if (PlayerPrefs.GetInt ("m4Lock", 1) == 1) {
			esta4bloqueado = true;
		} else {
			esta4bloqueado = false;
		}
		// Starts on the van chosen last time.
		vanActual = Global.van_act;
		inicia_van ();
		init_video ();
	}
	
	/// <summary>
	/// Offline it only records that no ad is set up. Online it subscribes to the shared
	/// RewardBasedVideoAd instance and requests the first ad; OnVideo may call it again later.
	/// </summary>
	void init_video()
	{
		if (!AndroidNativeFunctions.isConnectInternet ()) {
			tiene_publi_video = false;
		} else {
			tiene_publi_video = true;
			// The ad unit id comes from UnityManager.
			clave_video = UnityManager.GetActiveUnityManager.getVideoRewardKey ();
			// Get singleton reward based video ad reference.
			this.rewardBasedVideo = RewardBasedVideoAd.Instance;
			
			// Called when an ad request has successfully loaded.
			this.rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded_v;
			// Called when an ad request failed to load.
			this.rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad_v;
			// Called when an ad is shown.
			this.rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened_v;
			// Called when the ad starts to play.
			this.rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted_v;
			// Called when the user should be rewarded for watching a video.
			this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded_v;
			// Called when the ad is closed.
			this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed_v;
			// Called when the ad click caused the user to leave the application.
			this.rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication_v;
			
			// Requested after subscribing, so the loaded and failed handlers see its outcome.
			this.RequestRewardedVideo ();
		}
	}
	
	private void RequestRewardedVideo()
	{
		// Builds a fresh request each time and keeps it in request_v.
		request_v = new AdRequest.Builder().Build();
		this.rewardBasedVideo.LoadAd(request_v, clave_video);
	}
	#region RewardBasedVideo callback handlers
	
	public void HandleRewardBasedVideoLoaded_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}
	
	public void HandleRewardBasedVideoFailedToLoad_v(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(
			"HandleRewardBasedVideoFailedToLoad event received with message: "
			+ args.Message);
		// A failed load is retried at once.
		RequestRewardedVideo ();
	}
	
	public void HandleRewardBasedVideoOpened_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}
	
	public void HandleRewardBasedVideoStarted_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
		// Clearing the flag at playback start means only a reward raised during this showing pays.
		video_terminado = false;
	}
	
	public void HandleRewardBasedVideoClosed_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
		// The next ad is requested before the payout so one can be ready for the next tap.
		RequestRewardedVideo ();
		// Pays 100 only if the rewarded event came before close: a balance of 400 becomes 500,
		// saved and shown. Both popups close either way.
		if (video_terminado) {
			video_terminado = false;
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (false);
			moneyActual = moneyActual + 100;
			PlayerPrefs.SetInt("dineroFull", moneyActual);
			dinerito.text = moneyActual.ToString () + "$";
		} else {
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (false);
		}
	}
	
	public void HandleRewardBasedVideoRewarded_v(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		MonoBehaviour.print(
			"HandleRewardBasedVideoRewarded event received for "
			+ amount.ToString() + " " + type);
		// The network's amount is only logged; the payout is fixed at 100 in the closed handler.
		video_terminado = true;
	}
	
	public void HandleRewardBasedVideoLeftApplication_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}
	#endregion

	/// <summary>
	/// The ad is a shared singleton, so the handlers are removed here to stop its events reaching
	/// this controller after it is disabled.
	/// </summary>
	void OnDisable()
	{
		if (tiene_publi_video) {
			this.rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded_v;
			this.rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad_v;
			this.rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened_v;
			this.rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted_v;
			this.rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded_v;
			this.rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed_v;
			this.rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication_v;
		}
	}
	
	void desactiva_todas_van()
	{
		vana1.SetActive (false);
		vana2.SetActive (false);
		vana3.SetActive (false);
		vana4.SetActive (false);
	}
	
	/// <summary>
	/// Hides all four models, then shows the current one. A locked van shows its price tag and the
	/// unlock prompt and disables GO; an unlocked one hides them. Van 1 never shows as locked.
	/// </summary>
	void inicia_van()
	{
		desactiva_todas_van ();
		switch (vanActual) {
		case 1:
			tap_unlock.SetActive(false);
			bt_go.interactable = true;
			ima_block.SetActive(false);
			vana1.SetActive(true);
			break;
		case 2:
			if(esta2bloqueado)
			{
				tap_unlock.SetActive(true);
				bt_go.interactable = false;
				ima_block.SetActive(true);
				// Price labels must match get_precio_objetivo and desbloquea_van: 1000, 1500 and
				// 2000.
				text_block.text = "1000$";
			}
			else
			{
				tap_unlock.SetActive(false);
				bt_go.interactable = true;
				ima_block.SetActive(false);
			}
			vana2.SetActive(true);
			break;
		case 3:
			if(esta3bloqueado)
			{
				tap_unlock.SetActive(true);
				bt_go.interactable = false;
				ima_block.SetActive(true);
				text_block.text = "1500$";
			}
			else
			{
				tap_unlock.SetActive(false);
				bt_go.interactable = true;
				ima_block.SetActive(false);
			}
			vana3.SetActive(true);
			break;
		case 4:
			if(esta4bloqueado)
			{
				tap_unlock.SetActive(true);
				bt_go.interactable = false;
				ima_block.SetActive(true);
				text_block.text = "2000$";
			}
			else
			{
				tap_unlock.SetActive(false);
				bt_go.interactable = true;
				ima_block.SetActive(false);
			}
			vana4.SetActive(true);
			break;
		}
	}
	
	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			// Escape is ignored while loading. Otherwise it closes an open popup or, with none
			// open, leaves the screen.
			if(!loading.activeInHierarchy)
			{
				if(emergente_unlock.activeInHierarchy || emergente_insuficiente.activeInHierarchy)
				{
					emergente_unlock.SetActive(false);
					emergente_insuficiente.SetActive(false);
				}
				else if(!emergente_unlock.activeInHierarchy && !emergente_insuficiente.activeInHierarchy)
				{
					OnBack ();
				}
			}
		}
		if (esta_cargado) {
			// Cleared before the async load so the load starts only once.
			esta_cargado = false;
			SceneManager.LoadSceneAsync ("Game_pizza");
		}
		rotacion ();
	}

	void rotacion()
	{
		// Spins 720 degrees per second, scaled by frame time.
		rota.GetComponent<Transform>().Rotate(Vector3.back, 720 * Time.deltaTime);
	}
	
	public void OnBack()
	{
		if (!ha_pulsado) {
			ha_pulsado = true;
			UnityManager.GetActiveUnityManager.LoadSceneMute ("Modo_pizza");
		}
	}
	
	public void OnGO()
	{
		// The spinner is shown before the van is checked.
		rota.SetActive (true);
		switch (vanActual) {
		case 1:
			// Each case accepts only an unlocked van and only before OnBack has run. It saves the
			// choice to Global.van_act and starts the 17 s wait that ends in loading Game_pizza.
			if (!esta1bloqueado && !ha_pulsado) {
				Global.van_act = 1;
				loading.SetActive(true);
				WaitCarrera(17f);
			}
			break;
		case 2:
			if (!esta2bloqueado && !ha_pulsado) {
				Global.van_act = 2;
				loading.SetActive(true);
				WaitCarrera(17f);
			}
			break;
		case 3:
			if (!esta3bloqueado && !ha_pulsado) {
				Global.van_act = 3;
				loading.SetActive(true);
				WaitCarrera(17f);
			}
			break;
		case 4:
			if (!esta4bloqueado && !ha_pulsado) {
				Global.van_act = 4;
				loading.SetActive(true);
				WaitCarrera(17f);
			}
			break;
		}
	}
	
	public void OnIzq()
	{
		// Wraps around: from 1 it goes to 4.
		if (vanActual > 1) {
			vanActual--;
		} else {
			vanActual = 4;
		}
		inicia_van ();
	}
	
	public void OnDer()
	{
		// Wraps around: from 4 it goes to 1.
		if (vanActual < 4) {
			vanActual++;
		} else {
			vanActual = 1;
		}
		inicia_van ();
	}
	
	public void OnTapUnlock()
	{
		// Hides the rotating display; only a locked van 2 to 4 opens the price popup.
		cosas_rotando.SetActive (false);
		switch (vanActual) {
		case 1:
			break;
		case 2:
			if(esta2bloqueado)
			{
				desbloquea_van();
			}
			break;
		case 3:
			if(esta3bloqueado)
			{
				desbloquea_van();
			}
			break;
		case 4:
			if(esta4bloqueado)
			{
				desbloquea_van();
			}
			break;
		}
	}
	
	public void OnYes()
	{
		precio_objetivo = get_precio_objetivo ();
		// With enough money it clears the lock flag, writes 0 to the matching key, deducts and
		// saves at once with PlayerPrefs.Save, then redraws; 1200 spent on van 2 leaves 200.
		// Otherwise the insufficient-funds popup replaces the unlock popup.
		if (moneyActual >= precio_objetivo) {
			if(vanActual == 2)
			{
				esta2bloqueado = false;
				PlayerPrefs.SetInt("m2Lock", 0);
			}
			else if(vanActual == 3)
			{
				esta3bloqueado = false;
				PlayerPrefs.SetInt("m3Lock", 0);
			}
			else if(vanActual == 4)
			{
				esta4bloqueado = false;
				PlayerPrefs.SetInt("m4Lock", 0);
			}
			moneyActual = moneyActual - precio_objetivo;
			PlayerPrefs.SetInt("dineroFull", moneyActual);
			PlayerPrefs.Save();
			dinerito.text = moneyActual.ToString() + "$";
			inicia_van();
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (false);
			cosas_rotando.SetActive (true);
		} else {
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (true);
			cosas_rotando.SetActive (false);
		}
	}
	
	/// <summary>
	/// Closes both popups and brings back the rotating display.
	/// </summary>
	public void OnNo_Back()
	{
		emergente_unlock.SetActive (false);
		emergente_insuficiente.SetActive (false);
		cosas_rotando.SetActive (true);
	}

	public void OnVideo()
	{
		// Online, a loaded ad is shown and its payout comes later through the closed handler. With
		// no ad loaded it requests one, calls UnityManager.ForcePub and grants 100 immediately.
		// Offline it closes the popups and shows a toast.
		if (AndroidNativeFunctions.isConnectInternet()) {
			// A scene opened offline fetches the ad once the connection is back.
			if (!tiene_publi_video) {
				init_video ();
			}
			// rewardBasedVideo is set by init_video, which the step above has just run if it had
			// not been run before.
			if (this.rewardBasedVideo.IsLoaded()) {
				rewardBasedVideo.Show();
				emergente_unlock.SetActive (false);
				emergente_insuficiente.SetActive (false);
				cosas_rotando.SetActive (true);
			} else {
				RequestRewardedVideo();
				UnityManager.GetActiveUnityManager.ForcePub();
				//si no hay video, recompensa
				moneyActual = moneyActual + 100;
				PlayerPrefs.SetInt("dineroFull", moneyActual);
				dinerito.text = moneyActual.ToString() + "$";
				emergente_unlock.SetActive (false);
				emergente_insuficiente.SetActive (false);
				cosas_rotando.SetActive (true);
			}
		} else {
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (false);
			cosas_rotando.SetActive (true);
			AndroidNativeFunctions.ShowToast("You need internet connection");
		}
	}
	
	/// <summary>
	/// Shows the price for vans 2 to 4 in the unlock popup; the purchase itself happens in OnYes.
	/// </summary>
	void desbloquea_van()
	{
		if (vanActual == 2) {
			pregunta_precio.text = "1000$";
		} else if (vanActual == 3) {
			pregunta_precio.text = "1500$";
		} else if (vanActual == 4) {
			pregunta_precio.text = "2000$";
		}
		emergente_unlock.SetActive (true);
		emergente_insuficiente.SetActive (false);
	}
	
	/// <summary>
	/// Returns 0 for van 1 or any other value.
	/// </summary>
	int get_precio_objetivo()
	{
		int precio_objetivo = 0;
		switch (vanActual) {
		case 2:
			precio_objetivo = 1000;
			break;
		case 3:
			precio_objetivo = 1500;
			break;
		case 4:
			precio_objetivo = 2000;
			break;
		}
		return precio_objetivo;
	}
	
	/// <summary>
	/// Starts two coroutines with the same duration: _wait raises esta_cargado at the end, while
	/// the bar fills in 100 steps.
	/// </summary>
	public void WaitCarrera(float seconds)
	{
		cosas_rotando.SetActive (false);
		StartCoroutine(_wait(seconds));
		StartCoroutine (_wait_barra_loading (seconds));
	}
	
	IEnumerator _wait_barra_loading(float time)
	{
		// Each step adds 1 to the slider and waits (time - 1)/100. With 17 s that is 0.16 s a
		// step, so the bar reaches its end near 16 s, a second before the scene loads.
		for (int i = 0; i < 100; i++) {
			barra_loading.value++;
			porcentajer.text = barra_loading.value + "%";
			yield return new WaitForSeconds((time - 1F) / 100F);
		}
	}
	
	IEnumerator _wait(float time)
	{
		yield return new WaitForSeconds(time);
		esta_cargado = true;
	}
}
