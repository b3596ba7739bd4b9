/*
 * Gathers the child Tokens in name order and reveals them either all together or, as a cascade,
 * one after another. Init must run first, since it fills the array and sets the starting
 * visibility. A cascade shows the first token, then, once it is picked up, spawns the rest 0.1 s
 * apart; a plain group spawns every token after Activate, the first after 0.01 s. For four cascade
 * tokens, picking up the first spawns the others about 0.1, 0.2 and 0.3 s later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TokenGroup : MonoBehaviour
{
	public bool 	cascadeGroup;
	bool			cascadeTrigger;
	float			cascadeTimer;
	int				cascadeArrayPos;
	Token[] myTokens;
	public bool 	startsActive;
	bool			isActive;

	internal bool	allTokensCollected;
	internal int				numTokensNeeded;
	

	
	//--------------------------
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "GemGroup.png");
		
		Gizmos.color = new Color(1,1,1, .4f);	

		myTokens = SortTokens();
		
		for(int index = 0; index < myTokens.Length -1; index++)
		{
			Gizmos.DrawLine(myTokens[index].transform.position, myTokens[index +1].transform.position);	
		}

		
	} 
	
	//--------------------------
	internal void Init()
	{
		isActive = startsActive;
		myTokens = SortTokens();
		if(!startsActive || cascadeGroup)
		{
			for(int index = 0; index < myTokens.Length; index++)
			{
				myTokens[index].FindDependents();
				myTokens[index].SetState(false);
			}
		}
		
		if(startsActive && cascadeGroup)
		{
			myTokens[0].FindDependents();
			myTokens[0].SetState(true);
		}
		if(startsActive && !cascadeGroup)
		{
			foreach(Token tok in myTokens)
			{
				tok.FindDependents();
				tok.SetState(true);
			}
		}
		
		numTokensNeeded = myTokens.Length;
		cascadeTimer = .1f;
		if(!cascadeGroup)cascadeTimer = .01f;
		// Cascade groups start at index 1 because the first token is handled by Init, Activate or
		// InstantActive.
		cascadeArrayPos = cascadeGroup ? 1 : 0;
	}
	
	//--------------------------
	internal void Activate()
	{
		if(isActive)return;
		isActive = true;
		if(cascadeGroup)
		{
			myTokens[0].Spawn();	
		}
		else
		{
			cascadeTrigger = true;
		}
	}
	
	//--------------------------
	internal void InstantActive()
	{
		// Shows tokens without the spawn animation; a cascade still waits for the first pickup
		// before spawning the rest.
		isActive = true;	
		if(!cascadeGroup)
		{
			foreach(Token tok in myTokens)
			{
				tok.SetState(true);	
			}
		}
		else
		{
			myTokens[0].SetState(true);	
		}
		
	}
	
	//--------------------------
	 void Update()
	{
		if(!isActive)return;	
		
		if(cascadeGroup && !cascadeTrigger)
		{
			if(myTokens[0].isPickedUp)
			{
				cascadeTrigger = true;	
			}
		}
		if(cascadeTrigger)
		{
			if(cascadeArrayPos < myTokens.Length)
			{
				cascadeTimer -= Time.deltaTime;
				if(cascadeTimer <= 0)
				{
					cascadeTimer = .1f;
					myTokens[cascadeArrayPos].Spawn();
					cascadeArrayPos++;
				}
			}	
			
		}
		
		
		if(numTokensNeeded == 0)
		{
			allTokensCollected = true;	
		}
	}
	
	//--------------------------
	Token[] SortTokens()
	{
			// Convert the Component[] to a List<UnityEngine.Component>
			List<UnityEngine.Component>	componentList = new List<UnityEngine.Component>(GetComponentsInChildren(typeof(Token)));
			// Convert the List<UnityEngine.Component> to a List<Token>
			List<Token> tokenList = componentList.ConvertAll<Token>( c => (Token) c );
			// String order, so Token10 sorts before Token2; the same order drives the gizmo line
			// and the cascade.
			tokenList.Sort((a, b) => a.name.CompareTo(b.name));
			
			return tokenList.ToArray();
	}
	
}
