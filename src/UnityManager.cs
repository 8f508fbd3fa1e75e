using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

/// <summary>
/// Loads scenes for the controllers and keeps the ad unit ids and the interstitial ad. It is made on
/// first use and kept across scene loads.
/// </summary>
public class UnityManager : MonoBehaviour
{
	private static UnityManager activo;
	private string clave_video = "ca-app-pub-3940256099942544/5224354917";
	private string clave_intersticial = "ca-app-pub-3940256099942544/1033173712";
	private InterstitialAd intersticial;

	public static UnityManager GetActiveUnityManager
	{
		get
		{
			if (activo == null) {
				GameObject objeto = new GameObject ("UnityManager");
				DontDestroyOnLoad (objeto);
				activo = objeto.AddComponent<UnityManager> ();
				activo.pide_intersticial ();
			}
			return activo;
		}
	}

	void pide_intersticial()
	{
		intersticial = new InterstitialAd (clave_intersticial);
		intersticial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void LoadSceneMute(string escena)
	{
		SceneManager.LoadScene (escena);
	}

	public string getVideoRewardKey()
	{
		return clave_video;
	}

	public void ForcePub()
	{
		if (intersticial.IsLoaded ()) {
			intersticial.Show ();
		}
		pide_intersticial ();
	}
}
