/*
 * Drives Game_pizza with the example's commands and checks pay, time, orders, the helper arrow,
 * pausing, restarting, cameras and the control rig. Each test sets the mode, the van and the saved
 * coins through abre_juego, runs frames for the scene's behaviours, and then reads Global,
 * PlayerPrefs and the scene's objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Escena;

public class JuegoTests
{
	/// <summary>
	/// The coins go to PlayerPrefs, whose file all tests share, so each test sets the amount it
	/// checks.
	/// </summary>
	static void abre_juego(int modo, int dinero)
	{
		Global.modo_juego = modo;
		Global.van_act = 2;
		PlayerPrefs.SetInt("dineroFull", dinero);
		abre("Game_pizza");
	}

	static GameObject[] pedidos_mostrados()
	{
		return UnityEngine.Object.FindObjectOfType<JuegoController>().pedidos.Where(p => p.activeSelf).ToArray();
	}

	/// <summary>
	/// A probe at the arrow's place looks at the expected target, and equal angles mean the arrow
	/// faces it; each built object stands at its own point on a circle, so different targets give
	/// different angles.
	/// </summary>
	static void flecha_mira_a(GameObject objetivo)
	{
		Transform flecha = objeto("helperArrow").transform;
		Transform prueba = new GameObject("prueba").transform;
		prueba.position = flecha.position;
		prueba.LookAt(objetivo.transform);
		Assert.Equal(prueba.eulerAngles, flecha.eulerAngles);
	}

	[Fact]
	public void Classic_delivery_pays_25_counts_the_pizza_once_and_shows_the_next_order_to_the_arrow()
	{
		abre_juego(1, 100);
		Assert.True(objeto("van2").activeSelf);
		Assert.False(objeto("van1").activeSelf);
		Assert.Equal(210f, Global.tiempo_juego);
		Assert.Single(pedidos_mostrados());
		// deliver only sets Global.pedido_realizado and runs a frame; wait 0.1 then runs five
		// frames of 0.02 s, four in its loop and one at the end.
		corre("deliver", "wait 0.1");
		Assert.True(objeto("entregado_sound").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(125, PlayerPrefs.GetInt("dineroFull", 0));
		Assert.Equal("125$", texto("dinerito"));
		Assert.Equal("1", texto("text_num_pizzas"));
		GameObject pedido = Assert.Single(pedidos_mostrados());
		Assert.Equal("pedidos[" + Global.pos_pedido_act + "]", pedido.name);
		flecha_mira_a(pedido);
	}

	[Fact]
	public void Pizza_shop_mode_pays_for_a_delivery_with_10_extra_seconds_and_nothing_for_a_pickup()
	{
		abre_juego(2, 0);
		Assert.Equal(270f, Global.tiempo_juego);
		Assert.True(objeto("pizza_recoger").activeSelf);
		Assert.Empty(pedidos_mostrados());
		// The first deliver is the pickup and pays nothing; the second is an order, paying 25
		// coins and adding time, 270 + 10 = 280 s.
		corre("deliver");
		Assert.Equal(0, PlayerPrefs.GetInt("dineroFull", 0));
		Assert.Equal(270f, Global.tiempo_juego);
		Assert.False(objeto("pizza_recoger").activeSelf);
		flecha_mira_a(Assert.Single(pedidos_mostrados()));
		corre("deliver");
		Assert.Equal(25, PlayerPrefs.GetInt("dineroFull", 0));
		Assert.Equal(280f, Global.tiempo_juego);
		Assert.Equal("EXTRA TIME !", texto("text_extratime"));
		flecha_mira_a(objeto("pizza_recoger"));
		corre("wait 2.1");
		Assert.Equal("", texto("text_extratime"));
		Assert.False(Global.tiene_extratime);
	}

	[Fact]
	public void Escape_pauses_and_resumes_the_game_and_the_music_waits_for_it()
	{
		abre_juego(1, 0);
		StringWriter consola = new StringWriter();
		Console.SetOut(consola);
		// With the time scale at 0 each frame's deltaTime is 0, so no positive WaitForSeconds wait
		// can end during wait 1.
		corre("key Escape", "wait 1");
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("[vibration] 100 ms", consola.ToString());
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(objeto("panel_pausa").activeSelf);
		Assert.False(objeto("musica").GetComponent<AudioSource>().isPlaying);
		corre("key Escape", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(objeto("panel_pausa").activeSelf);
		Assert.True(objeto("musica").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Restart_reloads_the_game_and_exit_goes_to_the_start_scene_both_with_time_and_sound_back()
	{
		abre_juego(1, 0);
		JuegoController juego = UnityEngine.Object.FindObjectOfType<JuegoController>();
		corre("tap pausa_juego", "tap reinicia_juego");
		Assert.Equal("Game_pizza", nombre);
		Assert.NotSame(juego, UnityEngine.Object.FindObjectOfType<JuegoController>());
		Assert.Equal(1, AudioListener.volume);
		corre("tap pausa_juego", "tap exit");
		Assert.Equal("Inicio_pizza", nombre);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void Next_camera_shows_the_cameras_in_turn_and_wraps_round()
	{
		abre_juego(1, 0);
		// The camera array is built with two shown entries; the first tap hides objects[0] and
		// moves to index 1, and the second wraps, (1 + 1) % 2 = 0.
		corre("tap NextCamera");
		Assert.False(objeto("objects[0]").activeSelf);
		Assert.True(objeto("objects[1]").activeSelf);
		corre("tap NextCamera");
		Assert.True(objeto("objects[0]").activeSelf);
		Assert.False(objeto("objects[1]").activeSelf);
	}

	[Fact]
	public void Shop_pizza_turns_0_7_degrees_a_frame()
	{
		abre_juego(1, 0);
		Transform pizza = objeto("mueve_pizza_tienda").transform;
		float antes = pizza.eulerAngles.y;
		// Five frames at 0.7 degrees each give 3.5.
		corre("wait 0.1");
		Assert.Equal(antes + 3.5f, pizza.eulerAngles.y, 3);
	}

	[Fact]
	public void The_control_rig_makes_an_event_system_with_its_input_module()
	{
		abre_juego(1, 0);
		EventSystem eventos = UnityEngine.Object.FindObjectOfType<EventSystem>();
		Assert.NotNull(eventos.gameObject.GetComponent<StandaloneInputModule>());
	}
}
