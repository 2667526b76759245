/// <summary>
/// GATHERING: the players walk back to their base positions between rallies.
/// </summary>
public enum TeamState
{
	GATHERING,
	PLAYING
}
