/// <summary>
/// State shared by the scenes: the chosen mode and van, the running game, and the sound and vibration
/// options.
/// </summary>
public static class Global
{
	public static int modo_juego;
	// Van 1 is always unlocked.
	public static int van_act = 1;
	public static int num_pizzas;
	public static int pos_pedido_act;
	public static float tiempo_juego;
	public static bool juego_pausado;
	public static bool juego_completado;
	public static bool pedido_realizado;
	public static bool ha_pasado_trigger;
	public static bool tiene_extratime;
	public static bool sonido = true;
	public static bool vibracion = true;
}
