using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net;

public class Util
{
	//=========================
	// CONSTANTS
	//=========================
	public const float rayDistance = 150.0f;
	
	//=========================
	// STATIC METHODS
	//=========================
	private static int _uiLayerMask = 0;

	// The host that HasInternet looks up; a setting, so the game can be pointed at its own server.
	public static string internetCheckHost = "www.google.com";
	
	public static T randomValueInSet<T>(T[] set)
	{
		int randomIndex = UnityEngine.Random.Range(0, set.Length);
		return set[randomIndex];
	}
	
	public static  Dictionary<string, string> createDictionary(params string[] args)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>(args.Length/2);
		
		if ((args.Length%2) != 0)
		{
			Debug.LogError("Util Error: createDictionary requires an even number of arguments!");
			return null;
		}
		else
		{
			for (int i = 0; i < (args.Length-1); i += 2)  {
				dictionary.Add(args[i], args[i+1]);
			}
		}
		return dictionary;
	}
	
	public static bool HasInternet()
	{
		try
		{
			Dns.GetHostEntry(internetCheckHost);
			return true;
		}
		catch
		{
			return false;
		}
	}
	
	
	//Asynchronous coroutine, to check if connection is there, need ping notication, because if not internet no entry response
	private static IEnumerator PingServer(string ip, Action<bool> onIsDone)
	{
		const float MAX_PING_TIME = 1.5f;
		Ping ping = new Ping(ip);
		float timeTaken = 0.0f;
		while (!ping.isDone && timeTaken < MAX_PING_TIME)
		{
			timeTaken += Time.deltaTime;
			yield return null;
		}
		onIsDone(timeTaken < MAX_PING_TIME);
	}
	
	public static int uiLayerMask
	{
		get
		{
			if( _uiLayerMask == 0)
			{
				_uiLayerMask = 1 << LayerMask.NameToLayer(LayerNames.UI);
			}
			return _uiLayerMask;
		}
	}
	
	//This could be set just once as a property in a Paths class
	public static String streamingAssetsPath 
	{
		get
		{
				return "file:///android_asset/";
		}
	}
}
