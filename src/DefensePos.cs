/// <summary>
/// One of three defence positions: centre, left or right.
/// </summary>
public enum DefensePos
{
	CENTER,
	LEFT,
	RIGHT
}
