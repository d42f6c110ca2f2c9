// The on-screen controls' state (stick, look pad and buttons), set by the controls and read by the player.
public static class Inputs
{
	public static bool Fire;
	public static bool Jump;
	public static bool Reload;

	public static float Horizontal;
	public static float Vertical;
	public static float MouseX;
	public static float MouseY;
}
