/*
 * Main menu. Start only sets an animation flag, Escape hands Inicio_pizza to UnityManager's
 * LoadSceneMute, and the three button handlers load the mode, settings and controls scenes
 * directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPrincipalController : MonoBehaviour
{
	public GameObject golock_pantalla;
	public GameObject gobt_newgame;
	public GameObject gobt_settings;
	public GameObject gobt_controls;
	
	private bool esta_animando;
	
	// Use this for initialization
	void Start()
	{
		inicia_animacion_botones ();
	}

	void inicia_animacion_botones()
	{
		esta_animando = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			UnityManager.GetActiveUnityManager.LoadSceneMute ("Inicio_pizza");
		}
	}

	public void OnNewGame()
	{
		// Synchronous load by name; the scene must be listed in the build settings.
		SceneManager.LoadScene("Modo_pizza");
	}

	public void OnSettings()
	{
		SceneManager.LoadScene("Ajustes_pizza");
	}

	public void OnControls()
	{
		SceneManager.LoadScene("Controles_pizza");
	}
}
