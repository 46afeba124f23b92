/*
 * Holds one contest entry as serializable strings and list selections, plus the store, region and
 * association lists a form picks from. ListItem pairs a display name with an id, and its
 * constructor leaves provinceId at zero. Birthdate starts at a fixed date and optIn is the string
 * "0".
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ContestForm {
	public ListItem association;
	public ListItem region_assoc;
	public ListItem region_store;
	public ListItem store;
	public string birthdate = "2013-01-01";
	public string firstName = string.Empty;
	public string lastName = string.Empty;
	public string phone = string.Empty;
	public string postalCode = string.Empty;
	public string email = string.Empty;
    public string gender = string.Empty;
	public string country = string.Empty;
	public string optIn = "0";
	public string canadian = string.Empty;
}

public class ContestFormData {
	public List<ListItem> stores = new List<ListItem>();
	public List<ListItem> region = new List<ListItem>();
	public List<ListItem> association = new List<ListItem>();
}

[Serializable]
public class ListItem {
	public string itemName;
	public int id;
	public int provinceId;

	public ListItem(string itemName, int id){
		this.itemName = itemName;
		this.id = id;
	}
}
