// Stand-in for Prime31's Facebook plugin (Facebook graph requests): no network. It keeps the posts it is given
// and the achievements posted, and answers "me/permissions" and "me/achievements" from them and the session.
// A request without an open session, or a post without publish_actions, fails with an error. Answers come at once.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST
	}

	public class Facebook
	{
		public static Facebook instance = new Facebook();

		/// <summary>The posts made, in order: graph path and a copy of the parameters.</summary>
		public readonly List<KeyValuePair<string, Hashtable>> posts = new List<KeyValuePair<string, Hashtable>>();
		/// <summary>The urls of the achievements posted.</summary>
		public readonly List<string> achievements = new List<string>();

		public void graphRequest(string graphPath, HTTPVerb httpMethod, Hashtable parameters, Action<string, object> completionHandler)
		{
			string error = null;
			object result = null;
			if (!FacebookBinding.isSessionValid())
			{
				error = "Facebook: no open session";
			}
			else if (httpMethod == HTTPVerb.GET && graphPath == "me/permissions")
			{
				Hashtable granted = new Hashtable();
				foreach (string p in FacebookBinding.permissions)
					granted[p] = 1;
				result = Data(granted);
			}
			else if (httpMethod == HTTPVerb.GET && graphPath == "me/achievements")
			{
				ArrayList list = new ArrayList();
				foreach (string url in achievements)
				{
					Hashtable achievement = new Hashtable();
					achievement["url"] = url;
					Hashtable item = new Hashtable();
					item["achievement"] = achievement;
					list.Add(item);
				}
				Hashtable data = new Hashtable();
				data["data"] = list;
				result = data;
			}
			else if (httpMethod == HTTPVerb.POST)
			{
				if (!FacebookBinding.permissions.Contains("publish_actions"))
				{
					error = "Facebook: publish_actions permission needed to post to " + graphPath;
				}
				else
				{
					Hashtable copy = parameters == null ? new Hashtable() : new Hashtable(parameters);
					posts.Add(new KeyValuePair<string, Hashtable>(graphPath, copy));
					if (graphPath == "me/achievements")
						achievements.Add((string)copy["achievement"]);
					Hashtable answer = new Hashtable();
					answer["id"] = posts.Count.ToString();
					result = answer;
					Debug.Log("Facebook: posted to " + graphPath);
				}
			}
			else
			{
				error = "Facebook: the stand-in holds nothing at " + graphPath;
			}
			if (completionHandler != null)
				completionHandler(error, result);
		}

		static Hashtable Data(Hashtable item)
		{
			ArrayList list = new ArrayList();
			list.Add(item);
			Hashtable data = new Hashtable();
			data["data"] = list;
			return data;
		}
	}
}
