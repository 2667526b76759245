/*
 * Plain data for one store item: identifier, name, descriptions, SMS number and price text.
 */
using UnityEngine;

public class PlusStoreItem
{
	public string identifier;
	public string name;
	public string description;
	public string smsNumber;
	public string priceStr;
	public string descriptionEN;
}
