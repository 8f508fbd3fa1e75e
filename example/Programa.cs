// The start: plays the Unity player's part. It builds each scene's objects when the engine stand-in
// loads it, runs frames, passes on taps and keys, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The scenes of the build: the project's components in each, and the objects that their public
/// fields need, made and wired as the scene files would. Scenes not in the table load empty.
/// </summary>
public static class Escenas
{
	public static readonly Dictionary<string, Type[]> tabla = new Dictionary<string, Type[]>
	{
		{ "Splash_pizza", new[] { typeof(SplashController) } },
		{ "Menu_pizza", new[] { typeof(MenuPrincipalController) } },
		{ "Modo_pizza", new[] { typeof(ModeController) } },
		{ "SeleccionVan_pizza", new[] { typeof(SeleccionController) } },
		{ "Game_pizza", new[] { typeof(JuegoController), typeof(CameraSwitch), typeof(mueve_pizza_tienda), typeof(MobileControlRig) } },
	};
	private static int hechos;

	public static void construye(Scene escena)
	{
		foreach (Type tipo in tabla.GetValueOrDefault(escena.name, Type.EmptyTypes)) {
			Component componente = agrega(new GameObject(tipo.Name), tipo);
			foreach (FieldInfo campo in tipo.GetFields()) {
				cablea(componente, campo);
			}
		}
	}

	static void cablea(Component componente, FieldInfo campo)
	{
		Type tipo = campo.FieldType.IsArray ? campo.FieldType.GetElementType() : campo.FieldType;
		// What the code only ever shows on an action starts hidden.
		bool oculto = campo.Name == "panel_pausa" || campo.Name == "loading" || campo.Name.StartsWith("emergente_")
			|| (componente is SeleccionController && campo.Name == "rota");
		if (tipo != typeof(GameObject) && !tipo.IsSubclassOf(typeof(Component))) {
			return;
		}
		if (!campo.FieldType.IsArray) {
			campo.SetValue(componente, nuevo_objeto(campo.Name, tipo, oculto));
			return;
		}
		Array lista = (Array)campo.GetValue(componente) ?? Array.CreateInstance(tipo, 2);
		for (int i = 0; i < lista.Length; i++) {
			lista.SetValue(nuevo_objeto(campo.Name + "[" + i + "]", tipo, oculto), i);
		}
		campo.SetValue(componente, lista);
	}

	static object nuevo_objeto(string nombre, Type tipo, bool oculto)
	{
		GameObject objeto = new GameObject(nombre);
		// Each object stands at its own place on a circle, so the helper arrow turns to each target.
		hechos++;
		objeto.transform.position = new Vector3((float)Math.Cos(hechos) * 10, 0, (float)Math.Sin(hechos) * 10);
		objeto.SetActive(!oculto);
		if (nombre == "quad_pizza") {
			agrega(objeto, typeof(MeshRenderer));
		}
		return tipo == typeof(GameObject) ? objeto : agrega(objeto, tipo);
	}

	static Component agrega(GameObject objeto, Type tipo)
	{
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(tipo).Invoke(objeto, null);
	}
}

/// <summary>
/// Reads one command a line and prints the screen after each.
/// </summary>
public static class Programa
{
	const float paso = 1 / 50f;
	private static bool ha_cargado;

	static Programa()
	{
		SceneManager.sceneLoaded += Escenas.construye;
		SceneManager.sceneLoaded += escena => ha_cargado = true;
	}

	public static void Main(string[] args)
	{
		abre(args.Length > 0 ? args[0] : "Splash_pizza");
		muestra_pantalla();
		string linea;
		while ((linea = Console.ReadLine()) != null) {
			if (ejecuta(linea)) {
				muestra_pantalla();
			}
		}
	}

	public static void abre(string escena)
	{
		SceneManager.LoadScene(escena);
		fotograma();
	}

	/// <summary>
	/// Runs one command and the frame it ends with; says so and changes nothing when it is unknown.
	/// </summary>
	public static bool ejecuta(string linea)
	{
		string[] partes = linea.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		string orden = partes.FirstOrDefault();
		string valor = partes.Length > 1 ? partes[1] : "";
		if (orden == "tap") {
			var pulsado = SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.activeSelf)
				.Select(o => o.GetComponent<MonoBehaviour>()).Where(c => c != null)
				.Select(c => (componente: c, metodo: c.GetType().GetMethod(valor, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes)))
				.FirstOrDefault(p => p.metodo != null);
			if (pulsado.metodo == null) {
				Console.WriteLine("no component here has a method " + valor);
				return false;
			}
			pulsado.metodo.Invoke(pulsado.componente, BindingFlags.DoNotWrapExceptions, null, null, null);
		} else if (orden == "key" && Enum.TryParse(valor, out KeyCode tecla)) {
			EngineHost.ReleaseKey(tecla);
		} else if (orden == "wait" && float.TryParse(valor, NumberStyles.Float, CultureInfo.InvariantCulture, out float segundos)) {
			for (int i = 1; i < Math.Round(segundos / paso); i++) {
				fotograma();
			}
		} else if (orden == "deliver") {
			// The van reaches the shown target, as the engine's trigger would tell.
			Global.pedido_realizado = true;
		} else if (orden == "scene" && valor != "") {
			SceneManager.LoadScene(valor);
		} else {
			Console.WriteLine("unknown command: " + linea);
			return false;
		}
		fotograma();
		return true;
	}

	// A frame that loads a scene is followed by one more, so that the new scene has started.
	static void fotograma()
	{
		ha_cargado = false;
		EngineHost.Frame(paso);
		if (ha_cargado) {
			EngineHost.Frame(paso);
		}
	}

	static void muestra_pantalla()
	{
		Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
		string linea = " ";
		foreach (GameObject objeto in SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.activeSelf)) {
			string cosa = describe(objeto);
			if (linea.Length + cosa.Length > 100) {
				Console.WriteLine(linea.TrimEnd(','));
				linea = " ";
			}
			linea += " " + cosa + ",";
		}
		if (linea != " ") {
			Console.WriteLine(linea.TrimEnd(','));
		}
	}

	static string describe(GameObject objeto)
	{
		string cosa = objeto.name;
		Text texto = objeto.GetComponent<Text>();
		TextMesh malla = objeto.GetComponent<TextMesh>();
		if (texto != null || malla != null) {
			cosa += " \"" + (texto != null ? texto.text : malla.text)?.Replace("\n", "\\n") + "\"";
		}
		if (objeto.GetComponent<AudioSource>()?.isPlaying == true) {
			cosa += " playing";
		}
		if (objeto.GetComponent<Button>()?.interactable == false) {
			cosa += " off";
		}
		if (objeto.GetComponent<Slider>() != null) {
			cosa += " " + objeto.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture);
		}
		if (!objeto.transform.eulerAngles.Equals(default(Vector3))) {
			cosa += " " + objeto.transform.eulerAngles;
		}
		return cosa;
	}
}
