using UnityEngine;
using UnityEngine.SceneManagement;

public class mueve_pizza_tienda : MonoBehaviour
{
	private Transform pizza;
	// Use this for initialization
	void Start () {
		pizza = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		rotacion ();
	}
	
	// ROTACION
	void rotacion(){
		// Turns 0.7° per frame about Y, so speed follows frame rate: 60 fps gives 42°/s.
		pizza.Rotate (new Vector3 (0f, 0.7f, 0f));
	}
}
