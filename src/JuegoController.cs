/*
 * Runs one delivery round. Start reads the saved money, shows the chosen van body, sets the round
 * time by mode and places the first target. Each frame Update watches shared Global flags: Escape
 * toggles pause, and when Global.pedido_realizado is raised it pays, updates counters and calls
 * establece_pedido for the next target. Mode 1 always shows a random house from pedidos. Mode 2
 * alternates pickup and delivery legs, tracked by the parity of contador_pasadas. Money lives
 * under the PlayerPrefs key dineroFull and is reread before each payment.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class JuegoController : MonoBehaviour
{
	public GameObject panel_pausa;
	public GameObject quad_pizza;
	public Texture normal;
	public GameObject van1;
	public GameObject van2;
	public GameObject van3;
	public GameObject van4;
	public Text text_extratime;
	public GameObject cuerpaso_go;
	private bool esta_cargado;
	public Text dinerito;
	/// <summary>
	/// Cached copy of the dineroFull preference, shown in dinerito with a trailing dollar sign.
	/// </summary>
	private int moneyActual;
	public AudioSource musica;
	public AudioSource entregado_sound;
	public Helper helperArrow;
	public Text text_num_pizzas;
	public GameObject pizza_recoger;
	/// <summary>
	/// Counts calls to establece_pedido in mode 2; its parity decides the kind of leg, and Update
	/// reads it after the increment.
	/// </summary>
	private int contador_pasadas;
	private bool es_primera_pasada = true;
	/// <summary>
	/// Every slot needs an object, since oculta_todos_pedidos calls SetActive on each entry.
	/// </summary>
	public GameObject[] pedidos = new GameObject[60];
	// Use this for initialization
	void Start()
	{
		contador_pasadas = 0;
		inicia_modo ();
		// Reads 0 when the key has never been written.
		moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
		dinerito.text = moneyActual.ToString () + "$";
		// Makes the round run at normal speed whatever time scale the previous scene left.
		Time.timeScale = 1f;
		Global.num_pizzas = 0;
		inicia_cuerpo ();
		// Round length in seconds: 210 for mode 1, 270 for mode 2; any other mode keeps the
		// previous Global.tiempo_juego.
		if (Global.modo_juego == 1) {
			Global.tiempo_juego = 210f;
		} else if (Global.modo_juego == 2) {
			Global.tiempo_juego = 270f;
		}
		Global.juego_pausado = false;
		Global.juego_completado = false;
		// Runs after contador_pasadas is reset to 0, so in mode 2 the first leg is a pickup.
		establece_pedido ();
		// Music starts 0.1 s later through a coroutine.
		WaitMusic (0.1f);
	}
	
	/// <summary>
	/// Restarts the clip from the beginning when sound is on; with sound off nothing happens, even
	/// to a clip already playing.
	/// </summary>
	void reproduce_sonido(AudioSource soni)
	{
		if (Global.sonido) {
			if (soni.isPlaying) {
				soni.Stop ();
			}
			soni.Play ();
		}
	}

	/// <summary>
	/// Stops the clip regardless of the sound setting.
	/// </summary>
	void detiene_sonido(AudioSource soni)
	{
		if (soni.isPlaying) {
			soni.Stop ();
		}
	}
	
	void oculta_todos_pedidos()
	{
		pizza_recoger.SetActive (false);
		for (int i = 0; i < pedidos.Length; i++) {
			pedidos[i].SetActive(false);
		}
	}

	/// <summary>
	/// Hides every target, shows the next one, and only then asks helperArrow for a new target so
	/// the arrow follows the visible one.
	/// </summary>
	void establece_pedido()
	{
		oculta_todos_pedidos ();
		if (Global.modo_juego == 1) {
			//cojo uno al azar y lo establezco como nuevo pedido
			int  nuevo_pedido = UnityEngine.Random.Range(1, pedidos.Length + 1);
			// Integer Random.Range excludes its upper bound, so the roll is 1..Length and the
			// index 0..Length-1; with 60 entries a roll of 60 selects pedidos[59].
			Global.pos_pedido_act = nuevo_pedido-1;
			pedidos[Global.pos_pedido_act].SetActive(true);
		} else if (Global.modo_juego == 2) {
			// Even counter: pickup leg, shop pizza shown and no house. Odd counter: a random
			// house. Sequence: 0 pickup, 1 delivery, 2 pickup.
			if (contador_pasadas % 2 == 0) {
				//showo la pizza a recoger
				pizza_recoger.SetActive(true);
			} else {
				//guardo la pizza en la cama
				pizza_recoger.SetActive(false);
				int  nuevo_pedido = UnityEngine.Random.Range(1, pedidos.Length + 1);
				Global.pos_pedido_act = nuevo_pedido-1;
				pedidos[Global.pos_pedido_act].SetActive(true);
			}
			contador_pasadas++;
		}
		helperArrow.getNewTarget ();
	}

	void inicia_cuerpo()
	{
		// Shows only the van matching Global.van_act; values outside 1..4 leave all four bodies as
		// they were in the scene.
		switch (Global.van_act) {
		case 1:
			desactiva_todos_cuerpos();
			van1.SetActive(true);
			break;
		case 2:
			desactiva_todos_cuerpos();
			van2.SetActive(true);
			break;
		case 3:
			desactiva_todos_cuerpos();
			van3.SetActive(true);
			break;
		case 4:
			desactiva_todos_cuerpos();
			van4.SetActive(true);
			break;
		}
	}

	void desactiva_todos_cuerpos()
	{
		van1.SetActive (false);
		van2.SetActive (false);
		van3.SetActive (false);
		van4.SetActive (false);
	}

	void inicia_modo()
	{
		// Mode 2 opens with the shop pizza visible; establece_pedido sets it again on each leg.
		if (Global.modo_juego == 1) {
			pizza_recoger.SetActive(false);
		} else if (Global.modo_juego == 2) {
			pizza_recoger.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Escape toggles between pause and resume using Global.juego_pausado.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if(!Global.juego_pausado)
			{
				pausa_juego();
			}
			else
			{
				restaura_juego();
			}	
		}
		
		// Clearing this flag and ha_pasado_trigger here makes each reached target score once.
		if(Global.pedido_realizado)
		{
			reproduce_sonido(entregado_sound);
			Global.pedido_realizado = false;
			Global.ha_pasado_trigger = false;
			quad_pizza.GetComponent<MeshRenderer>().material.mainTexture = normal;
			if (Global.modo_juego == 1) {
				Global.num_pizzas++;
				// Rereads the stored balance before adding, so the saved value stays
				// authoritative: 100 saved becomes 125 saved and shown.
				moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
				moneyActual = moneyActual + 25;
				PlayerPrefs.SetInt("dineroFull", moneyActual);
				dinerito.text = moneyActual.ToString () + "$";
			} else if (Global.modo_juego == 2) {
				// The counter was already advanced past the finished leg, so even here means a
				// delivery just ended. After pickup (0) and delivery (1) the counter is 2: pay 25
				// and add 10 s. Odd means only a pickup happened.
				if (contador_pasadas % 2 == 0) {
					Global.num_pizzas++;
					moneyActual = PlayerPrefs.GetInt("dineroFull", 0);
					moneyActual = moneyActual + 25;
					PlayerPrefs.SetInt("dineroFull", moneyActual);
					dinerito.text = moneyActual.ToString () + "$";
					Global.tiempo_juego = Global.tiempo_juego + 10f;
					text_extratime.text = "EXTRA TIME !";
					Global.tiene_extratime = true;
					// Blinks the message and clears Global.tiene_extratime after about 2 seconds.
					Wait_extra (0.5f);
				} else {
					text_extratime.text = string.Empty;
				}
			}
			// Concatenating string.Empty turns the count into text.
			text_num_pizzas.text = Global.num_pizzas + string.Empty;
			// Called after scoring because the scoring branch must read contador_pasadas before
			// establece_pedido advances it.
			establece_pedido ();
		}
	}
	
	public void NextCamera()
	{
		CameraSwitch cameraSwitch = FindObjectOfType<CameraSwitch>();
		cameraSwitch.NextCamera();
	}
	
	/// <summary>
	/// A time scale of 0 freezes scaled motion and WaitForSeconds coroutines. The listener is muted
	/// only when sound is on, Vibration.Vibrate(100) is called when vibration is on, and the pause
	/// panel is shown.
	/// </summary>
	public void pausa_juego()
	{
		Global.juego_pausado = true;
		Time.timeScale = 0;
		if (Global.sonido) {
			AudioListener.volume = 0;
		}
		if (Global.vibracion) {
			Vibration.Vibrate (100);
		}
		panel_pausa.SetActive (true);
	}
	
	/// <summary>
	/// Reverses pausa_juego; volume returns to 1 only under the same sound condition used to mute.
	/// </summary>
	public void restaura_juego()
	{
		Global.juego_pausado = false;
		Time.timeScale = 1;
		if (Global.sonido) {
			AudioListener.volume = 1;
		}
		panel_pausa.SetActive (false);
	}
	
	/// <summary>
	/// Time scale and AudioListener.volume are global and survive a scene load, so they are reset
	/// before reloading.
	/// </summary>
	public void reinicia_juego()
	{
		Time.timeScale = 1;
		if (Global.sonido) {
			AudioListener.volume = 1;
		}
		// Reloads the current scene by name, which rebuilds this controller and runs Start again.
		SceneManager.LoadSceneAsync (SceneManager.GetActiveScene().name);
	}
	
	/// <summary>
	/// Same reset as reinicia_juego, then loads Inicio_pizza.
	/// </summary>
	public void exit()
	{
		Time.timeScale = 1;
		if (Global.sonido) {
			AudioListener.volume = 1;
		}
		SceneManager.LoadSceneAsync ("Inicio_pizza");
	}
	
	public void Wait(float seconds)
	{
		StartCoroutine(_wait(seconds));
	}
	
	IEnumerator _wait(float time)
	{
		yield return new WaitForSeconds(time);
		esta_cargado = true;
	}
	
	public void Wait_extra(float seconds)
	{
		StartCoroutine(_wait_extra(seconds));
	}
	
	/// <summary>
	/// Toggles the message with scaled-time waits totalling 2 s, so pausing also pauses the
	/// blinking.
	/// </summary>
	IEnumerator _wait_extra(float time)
	{
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = string.Empty;
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = "EXTRA TIME !";
		yield return new WaitForSeconds(0.5f);
		text_extratime.text = string.Empty;
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = "EXTRA TIME !";
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = string.Empty;
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = "EXTRA TIME !";
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = string.Empty;
		Global.tiene_extratime = false;
	}

	public void WaitMusic(float seconds)
	{
		StartCoroutine(_waitmusic(seconds));
	}
	
	/// <summary>
	/// Goes through reproduce_sonido, so the sound setting still applies after the delay.
	/// </summary>
	IEnumerator _waitmusic(float time)
	{
		yield return new WaitForSeconds(time);
		reproduce_sonido (musica);
	}
}
