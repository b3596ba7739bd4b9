/*
 * Each frame, finds the objects named "Bposition0" and "Aposition0" and collects their child
 * transforms sorted by name. The points under "Bposition0" are drawn as the red line and those
 * under "Aposition0" as the blue line. The red line is then resampled to the blue line's point
 * count and blended toward the blue line by testLerp. The blended line is drawn in yellow.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineMorph : ObjectBase 
{
	float testLerp;

	void Update()
	{
		Transform bLine = GameObject.Find ("Bposition0").transform;
		Transform aLine = GameObject.Find ("Aposition0").transform;
		
		Transform[] lineATransforms = SortTransforms(bLine);
		Transform[] lineBTransforms = SortTransforms(aLine);
		
		Vector3[] line1Positions = new Vector3[lineATransforms.Length];
		Vector3[] line2Positions = new Vector3[lineBTransforms.Length];
		
		for(int i = 0; i < lineATransforms.Length; i++)
		{
			line1Positions[i] = lineATransforms[i].position;
		}
		
		for(int i = 0; i < lineBTransforms.Length; i++)
		{
			line2Positions[i] = lineBTransforms[i].position;
		}
		
		DebugLine(line1Positions, Color.red);
		DebugLine(line2Positions, Color.blue);
		
		Vector3[] unifedLine = UnifyLineLength(line1Positions, line2Positions);
		Vector3[] morphLine = CreateMorphLine(unifedLine, line2Positions, testLerp);
		DebugLine(morphLine, Color.yellow);
		// testLerp grows by frame time in seconds and wraps to 0 on reaching 1, so each morph
		// lasts about one second.
		testLerp += Time.deltaTime;
		if(testLerp >= 1)
		{
			testLerp = 0;
		}
	}
	
	/// <summary>
	/// Returns null when the counts differ. In Update they always match, because the first line
	/// comes from UnifyLineLength. Vector3.Lerp clamps lerpTime to 0..1.
	/// </summary>
	Vector3[] CreateMorphLine(Vector3[] line1, Vector3[] line2, float lerpTime)
	{
		if(line1.Length != line2.Length)
		{
			print("Mismatched lines");
			return null;
		}
		Vector3[] lerpVectors = new Vector3[line1.Length];
		
		for(int i = 0; i < line1.Length; i++)
		{
			lerpVectors[i] = Vector3.Lerp(line1[i], line2[i], lerpTime);
		}
		
		return lerpVectors;
	}
	
	/// <summary>
	/// Walks the short line in fractional steps of ratio. For example, 3 points spread over 5 gives
	/// ratio 0.6, samples at 0, 0.6, 1.2, 1.8 and 2.4, and indices 0, 1, 1, 2, 2.
	/// </summary>
	Vector3[] UnifyLineLength(Vector3[] shortLine, Vector3[] longLine)
	{
		Vector3[] unifiedLine = new Vector3[longLine.Length];
		float ratio = (float)shortLine.Length / (float)longLine.Length;
		float vectorSampleLoc = 0;
		int vectorLoc = 0;
		
		for(int i = 0; i < unifiedLine.Length; i++)
		{
			vectorLoc = Mathf.RoundToInt(vectorSampleLoc);
			if(vectorLoc >= shortLine.Length)
			{
				vectorLoc = shortLine.Length - 1;
			}
			
			unifiedLine[i] = shortLine[vectorLoc];
			vectorSampleLoc += ratio;
		}
		//Make sure the last one is the right point
		unifiedLine[unifiedLine.Length-1] = shortLine[shortLine.Length-1];
		
		return unifiedLine;
	}
	
	void DebugLine(Vector3[] theLine, Color theColor)
	{
		DebugLine(theLine, theColor, Vector3.zero);
	}
	
	void DebugLine(Vector3[] theLine, Color theColor, Vector3 lineOffset)
	{
		for(int i = 0; i < theLine.Length - 1; i++)
		{
			Debug.DrawLine(theLine[i] + lineOffset, theLine[i+1] + lineOffset, theColor);
			DrawMark(theLine[i] + lineOffset, Color.yellow);
		}
		DrawMark((theLine[theLine.Length-1] + lineOffset), Color.yellow);
	}
	
	//GetComponentsInChildren apparently orders them randomly
	//so we need to organize them so our lines will line up
	Transform[] SortTransforms(Transform whichObject)
	{	
		//Get transforms
		Component[] theArray = whichObject.GetComponentsInChildren(typeof(Transform));
		//Converter
		List<Transform> temporaryTransformList = new List<Component>(theArray).ConvertAll<Transform>(c => (Transform)c);
		//Removed self
		temporaryTransformList.Remove(transform);
		
		//Sort!
		temporaryTransformList.Sort(
		delegate(Transform a, Transform b)
		{
			// Sorting by name compares character by character, so "p10" sorts before "p2".
			return  a.name.CompareTo(b.name);
		});
		
		//convert and return;
		return temporaryTransformList.ToArray();
	}
}
