/*
 * Searches a result of nested ArrayList and Hashtable objects, depth first, for any non-collection
 * entry keyed "publish_actions" in any letter case, and calls SocialControl.GotPostPermissions for
 * each one found. logObject chooses the walk by the exact top-level type, and the two add methods
 * recurse into each other for deeper nesting.
 */
using System.Collections;
using System;

public class PermissionsResultLogger : UnityEngine.Object {
	
	public static void logObject( object result , SocialControl sControl) {  
		if( result.GetType() == typeof( System.Collections.ArrayList ) ) {
			logArraylist( (System.Collections.ArrayList)result , sControl);
		}
		else if( result.GetType() == typeof( System.Collections.Hashtable ) ) {
			logHashtable( (System.Collections.Hashtable)result , sControl);
		}
	}
	
	
	public static void logArraylist( System.Collections.ArrayList result , SocialControl sControl ) {
		// Every top-level element must be a Hashtable, or the foreach cast throws.
		foreach( System.Collections.Hashtable item in result ) {
			addHashtableToString( item , sControl);
		}
	}
	
	
	public static void logHashtable( System.Collections.Hashtable result , SocialControl sControl ) {
		addHashtableToString( result , sControl );
	}
	
	public static void addHashtableToString( System.Collections.Hashtable item , SocialControl sControl) {
		foreach( System.Collections.DictionaryEntry kvp in item ) {
			
			if( kvp.Value is System.Collections.Hashtable ) {
				addHashtableToString( kvp.Value as System.Collections.Hashtable , sControl);
			}
			else if( kvp.Value is System.Collections.ArrayList ) {
				addArraylistToString( kvp.Value as System.Collections.ArrayList , sControl);
			}
			else {
				
				string keyNameString = (string)kvp.Key;
				keyNameString = keyNameString.ToLower();
				// Only the key is tested: e.g. {"publish_actions": 0} still calls
				// GotPostPermissions, and a duplicate key deeper down calls it again, which only
				// sets the same flag.
				if( keyNameString == "publish_actions" ) {
					sControl.GotPostPermissions();
				}
				
			}
		}  
	}  
	
	
	public static void addArraylistToString( System.Collections.ArrayList result , SocialControl sControl ) {
		foreach( var item in result ) {
			if( item is System.Collections.Hashtable ) {
				addHashtableToString( item as System.Collections.Hashtable , sControl);
			}
			else if( item is System.Collections.ArrayList ) {
				addArraylistToString( item as System.Collections.ArrayList , sControl);
			}
		}
	}
	
}
