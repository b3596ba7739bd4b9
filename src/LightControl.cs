using UnityEngine;

/// <summary>
/// An empty behaviour, because Start and Update do nothing.
/// </summary>
public class LightControl : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
