using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens a scene through the example's table and drives it with the example's commands.
/// </summary>
static class Escena
{
	public static void abre(string escena)
	{
		Time.timeScale = 1;
		Programa.abre(escena);
	}

	public static void corre(params string[] ordenes)
	{
		foreach (string orden in ordenes) {
			Assert.True(Programa.ejecuta(orden), orden);
		}
	}

	public static string nombre => SceneManager.GetActiveScene().name;

	public static GameObject objeto(string nombre)
	{
		return SceneManager.GetActiveScene().GetRootGameObjects().First(o => o.name == nombre);
	}

	public static string texto(string nombre)
	{
		return objeto(nombre).GetComponent<Text>().text;
	}
}
