/*
 * Posts form requests to one server endpoint through a component that is created on first use and
 * persists across scenes. Each call sends service and operation fields plus the given parameters,
 * then passes the response text to a callback. Score submission first makes sure there is a
 * session. With no stored session ID it creates one; otherwise it validates the current ID and
 * creates a new session only if validation fails. The score is serialized to JSON, DES-encrypted
 * and sent as Base64.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using JsonFx.Json;


public class WebServices : MonoBehaviour
{
	private const bool debug = true;
	public static string url = "https://game.example/ajax/server.interface.php";
	private static WebServices instance;

	public static WebServices Instance
	{
		get
		{
			// Reuses an object named WebServices if it has this component; otherwise it creates
			// one and keeps it across scene loads. A found object is not marked persistent here.
			if (!instance)
			{
				GameObject found = GameObject.Find("WebServices");
				if (found != null)
				{
					instance = found.GetComponent<WebServices>();
				}
				if (!instance)
				{
					instance = new GameObject("WebServices").AddComponent<WebServices>();
					DontDestroyOnLoad(instance.gameObject);					
				}
			}
			return instance;
		}
	}
	
	public static string currentSessionID = String.Empty;

	
	IEnumerator CallServiceInternal(string service, string operation, Dictionary<string, string> parameters, Action<string> resultCallback)
	{ 
		var formData = new WWWForm();

		formData.AddField("service", service);
		formData.AddField("operation", operation);

		string debugString = "params: ";
		foreach(var pair in parameters) {
            formData.AddField(pair.Key, pair.Value);
			// Values of sid are masked in the log text.
			debugString += "\n " + pair.Key + ":" + (pair.Key == "sid" ? "***" : pair.Value);
        }
        WWW result = new WWW(url,formData);		
		
		yield return result;

		Debug.Log("called " + service + " operation " + operation + "with " + debugString);
		
		// The callback gets the response text even when the request reported an error. The session
		// callers catch parse exceptions and report false.
		if (result!=null)
		{
			resultCallback(result.text);
		}
	}

	public static IEnumerator CallService(string service, string operation, Dictionary<string, string> parameters, Action<string> resultCallback)
	{
		// Runs the request on the shared instance, so callers need no MonoBehaviour of their own.
		yield return Instance.StartCoroutine(Instance.CallServiceInternal(service, operation, parameters, resultCallback));
	}

	public static bool IsRegistered() {
		// An empty ID means no user ID has been stored.
		return GameState.GetUID() != String.Empty;
	}

	public static bool ShouldHaveSession() {
		// An empty ID means no session has been created yet.
		return currentSessionID != String.Empty;		
	}
	public static void IsSessionValid(Action<bool> result) {
		Dictionary<string, string> sessionState = new Dictionary<string, string>();
		sessionState.Add("sid", currentSessionID);
		sessionState.Add("uid", GameState.GetUID().ToString());
		Instance.StartCoroutine(WebServices.CallService("session", "validateSession", sessionState, (resultText) => {
			try {
				result(MessageParser.ParseIsValidResponse(resultText));
			}
			catch(Exception) {
				result(false);
			}
		}));		
	}

	public static void GetSession(Action<bool> result) {
		Dictionary<string, string> sessionState = new Dictionary<string, string>();
		sessionState.Add("uid", GameState.GetUID().ToString());
		Instance.StartCoroutine(WebServices.CallService("session", "createSession", sessionState, (resultText) => {
			try {
				WebServices.currentSessionID = MessageParser.ParseSessionResponse(resultText);
				Debug.Log("Session created");
				result(true);
			}
			catch(Exception) {
				result(false);
			}
		}));		
	}

	/// <summary>
	/// result(true) means a submission was started, not that the server accepted it; SubmitScore
	/// only logs the response.
	/// </summary>
	public static void TrySetScore(Action<bool> result) {		
		if(!ShouldHaveSession()) {
			GetSession((couldGetSession) => {
				if(couldGetSession) {
					SubmitScore();
					result(true);
				}
				else {
					result(false);
				}
			});
		}
		else {
			IsSessionValid(sessionIsValid => {
				if(sessionIsValid) {
					SubmitScore();
					result(true);
				}
				else {
					GetSession((couldGetSession) => {
						if(couldGetSession) {
							SubmitScore();
							result(true);
						}
						else {
							result(false);
						}
					});
				}
			});
		}
	}

	static void SubmitScore() {
		string encryptedScore = GetEncryptedScoreString();
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("data", encryptedScore);
		Instance.StartCoroutine(WebServices.CallService("score", "saveScore", args, response => { 
			Debug.Log("Submitted Score result: " + response); 
		}));
	}

	//DES
	//ECB
	//PKCS5
	//8 byte key
	static string Encrypt(string decryptedString) {
		// ECB uses no IV, so only the mode, the padding and the 8-byte ASCII key are set. The text
		// is encoded with the platform default encoding before encryption.
		var des = new DESCryptoServiceProvider();
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;
		des.Key = Encoding.ASCII.GetBytes("CHANGEME");
        using(var msEncrypt = new MemoryStream()) {
    		using(var csEncrypt = new CryptoStream(msEncrypt, des.CreateEncryptor(), CryptoStreamMode.Write)) {
    			var tosend = Encoding.Default.GetBytes(decryptedString);
    			csEncrypt.Write(tosend,0,tosend.Length);
    			csEncrypt.FlushFinalBlock();
    			return Convert.ToBase64String(msEncrypt.ToArray());
			}
        }
	}

	/// <summary>
	/// The payload includes currentSessionID, so a session should exist first, as TrySetScore
	/// ensures.
	/// </summary>
	static string GetEncryptedScoreString() {
		Score s = new Score();
		s.command = "saveScore";
		s.stage = GameState.GetLevelNetworkId(GameState.GetCurrentLevel());
		s.points = GameState.latestScore;
		s.badges = GameState.GetHasAllBonusNetworkInfo(GameState.GetCurrentLevel());
		s.sessionID = currentSessionID;
		Debug.Log("Submitting score " + s.points + " for stage " + s.stage);
		return Encrypt(JsonWriter.Serialize(s));
	}
}
 
/// <summary>
/// Payload serialized to JSON for saveScore; its public fields become the JSON keys.
/// </summary>
public class Score { 
	public string command;
	public int stage;
	public int points;
	public List<string> badges;
	public string sessionID;
}
