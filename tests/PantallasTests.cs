/*
 * Checks the splash, menu and mode-picker scenes: each test opens a scene, runs commands, and
 * reads the active scene's name and its objects' texts and states.
 */
using UnityEngine;
using Xunit;
using static Escena;

public class PantallasTests
{
	[Fact]
	public void Splash_turns_its_spinner_and_loads_the_start_scene_after_ten_seconds_and_not_before()
	{
		// Escena.abre would reset the time scale to 1, so this test opens the splash directly with
		// the scale at 0.
		Time.timeScale = 0;
		Programa.abre("Splash_pizza");
		Transform rota = objeto("rota").transform;
		float antes = rota.eulerAngles.z;
		corre("wait 0.1");
		// The spinner turns back 72 degrees over five frames, and Wrap keeps angles in 0 to 360,
		// hence the modulo.
		Assert.Equal((antes + 360 - 72) % 360, rota.eulerAngles.z, 2);
		// 9.8 s runs 490 frames: 489 in the loop and one at the end of the command.
		corre("wait 9.8");
		Assert.Equal("Splash_pizza", nombre);
		corre("wait 0.1");
		Assert.Equal("Inicio_pizza", nombre);
	}

	[Theory]
	[InlineData("tap OnNewGame", "Modo_pizza")]
	[InlineData("tap OnSettings", "Ajustes_pizza")]
	[InlineData("tap OnControls", "Controles_pizza")]
	[InlineData("key Escape", "Inicio_pizza")]
	public void Menu_buttons_and_escape_load_their_scenes(string orden, string escena)
	{
		abre("Menu_pizza");
		corre(orden);
		Assert.Equal(escena, nombre);
	}

	[Fact]
	public void Mode_picker_sets_the_mode_and_shows_its_best_score_then_goes_to_the_van_shop()
	{
		PlayerPrefs.SetInt("best_classic", 7);
		PlayerPrefs.SetInt("best_new", 3);
		abre("Modo_pizza");
		corre("tap pulsa_classic_mode");
		Assert.Equal(1, Global.modo_juego);
		Assert.True(objeto("emergente_info").activeSelf);
		Assert.Equal("best: 7 pizzas", texto("best_text"));
		corre("tap pulsa_new_mode");
		Assert.Equal(2, Global.modo_juego);
		Assert.Equal("Deliver pizza from\npizza shop to people", texto("texto_info"));
		Assert.Equal("best: 3 pizzas", texto("best_text"));
		corre("tap pulsa_ok");
		Assert.Equal("SeleccionVan_pizza", nombre);
	}

	[Fact]
	public void Mode_picker_escape_closes_the_popup_first_and_only_the_next_goes_back()
	{
		abre("Modo_pizza");
		corre("tap pulsa_classic_mode", "key Escape");
		Assert.False(objeto("emergente_info").activeSelf);
		Assert.Equal("Modo_pizza", nombre);
		corre("key Escape");
		Assert.Equal("Menu_pizza", nombre);
	}
}
