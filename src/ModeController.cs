/*
 * Mode selection screen. Start loads the best scores for both modes from PlayerPrefs. Each mode
 * button writes Global.modo_juego and opens an info popup with that mode's text and best score.
 * pulsa_ok then goes to van selection, which reads the mode from Global. Escape closes the popup
 * if it is open, otherwise returns to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class ModeController : MonoBehaviour
{
	private int mejor_classic;
	private int mejor_new;
	private bool tiene_emergente;
	public GameObject emergente_info;
	public Text texto_info;
	public Text best_text;
	// Use this for initialization
	void Start()
	{
		tiene_emergente = false;
		// Both scores default to 0 when none has been saved.
		mejor_classic = PlayerPrefs.GetInt("best_classic", 0);
		mejor_new = PlayerPrefs.GetInt("best_new", 0);
	}

	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			if (tiene_emergente) {
				tiene_emergente = false;
				emergente_info.SetActive(false);
			} else {
				OnBack ();
			}
		}
	}

	public void OnBack()
	{
		UnityManager.GetActiveUnityManager.LoadSceneMute ("Menu_pizza");
	}

	public void pulsa_classic_mode()
	{
		Global.modo_juego = 1;
		emergente_info.SetActive (true);
		texto_info.text = "How many people\ncan you deliver pizza\nin a specific time frame?";
		best_text.text = "best: " + mejor_classic + " pizzas";
		tiene_emergente = true;
	}

	public void pulsa_new_mode()
	{
		Global.modo_juego = 2;
		emergente_info.SetActive (true);
		texto_info.text = "Deliver pizza from\npizza shop to people";
		best_text.text = "best: " + mejor_new + " pizzas";
		tiene_emergente = true;
	}
	
	public void pulsa_ok()
	{
		SceneManager.LoadScene("SeleccionVan_pizza");
	}
}
