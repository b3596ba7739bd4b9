/*
 * Collects the LaserBeam children of one object and switches them together on each TriggerMe call.
 * Three styles are handled: each beam flips from its own state, every beam follows the given
 * state, or one beam at a time is on and the lit position moves on with each trigger. Awake sorts
 * the beams by name, so name order sets the cascade order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LaserBeamGroup : MonoBehaviour {
	
	private LaserBeam[] myLasers;
	public LaserActivationStyle triggerStyle;
	public int cascadeStartPos;
	private int currentCascadePos;
	
	void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "LaserGroup.png");
	}
	
	void OnDrawGizmosSelected() {
		GizmosDrawChildren();
	}
	
	/// <summary>
	/// Collects the lasers again on every draw, so the editor shows the current children.
	/// </summary>
	internal void GizmosDrawChildren() {
		myLasers = SortLasers();
		Gizmos.color = Color.red;
		foreach (LaserBeam laser in myLasers) {
			Gizmos.DrawLine(laser.transform.position, transform.position);
		}
	}
	
	void Awake () {
		myLasers = SortLasers();
		currentCascadePos = cascadeStartPos;
		// Only logs the problem. The first Cascade trigger increments the position and then wraps
		// any value at or past the end to 0.
		if (currentCascadePos >= myLasers.Length) {
			print ("ERROR!!!!! - POSITION OF LASER CASCADE GROUP IS HIGHER THAN NUMBER OF LASERS");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	
	private LaserBeam[] SortLasers() {
		
		Component[] components = GetComponentsInChildren(typeof(LaserBeam));
		List<Component> myList = new List<Component> (components);
		List<LaserBeam> laserList = myList.ConvertAll<LaserBeam> (delegate(Component c) { return(LaserBeam) c; });
		
		laserList.Sort (delegate(LaserBeam a, LaserBeam b) {
			return a.name.CompareTo(b.name);});
		
		return laserList.ToArray();
	}
	
	/// <summary>
	/// isOn is used only by UseParentTriggerState; Invert flips each beam from its own current
	/// state.
	/// </summary>
	internal void TriggerMe(bool isOn, float timeInThisState) {
		if (triggerStyle == LaserActivationStyle.Invert) {
			foreach (LaserBeam l in myLasers) {l.TriggerLaser(timeInThisState);}
		}
		if (triggerStyle == LaserActivationStyle.UseParentTriggerState) {
			foreach (LaserBeam l in myLasers) {l.TriggerLaser(isOn, timeInThisState);}
		}
		if (triggerStyle == LaserActivationStyle.Cascade) {
			// The position moves before it is used. With 3 lasers and cascadeStartPos 0, the first
			// trigger lights laser 1, then laser 2, then laser 0.
			currentCascadePos++;
			if (currentCascadePos >=  myLasers.Length) {
				currentCascadePos = 0;
			}
			for (int i=0; i < myLasers.Length; i++) {
				if (i == currentCascadePos) {myLasers[i].TriggerLaser(true, timeInThisState);}
				else {myLasers[i].TriggerLaser(false, timeInThisState);}
			}
		} 
	}
	
	/// <summary>
	/// Only UseParentTriggerState groups get a starting state here; beams in other styles keep the
	/// state their own Init set.
	/// </summary>
	internal void InitGroupState(bool isOn) {
		if (triggerStyle == LaserActivationStyle.UseParentTriggerState) {
			foreach (LaserBeam l in myLasers) {
				l.SetState(isOn);
			}
		}
	}
}
