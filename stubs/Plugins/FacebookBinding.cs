// Stand-in for Prime31's Facebook plugin (FacebookBinding): the device's Facebook session, kept locally.
// No network and no user to ask: login opens a session with basic permissions, and a request for publish
// permissions grants them.
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	OnlyMe,
	Friends,
	Everyone
}

public static class FacebookBinding
{
	static bool sessionValid;
	/// <summary>The permissions of the open session.</summary>
	public static readonly List<string> permissions = new List<string>();

	public static void login()
	{
		sessionValid = true;
		if (!permissions.Contains("basic_info"))
			permissions.Add("basic_info");
		Debug.Log("Facebook: session opened");
	}

	public static void logout()
	{
		sessionValid = false;
		permissions.Clear();
		Debug.Log("Facebook: session closed");
	}

	public static bool isSessionValid()
	{
		return sessionValid;
	}

	public static void reauthorizeWithPublishPermissions(string[] newPermissions, FacebookSessionDefaultAudience audience)
	{
		if (!sessionValid)
		{
			Debug.Log("Facebook: no session, permissions not granted");
			return;
		}
		foreach (string p in newPermissions)
			if (!permissions.Contains(p))
				permissions.Add(p);
		Debug.Log("Facebook: granted " + string.Join(", ", newPermissions));
	}
}
