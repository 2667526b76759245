using System.Collections.Generic;

/// <summary>
/// The shop items the player owns, saved to Store.bin. A consumable (the isotonic drink) can be
/// held several times, so the list allows repeats. Public get/set properties, because the
/// serializer saves properties only.
/// </summary>
public class OwnedShopItemsList
{
	public List<string> ownedItems { get; set; }
	public bool isotonicReadyToUseInQuickMatch { get; set; }
	public bool isotonicReadyToUseInTournament { get; set; }

	public OwnedShopItemsList()
	{
		ownedItems = new List<string>();
	}

	public OwnedShopItemsList(OwnedShopItemsList other)
	{
		ownedItems = other.ownedItems == null ? new List<string>() : new List<string>(other.ownedItems);
		isotonicReadyToUseInQuickMatch = other.isotonicReadyToUseInQuickMatch;
		isotonicReadyToUseInTournament = other.isotonicReadyToUseInTournament;
	}

	public void Add(string itemId)
	{
		ownedItems.Add(itemId);
	}

	/// <summary>
	/// Removes one of the items held.
	/// </summary>
	public void Remove(string itemId)
	{
		ownedItems.Remove(itemId);
	}

	public bool Contains(string itemId)
	{
		return ownedItems.Contains(itemId);
	}

	public int QuantityOf(string itemId)
	{
		return ownedItems.FindAll(x => x == itemId).Count;
	}
}
