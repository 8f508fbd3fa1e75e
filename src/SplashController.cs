/*
 * Splash screen that spins rota and, 10 seconds after Start, hands Inicio_pizza to UnityManager's
 * LoadSceneMute.
 */
using System.Collections;
using UnityEngine;

public class SplashController : MonoBehaviour
{
	public GameObject rota;
	
	// Use this for initialization
	void Start()
	{
		StartCoroutine (splash ());
	}

	IEnumerator splash()
	{
		yield return new WaitForSeconds (10F);
		UnityManager.GetActiveUnityManager.LoadSceneMute ("Inicio_pizza");
	}

	/// <summary>
	/// Forcing normal time scale every tick keeps the scaled 10 s wait from stalling.
	/// </summary>
	void FixedUpdate()
	{
		Time.timeScale = 1;
	}

	void Update ()
	{
		Time.timeScale = 1;
		if (Input.GetKeyUp (KeyCode.Escape))
		{
		}
		rotacion ();
	}
	
	void rotacion()
	{
		rota.GetComponent<Transform>().Rotate(Vector3.back, 720 * Time.deltaTime);
	}
}
