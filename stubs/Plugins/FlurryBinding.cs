// Stand-in for Prime31's Flurry analytics plugin (FlurryBinding): no network; it keeps and logs
// the session and every event it is given, so tests can read them back.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryBinding
{
	/// <summary>The key of the last startSession, null before one.</summary>
	public static string sessionKey;
	/// <summary>Events in the order logged; params is a copy, null for logEvent.</summary>
	public static readonly List<string> eventNames = new List<string>();
	public static readonly List<Dictionary<string, string>> eventParams = new List<Dictionary<string, string>>();
	public static readonly List<bool> eventTimed = new List<bool>();

	public static void startSession(string apiKey)
	{
		sessionKey = apiKey;
		Debug.Log("Flurry: session started with key " + apiKey);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Keep(eventName, null, isTimed);
	}

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Keep(eventName, parameters == null ? null : new Dictionary<string, string>(parameters), isTimed);
	}

	static void Keep(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		eventNames.Add(eventName);
		eventParams.Add(parameters);
		eventTimed.Add(isTimed);
		string text = "Flurry: event \"" + eventName + "\"";
		if (parameters != null)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> kv in parameters)
				pairs.Add(kv.Key + "=" + kv.Value);
			text += " {" + string.Join(", ", pairs) + "}";
		}
		if (isTimed)
			text += " (timed)";
		Debug.Log(text);
	}
}
