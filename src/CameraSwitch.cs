using UnityEngine;

/// <summary>
/// Shows one of the scene's cameras at a time. NextCamera hides the shown one and shows the next,
/// wrapping round.
/// </summary>
public class CameraSwitch : MonoBehaviour
{
	public GameObject[] objects;
	private int camara_act;

	public void NextCamera()
	{
		objects[camara_act].SetActive (false);
		camara_act = (camara_act + 1) % objects.Length;
		objects[camara_act].SetActive (true);
	}
}
