/*
 * Loads store item definitions from the "PlusStore" text resource into a list, then answers
 * lookups by item identifier. LoadDataFromXML must run before any getter, because every getter
 * walks the items list it builds. Each lookup is a linear scan that returns the first item whose
 * identifier matches, or an empty string when none does.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
public class PlusStoreXMLLoader {

	public List<PlusStoreItem> items;
	
	public PlusStoreXMLLoader ()
	{
	}
	
	public void LoadDataFromXML()
	{
		TextAsset data = (TextAsset)Resources.Load("PlusStore");

		XmlDocument xmlDoc = new XmlDocument();
		// Stops the parser resolving external resources referenced by the XML.
		xmlDoc.XmlResolver = null;
		// A missing resource or malformed XML is logged here rather than thrown, and loading
		// carries on with whatever the document holds.
		try
		{
			xmlDoc.LoadXml(data.text);
		}
		catch (System.Exception e)
		{
            Debugger.Log("XML loading failed(PlusStore.xml): " + e.Message);
		}
		
		// Every "item" element anywhere in the document becomes one entry, whatever its nesting.
		XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("item"); 

		items = new List<PlusStoreItem>();
		
		foreach (XmlNode node in xmlNodeList)
		{
			XmlNodeList itemInfo = node.ChildNodes;
	        PlusStoreItem item = new PlusStoreItem();
			
			// Child elements with other names are ignored, a repeated tag overwrites the earlier
			// value, and a missing tag leaves that field unset.
			foreach (XmlNode grandCh in itemInfo)
			{
				if (grandCh.Name == "identifier")
				{					
					item.identifier = grandCh.InnerText;
				}
				else if (grandCh.Name == "name")
				{					
					item.name = grandCh.InnerText;
				}
				else if (grandCh.Name == "description")
				{					
					item.description = grandCh.InnerText;
				}					
				else if (grandCh.Name == "price_string")
				{					
					item.priceStr = grandCh.InnerText;
				}		
				else if (grandCh.Name == "sms_num")
				{					
					item.smsNumber = grandCh.InnerText;
				}										
				//english description
				else if (grandCh.Name == "descriptionEN")
				{					
					item.descriptionEN = grandCh.InnerText;
				}										
			}			
			items.Add(item);
		}
	}
	
	public string GetPriceString(string item_id) {
		foreach(PlusStoreItem item in items) {
			if(item.identifier == item_id)
				return item.priceStr;
		}
		// Empty string signals an unknown identifier.
		return string.Empty;
	}
	
	public string GetName(string item_id) {
		foreach(PlusStoreItem item in items) {
			if(item.identifier == item_id)
				return item.name;
		}
		return string.Empty;
	}

	//user language switching is here
	public string GetDescription(string item_id) {
		foreach(PlusStoreItem item in items) {
			if(item.identifier == item_id)
				return (TextManager.UsingPolish()) ? item.description : item.descriptionEN;
		}
		return string.Empty;
	}
	
	public string GetSmsNum(string item_id) {
		foreach(PlusStoreItem item in items) {
			if(item.identifier == item_id)
				return item.smsNumber;
		}
		return string.Empty;
	}
}
