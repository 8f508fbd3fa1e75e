/*
 * Checks the van shop: moving between four vans, locks, unlocking with coins, the rewarded video,
 * Escape and the timed game load. abre_tienda writes the coins and lock flags to PlayerPrefs and
 * picks the van before opening; the tests then tap the shop's methods and read PlayerPrefs, Global
 * and the scene's objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Escena;

public class TiendaTests
{
	/// <summary>
	/// A lock flag of 1 keeps a van locked and 0 opens it, as the unlock test reads m3Lock back as
	/// 0; no flag is set for van 1.
	/// </summary>
	static void abre_tienda(int dinero, int van, int bloqueo_m3)
	{
		PlayerPrefs.SetInt("dineroFull", dinero);
		PlayerPrefs.SetInt("m2Lock", 1);
		PlayerPrefs.SetInt("m3Lock", bloqueo_m3);
		PlayerPrefs.SetInt("m4Lock", 1);
		Global.van_act = van;
		abre("SeleccionVan_pizza");
	}

	[Fact]
	public void Van_shop_shows_coins_and_locks_and_go_on_an_unlocked_van_loads_the_game_after_17_s()
	{
		abre_tienda(500, 1, 0);
		Assert.Equal("500$", texto("dinerito"));
		corre("tap OnDer");
		Assert.Equal("1000$", objeto("text_block").GetComponent<TextMesh>().text);
		Assert.True(objeto("tap_unlock").activeSelf);
		Assert.False(objeto("bt_go").GetComponent<Button>().interactable);
		// With m3Lock at 0 van 3 is open, so Go starts loading; loading starts hidden in the built
		// scene.
		corre("tap OnDer", "tap OnGO");
		Assert.Equal(3, Global.van_act);
		Assert.True(objeto("loading").activeSelf);
		corre("wait 16.9");
		Assert.Equal("SeleccionVan_pizza", nombre);
		Assert.Equal("100%", texto("porcentajer"));
		// The load comes within this final 0.1 s, not by the 16.9 s before it.
		corre("wait 0.1");
		Assert.Equal("Game_pizza", nombre);
	}

	[Fact]
	public void Van_shop_wraps_left_from_van_1_and_right_from_van_4()
	{
		abre_tienda(0, 1, 1);
		corre("tap OnIzq");
		Assert.True(objeto("vana4").activeSelf);
		Assert.Equal("2000$", objeto("text_block").GetComponent<TextMesh>().text);
		corre("tap OnDer");
		Assert.True(objeto("vana1").activeSelf);
		Assert.False(objeto("vana4").activeSelf);
	}

	[Fact]
	public void Go_on_a_locked_van_or_after_back_starts_nothing()
	{
		abre_tienda(0, 2, 1);
		// 17.1 s runs past the 17 s load, so a Go on the locked van 2 would have left the shop by
		// then.
		corre("tap OnGO", "wait 17.1");
		Assert.False(objeto("loading").activeSelf);
		Assert.Equal("SeleccionVan_pizza", nombre);
		Global.van_act = 1;
		abre("SeleccionVan_pizza");
		SeleccionController tienda = UnityEngine.Object.FindObjectOfType<SeleccionController>();
		// Direct calls run no frame, so the check sees the state right after Back and Go.
		tienda.OnBack();
		tienda.OnGO();
		Assert.False(objeto("loading").activeSelf);
	}

	[Fact]
	public void Escape_is_ignored_while_loading()
	{
		abre_tienda(0, 1, 1);
		corre("tap OnGO", "key Escape");
		Assert.Equal("SeleccionVan_pizza", nombre);
	}

	[Fact]
	public void Escape_closes_an_open_popup_before_going_back_to_the_mode_picker()
	{
		abre_tienda(0, 2, 1);
		corre("tap OnTapUnlock", "key Escape");
		Assert.False(objeto("emergente_unlock").activeSelf);
		Assert.Equal("SeleccionVan_pizza", nombre);
		corre("key Escape");
		Assert.Equal("Modo_pizza", nombre);
	}

	[Fact]
	public void Yes_with_enough_coins_unlocks_the_van_and_saves_what_is_left()
	{
		abre_tienda(1600, 3, 1);
		corre("tap OnTapUnlock");
		Assert.True(objeto("emergente_unlock").activeSelf);
		Assert.Equal("1500$", texto("pregunta_precio"));
		corre("tap OnYes");
		Assert.Equal(0, PlayerPrefs.GetInt("m3Lock", 1));
		// The 1500 price taken from 1600 coins leaves 100.
		Assert.Equal(100, PlayerPrefs.GetInt("dineroFull", 0));
		Assert.Equal("100$", texto("dinerito"));
		Assert.True(objeto("bt_go").GetComponent<Button>().interactable);
	}

	[Fact]
	public void Yes_with_too_few_coins_opens_the_insufficient_popup_and_no_closes_it()
	{
		abre_tienda(1200, 3, 1);
		// 1200 coins are below the 1500 price, so nothing is paid or unlocked.
		corre("tap OnTapUnlock", "tap OnYes");
		Assert.True(objeto("emergente_insuficiente").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("m3Lock", 1));
		Assert.Equal(1200, PlayerPrefs.GetInt("dineroFull", 0));
		corre("tap OnNo_Back");
		Assert.False(objeto("emergente_insuficiente").activeSelf);
	}

	[Fact]
	public void A_rewarded_video_pays_100_coins_and_one_closed_unrewarded_pays_nothing()
	{
		abre_tienda(0, 1, 1);
		corre("tap OnVideo");
		Assert.Equal("100$", texto("dinerito"));
		Assert.Equal(100, PlayerPrefs.GetInt("dineroFull", 0));
		SeleccionController tienda = UnityEngine.Object.FindObjectOfType<SeleccionController>();
		tienda.HandleRewardBasedVideoStarted_v(null, EventArgs.Empty);
		// A start and a close with no reward in between leave the coins at 100.
		tienda.HandleRewardBasedVideoClosed_v(null, EventArgs.Empty);
		Assert.Equal(100, PlayerPrefs.GetInt("dineroFull", 0));
	}

	[Fact]
	public void A_shop_opened_offline_takes_the_video_and_can_be_left_once_the_connection_returns()
	{
		try {
			AndroidNativeFunctions.connected = false;
			abre_tienda(0, 1, 1);
			AndroidNativeFunctions.connected = true;
			corre("key Escape");
			Assert.Equal("Modo_pizza", nombre);
			AndroidNativeFunctions.connected = false;
			abre_tienda(0, 1, 1);
			AndroidNativeFunctions.connected = true;
			corre("tap OnVideo");
			Assert.Equal("100$", texto("dinerito"));
		} finally {
			// Back to null, so later tests follow this machine's connection again.
			AndroidNativeFunctions.connected = null;
		}
	}
}
