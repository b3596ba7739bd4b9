/*
 * Survives scene loads and, while active, loads one level per frame from InitialLevelList in list
 * order. After the last level it stops and prints a note to check the output for errors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelChecker : MonoBehaviour {
	private ArrayList theList;
	private int arrayPos;
	private int arrayEndPos;
	private bool isActive;
	
	void Awake () {
		DontDestroyOnLoad(gameObject);
		theList = InitialLevelList.CreateLevelList();
		arrayEndPos = theList.Count;
		isActive = true;
	}
	
	void Update () {
		if (!isActive) return;
		
		LevelObject l = theList[arrayPos] as LevelObject;
		Application.LoadLevel(l.levelname);
		arrayPos++;
		if (arrayPos == arrayEndPos) {
			print ("Finished Loading Level List, check output for errors");
			isActive = false;
		}
		
	}
}
