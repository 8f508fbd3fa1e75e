using UnityEngine;

/// <summary>
/// The helper arrow. It turns each frame to face the shown target: the shop pickup while it is shown,
/// else the current order.
/// </summary>
public class Helper : MonoBehaviour
{
	private Transform objetivo;

	public void getNewTarget()
	{
		JuegoController juego = FindObjectOfType<JuegoController> ();
		if (juego.pizza_recoger.activeSelf) {
			objetivo = juego.pizza_recoger.transform;
		} else {
			objetivo = juego.pedidos[Global.pos_pedido_act].transform;
		}
	}

	void Update()
	{
		if (objetivo != null) {
			transform.LookAt (objetivo);
		}
	}
}
