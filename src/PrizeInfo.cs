/*
 * Holds one prize's name, resource path and connecting word; both materials stay unset until
 * LoadMaterialResources runs.
 */
using UnityEngine;

public class PrizeInfo
{
	internal string prizeName;
	internal string prizeMaterialName;
	internal string prizeConnectingWord;
	internal Material prizeMaterial;
	internal Material prizeMaterialThumb;
	
	public PrizeInfo(	string name,
						string materialName,
						string connectingWord)
	{
		this.prizeName = name;
		this.prizeMaterialName = materialName;
		this.prizeConnectingWord = connectingWord;
	}
	
	internal void LoadMaterialResources()
	{
		prizeMaterial = Resources.Load(prizeMaterialName) as Material;
		// The thumbnail is loaded from the same path with "Thumb" appended; a failed load leaves
		// the field null.
		prizeMaterialThumb = Resources.Load(prizeMaterialName + "Thumb") as Material;
	}
}
