/// <summary>
/// Court size in world units (1 unit = 1 m): 9 m wide, 18 m long, net at z = 0, the player's
/// half at negative z and the opponent's at positive z.
/// </summary>
public static class Court
{
	public const float WIDTH = 9f;
	public const float HEIGHT = 18f;
	public const float HALF_WIDTH = WIDTH / 2;
	public const float HALF_HEIGHT = HEIGHT / 2;
	/// <summary>
	/// Height of the net's top edge (men's net).
	/// </summary>
	public const float NET_HEIGHT = 2.43f;
}
