/*
 * Draws an immediate-mode GUI dropdown: a label acts as the button, and while showList is true a
 * one-column selection grid of all entries is drawn over it. Callers keep showList and listEntry
 * between frames through the ref parameters. The method returns true on the mouse-up that ends an
 * open list, and closes it.
 */
using UnityEngine;

public class Popup {
	
	/// <summary>
	/// Hashed once so GetControlID hands each popup a control ID that stays consistent within a GUI
	/// pass.
	/// </summary>
	static int popupListHash = "PopupList".GetHashCode();
	public static bool List(	Rect position,
	                        	ref bool showList,
	                        	ref int listEntry,
	                        	GUIContent buttonContent,
	                        	GUIContent[] listContent,
	                        	GUIStyle listStyle
	                       ) {
	
		return List(position, ref showList, ref listEntry, buttonContent, listContent, "button", "box", listStyle);
	}
		
	public static bool List(	Rect position,
	                        	ref bool showList,
	                        	ref int listEntry,
	                        	GUIContent buttonContent,
	                        	GUIContent[] listContent,
	                        	GUIStyle buttonStyle,
	                        	GUIStyle boxStyle,
	                        	GUIStyle listStyle
	                     ) {
		
	    int controlID = GUIUtility.GetControlID(popupListHash, FocusType.Passive);
		bool done = false;
	    switch (Event.current.GetTypeForControl(controlID))
	    {
	        case EventType.mouseDown:
	            if (position.Contains(Event.current.mousePosition))
	            {
	                // Taking hotControl routes the matching mouse-up to this control even if it is
	                // released elsewhere.
	                GUIUtility.hotControl = controlID;
	                showList = true;
	            }
	            break;
	        case EventType.mouseUp:
	            if (showList)
	            {
	                done = true;
	            }
	            break;
	    }
	
	    GUI.Label(position, buttonContent, buttonStyle);
	
	    if (showList)
	    {
			// The height is one row measured from the first entry times the entry count; for
			// example, 4 entries of 20 px give 80 px. This needs at least one entry.
			Rect listRect = new Rect(position.x, position.y,
				position.width, 
				listStyle.CalcHeight(listContent[0], 1.0f) * listContent.Length);
			
			GUI.Box(listRect, "", boxStyle);
			listEntry = GUI.SelectionGrid(listRect, listEntry, listContent, 1, listStyle);
		}
	
	
	    // This is cleared only after the grid has run for this event, so the closing mouse-up
	    // still reaches it.
	    if (done) {
			showList = false;
			
		}
	
	    return done; 
	}
	
}
