/*
 * Controls a set of child gems, ordered by name, and decides when they appear. A cascade group
 * shows only its first gem; once that gem is picked up, Update spawns the rest one every 0.1
 * seconds. A plain group that does not start active spawns all its gems on the same timer after
 * Activate. The linked TokenGroup activates on group activation, after the cascade, or after every
 * gem is collected, depending on myTokenSpawnType.
 */
using UnityEngine;
using System.Collections.Generic;

public class GemGroup : MonoBehaviour {
	
	public bool cascadeGroup;
	bool cascadeTrigger;
	float cascadeTimer;
	int cascadeArrayPos;
	Gem[] myGems;
	public bool startsActive;
	bool isActive;
	internal bool allGemsCollected;
	internal int numGemsNeeded;
	public TokenGroup myTokenGroup;
	public TokenSpawnType myTokenSpawnType;
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "GemGroup.png");
		Gizmos.color = new Color(1, 1, 1, .4f);
		myGems = SortGems();
		for(int i=0; i<myGems.Length-1; i++) {
			Gizmos.DrawLine(myGems[i].transform.position, myGems[i+1].transform.position);
		}
	}
	
	internal void Init(bool isRevengeMode) {
		myGems = SortGems();
		
		foreach(Gem g in myGems) {
			g.Init();
		}
		
		if(!isRevengeMode) {
		
			isActive = startsActive;
			if(!startsActive || cascadeGroup) {
				for(int i=0; i<myGems.Length; i++) {
					myGems[i].renderer.enabled = false;
					myGems[i].collider.enabled = false;
				}
			}
			if(startsActive && cascadeGroup) {
				myGems[0].renderer.enabled = true;
				myGems[0].collider.enabled = true;
				myGems[0].isActive = true;
				if(myTokenGroup && myTokenSpawnType == TokenSpawnType.INSTANT) {
					myTokenGroup.InstantActive();
				}
			}
			numGemsNeeded = myGems.Length;
			// This is the first delay of the cascade: 0.1 s for cascade groups, 0.01 s otherwise,
			// so the first gem appears almost at once. Example with three gems in a cascade: gem 0
			// is picked up, Spawn on it is skipped at 0.1 s, and gems 1 and 2 appear near 0.2 s
			// and 0.3 s.
			cascadeTimer = .1f;
			if(!cascadeGroup) {
				cascadeTimer = .01f;
			}
			cascadeArrayPos = 0;
		} else {
			//part of revenge
			Deactivate();
		}
	}
	
	internal void Activate() {
		isActive = true;
		if(myTokenGroup && myTokenSpawnType == TokenSpawnType.INSTANT) {
			myTokenGroup.Activate();
		}
		if(cascadeGroup) {
			myGems[0].Spawn();
		} else {
			if(!startsActive) {
				cascadeTrigger = true;
			}
		}
	}
	
	void Update() {
		if(!isActive) {
			return;	
		}
		if(cascadeGroup && !cascadeTrigger && cascadeArrayPos == 0 && myGems[0].isPickedUp) {
			cascadeTrigger = true;
		}
		if(cascadeTrigger) {
			if(cascadeArrayPos < myGems.Length) {
				cascadeTimer -= Time.deltaTime;
				if(cascadeTimer <= 0) {
					cascadeTimer = .1f;
					myGems[cascadeArrayPos].Spawn();
					cascadeArrayPos++;
				}
			} else {
				cascadeTrigger = false;
				if(myTokenGroup && myTokenSpawnType == TokenSpawnType.AFTERCASCADE) {
					myTokenGroup.Activate();
				}
			}
		}
		if(!allGemsCollected && numGemsNeeded == 0) {
			allGemsCollected = true;
			if(myTokenGroup && myTokenSpawnType == TokenSpawnType.AFTERCOLLECTED) {
				myTokenGroup.Activate();
			}
		}
	}
	
	Gem[] SortGems() {
		List<Component> components = new List<Component>(GetComponentsInChildren(typeof(Gem)));			
		List<Gem> gems = components.ConvertAll<Gem>(c => c as Gem);
			
		// Ordered by name string comparison, so Gem10 sorts before Gem2.
		gems.Sort(delegate(Gem a, Gem b){
			return a.name.CompareTo(b.name);
		});
		
		return gems.ToArray();
	}
	
	internal bool HasCascaded() {
		if(myGems[0].isPickedUp) {
			return true;
		}
		return false;
	}
	
	internal void Deactivate() {
		isActive = false;
		foreach(Gem g in myGems) {
			g.Deactivate();
		}
	}
}
