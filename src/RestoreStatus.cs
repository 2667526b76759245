/// <summary>
/// Outcome of restoring purchases, shown by ShopSceneManager.ShowRestorePopup.
/// </summary>
public enum RestoreStatus
{
	FAILED,
	LICENSE_OK,
	SUCCESS
}
