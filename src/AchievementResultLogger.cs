/*
 * Walks a result made of nested ArrayList and Hashtable objects, depth first, and hands the value
 * of each non-collection entry whose key is "url", in any letter case, to
 * AchievementsControl.FlagFacebookAchievement. The two entry methods choose the walk by the
 * top-level type, and addHashtableToString and addArraylistToString then recurse into each other
 * for any depth of nesting.
 */
using Prime31;
using System.Collections;
using System;

public class AchievementResultLogger : UnityEngine.Object {
	
	public static void logObject( object result , AchievementsControl aControl) {  
		// This is an exact type match, so subclasses of ArrayList or Hashtable, and every other
		// type, are ignored without any call.
		if( result.GetType() == typeof( System.Collections.ArrayList ) ) {
			logArraylist( (System.Collections.ArrayList)result , aControl);
		}
		else if( result.GetType() == typeof( System.Collections.Hashtable ) ) {
			logHashtable( (System.Collections.Hashtable)result , aControl);
		}
	}
	
	
	public static void logArraylist( System.Collections.ArrayList result , AchievementsControl aControl) {
		// Each top-level element must be a Hashtable, or the foreach cast throws.
		foreach( System.Collections.Hashtable item in result ) {
			addHashtableToString( item , aControl);
		}
	}
	
	
	public static void logHashtable( System.Collections.Hashtable result , AchievementsControl aControl ) {
		addHashtableToString( result , aControl );
	}
	
	
	public static void addHashtableToString( System.Collections.Hashtable item , AchievementsControl aControl) {
		foreach( System.Collections.DictionaryEntry kvp in item ) {
			
			if( kvp.Value is System.Collections.Hashtable ) {
				addHashtableToString( kvp.Value as System.Collections.Hashtable , aControl);
			}
			else if( kvp.Value is System.Collections.ArrayList ) {
				addArraylistToString( kvp.Value as System.Collections.ArrayList , aControl);
			}
			else {
				
				
				// Keys must be strings and a "url" value must be a string, or the casts throw;
				// "URL" and "Url" match too.
				string keyNameString = (string)kvp.Key;
				keyNameString = keyNameString.ToLower();
				if( keyNameString == "url" ) {
					aControl.FlagFacebookAchievement( (string)kvp.Value );
				}
				
			}
		}  
	}  
	
	
	public static void addArraylistToString( System.Collections.ArrayList result , AchievementsControl aControl) {
		foreach( var item in result ) {
			if( item is System.Collections.Hashtable ) {
				addHashtableToString( item as System.Collections.Hashtable , aControl);
			}
			else if( item is System.Collections.ArrayList ) {
				addArraylistToString( item as System.Collections.ArrayList , aControl);
			}
		}
	}
	
}
