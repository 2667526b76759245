/// <summary>
/// An object kept in a Pool: activated when obtained, deactivated when freed.
/// </summary>
public interface Poolable
{
	void Activate();
	void Deactivate();
}
