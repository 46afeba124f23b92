/*
 * Turns XML responses from the server API into C# values: a session validity flag, a session id, a
 * registration outcome passed to callbacks, and lists of ListItem for regions, stores or
 * associations. Each static method loads its own XmlDocument with the resolver cleared, so no
 * external DTDs or entities are fetched. It then selects nodes by absolute XPath under a shared
 * results element and reads attributes or child element text. No state is kept between calls, so
 * the methods can be called in any order, and the list parsers add one placeholder item when
 * nothing matches.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

public class MessageParser : MonoBehaviour {
	
	/**
	 * Parses the xml responses
	 * 
	 * Which shape each function outputs depends on the xml structure.
	 * The underlying actions will differ depending which 
	 * API call was made.
	 * 
	 **/
	
	public static bool ParseIsValidResponse(string xmlSessionResponse) {
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		// LoadXml throws an XmlException on malformed text, and nothing here catches it.
		xmlDoc.LoadXml(xmlSessionResponse);
		
		XmlNode node = xmlDoc.SelectSingleNode ("/sharpshooter/results/session");
		
		if (node != null) {
			// bool.Parse accepts only "true" or "false" in any letter case and throws otherwise. A
			// missing valid attribute makes GetNamedItem return null, so reading Value throws.
			return bool.Parse(node.Attributes.GetNamedItem("valid").Value);
		} else {
			// A response without a session element is reported as an exception, not as false.
			throw new Exception("Unknown return value");
		}
		
		
	} // end parse for session
	
	public static string ParseSessionResponse(string xmlSessionResponse) {
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlSessionResponse);
		
		XmlNode node = xmlDoc.SelectSingleNode ("/sharpshooter/results/session");
		
		if (node != null) {
			// The id attribute is returned as raw text, with no conversion.
			return node.Attributes.GetNamedItem("id").Value;
		} else {
			throw new Exception("Unknown return value");
		}
		
		
	} // end parse for session
	
	public static void ParseRegistrationResponse(string xmlResponse, Action<string> newUser, Action<List<string>> foundErrors) {
		
		Debug.Log(xmlResponse);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xmlResponse);
		
		// The XmlNodeList indexer returns null for an empty list, so a response with no user
		// element falls through to the error branch.
		XmlNode userIdNode = xmlDoc.SelectNodes("/sharpshooter/results/user")[0];
		XmlNodeList errors = xmlDoc.SelectNodes("/sharpshooter/results/errors/error");
		
		// If a user element is present, only newUser runs. Otherwise foundErrors gets the field
		// attribute of each error element in document order, and no error elements gives an empty
		// list.
		if (userIdNode != null) {
			newUser(userIdNode.Attributes.GetNamedItem("id").Value);
		} else if (errors != null) {
			List<string> errorFields = new List<string>();
			foreach(XmlNode errornode in errors) {
				errorFields.Add(errornode.Attributes.GetNamedItem("field").Value);
			}
			foundErrors(errorFields);
		}
		
	} // end RegistrationResponse
	
	public static List<ListItem> ParseRegionsList (string recievedXML) {
		
		List<ListItem> regionList = new List<ListItem>();
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(recievedXML);
		
		string xpathselect = "/sharpshooter/results/regions/region";
		XmlNodeList regionNodeList = xmlDoc.SelectNodes(xpathselect);
		
		foreach (XmlNode item in regionNodeList) {
			// Each region needs an id child holding an integer, and int.Parse throws if it
			// doesn't; the display name comes from the province child.
			int id = int.Parse(item.SelectNodes("id").Item(0).InnerText);
			string name = item.SelectNodes("province").Item(0).InnerText;
			
			ListItem region = new ListItem(name, id);
			regionList.Add(region);
		}
		
		// This guarantees callers always get at least one entry, here a message item with id 1.
		if (regionNodeList.Count == 0) {
			ListItem region = new ListItem("Region list is not available at this time.", 1);
			
			regionList.Add(region);
		}
		
		return regionList;
	} // end ParseRegionsList
	
	public static List<ListItem> ParseStoresOrAssociationsList(string recievedXml, string storeOrAssociation) {
		
		Debug.Log(recievedXml);
		
		List<ListItem> storeList = new List<ListItem>();
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(recievedXml);
		
		// The same word names the container, the item element and the name child. For example,
		// "store" selects results/stores/store and reads each item's store child as its name.
		string xpathselect = "/sharpshooter/results/"+storeOrAssociation+"s/"+storeOrAssociation;
		XmlNodeList storeNodeList = xmlDoc.SelectNodes(xpathselect);
		
		foreach (XmlNode item in storeNodeList) {
			int id = int.Parse(item.SelectNodes("id").Item(0).InnerText);
			// provinces_id must also be an integer, or int.Parse throws.
			int provinceId = int.Parse(item.SelectNodes("provinces_id").Item(0).InnerText);
			string name = item.SelectNodes(storeOrAssociation).Item(0).InnerText;
			
			ListItem store = new ListItem(name, id);
			store.provinceId = provinceId;
			storeList.Add(store);
		}
		
		if (storeNodeList.Count == 0) {
			
			// Any value other than "association" gets the store placeholder message.
			if (storeOrAssociation == "association") {
				ListItem storeNotAvailable = new ListItem("Association list is not available at this time.", 1);
				storeList.Add(storeNotAvailable);
			} else {
				ListItem storeNotAvailable = new ListItem("No SOLVINO store available at this time.", 1);
				storeList.Add(storeNotAvailable);
			}
			
		}
		
		return storeList;
	} // end ParseStoresOrAssociationsList
	
} // end MessageParser
