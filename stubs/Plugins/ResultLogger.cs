// Stand-in for Prime31's ResultLogger: logs a plugin result, nested ArrayList/Hashtable as text.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class ResultLogger
	{
		public static void logObject(object result)
		{
			StringBuilder text = new StringBuilder();
			Append(text, result);
			Debug.Log(text.ToString());
		}

		static void Append(StringBuilder text, object value)
		{
			if (value is Hashtable)
			{
				text.Append('{');
				string separator = "";
				foreach (DictionaryEntry entry in (Hashtable)value)
				{
					text.Append(separator).Append(entry.Key).Append(": ");
					Append(text, entry.Value);
					separator = ", ";
				}
				text.Append('}');
			}
			else if (value is ArrayList)
			{
				text.Append('[');
				string separator = "";
				foreach (object item in (ArrayList)value)
				{
					text.Append(separator);
					Append(text, item);
					separator = ", ";
				}
				text.Append(']');
			}
			else
			{
				text.Append(value == null ? "null" : value.ToString());
			}
		}
	}
}
