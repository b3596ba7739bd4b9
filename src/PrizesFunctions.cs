using UnityEngine;
using System.Collections;

public class PrizesFunctions : MonoBehaviour
{
	private LevelList levelList;
	private int currentPrizeAwarded;
	internal int numPrizesUnlocked;
	internal ArrayList prizeInfoList;
	
	/// <summary>
	/// Reads the LevelList from the main camera, so that component must be there before Init runs.
	/// </summary>
	internal void Init()
	{
		levelList = Camera.main.GetComponent<LevelList>();
		currentPrizeAwarded = PlayerPrefs.GetInt("CurrentPrizeNumber");
		
		numPrizesUnlocked = NumPrizesUnlocked();
		CreatePrizeList();
	}	
	
	/// <summary>
	/// Counts the thresholds in levelTokenOrder that the collected tokens meet, stopping at the
	/// first one that is unmet. If every threshold is met, the loop never breaks and the result
	/// is the full count.
	/// </summary>
	private int NumPrizesUnlocked()
	{
		// Calculate the number of prizes the player will unlock after this level.
		
		int totalScore = levelList.GetTotalTokensCollected();
		int numberOfLevelsUnlocked = levelList.levelTokenOrder.Length;
		for(int i = 0; i < levelList.levelTokenOrder.Length; i++)
		{
			// Find the first 'level' prize we have not gotten yet
			if(totalScore < levelList.levelTokenOrder[i])
			{
				// We do not have enough to unlock this one
				numberOfLevelsUnlocked = i;
				break;
			}
		}
		
		print("Total prizes unlocked: " + numberOfLevelsUnlocked);
		return numberOfLevelsUnlocked;
	}
	
	internal int[] CheckPotentialPrizesInLevel()
	{
		
		// This method called for 3D bonus level. 
		// It counts the number of possible prizes we will receive when completing 
		// the current level
		
		// Find the next prize number awarded in the prize list from the current level
		print("current prize awarded: " + currentPrizeAwarded);
		// Throws if the saved CurrentPrizeNumber is not a valid index into levelTokenOrder.
		int currentTokenNeeded = levelList.levelTokenOrder[currentPrizeAwarded];
		print("Current Tokens Needed for Prize: " + currentTokenNeeded);
		
		// Add the number tokens we have to the current level token amount
		int totalTokensPossible = levelList.GetTotalTokensCollected() + levelList.currentLevel.numTokens;
		print("Total tokens possible after level complete: " + totalTokensPossible);
		
		// Find the last possible prize we could earn after completing this level
		int highestPrizePossible = 0;
		for(int i = 0; i < levelList.levelTokenOrder.Length; i++)
		{
			if(totalTokensPossible >= levelList.levelTokenOrder[i])
			{
				highestPrizePossible = i;
			}
			else
			{
				print("Breaking at token list: " + i + " with :" + levelList.levelTokenOrder[i] + " number of tokens");
				break;
			}
		}
		print("Highest possible prize found is: " + highestPrizePossible);
		// Check how many 'possible prizes' we have between the two.
		int potentialPrizesInLevel = highestPrizePossible - currentPrizeAwarded;
		
		if(potentialPrizesInLevel < 0) potentialPrizesInLevel = 0;
		
		print("total number of prizes that could be unlocked: " + potentialPrizesInLevel);
		// The count is only printed; the returned array is always empty.
		int[] potentialPrizeList = new int[0];
		
		return potentialPrizeList;
		
	}
	
	void CreatePrizeList()
	{
		// Create a list describing the prizes in the current set
		
		// Note, in some text, there is a \n that the font renderer invokes
		// as a new lin. Making a very dodgy justify function!
		prizeInfoList = new ArrayList();
		// The third argument is the word placed before the name, padded with spaces. A single
		// space means no article.
		PrizeInfo newInfo = new PrizeInfo("KITCHEN KNIVES!",
						"Prizes/1-Knives",
						" ");
		prizeInfoList.Add(newInfo);
		
		newInfo = new PrizeInfo("MAN IN A MAZE MUG!",
						"Prizes/2-Mug",
						" A ");
		prizeInfoList.Add(newInfo);

		newInfo = new PrizeInfo("LIFE OF PUFFINS DVD!",
						"Prizes/3-Puffins",
						" A ");
		prizeInfoList.Add(newInfo);
		
		newInfo = new PrizeInfo("THE BOARDGAME!",
						"Prizes/4-Boardgame",
						" ");
		prizeInfoList.Add(newInfo);	

		newInfo = new PrizeInfo("CUCKOO CLOCK!",
						"Prizes/5-CuckooClock",
						" A ");
		prizeInfoList.Add(newInfo);				

		newInfo = new PrizeInfo("DVD PLAYER!",
						"Prizes/6-DVDPlayer",
						" A ");
		prizeInfoList.Add(newInfo);	
		
		newInfo = new PrizeInfo("POGO STICK!",
						"Prizes/7-PogoStick",
						" A ");
		prizeInfoList.Add(newInfo);	
		
		newInfo = new PrizeInfo("PERSIAN RUG!",
						"Prizes/8-PersianRug",
						" A ");
		prizeInfoList.Add(newInfo);				
		
		newInfo = new PrizeInfo("DIGITAL PICTURE!",
						"Prizes/9-DigitalFrame",
						" A ");
		prizeInfoList.Add(newInfo);						
		
		newInfo = new PrizeInfo("MUFFINS!",
						"Prizes/10-Muffins",
						" SOME ");
		prizeInfoList.Add(newInfo);
		
		newInfo = new PrizeInfo("EBOOK READER!",
						"Prizes/11-ebook",
						" AN ");
		prizeInfoList.Add(newInfo);	
		
		newInfo = new PrizeInfo("TASTEFUL VASE!",
						"Prizes/12-vase",
						" A ");
		prizeInfoList.Add(newInfo);		
		
		newInfo = new PrizeInfo("SCOOTER!",
						"Prizes/13-scooter",
						" A ");
		prizeInfoList.Add(newInfo);		
		
		newInfo = new PrizeInfo("CHOCOLATES!",
						"Prizes/14-chocolates",
						" ");
		prizeInfoList.Add(newInfo);	
		
		newInfo = new PrizeInfo("SNORKLE SET!",
						"Prizes/15-snorkle",
						" A ");
		prizeInfoList.Add(newInfo);			
		
		newInfo = new PrizeInfo("PORTABLE GAME SYSTEM!",
						"Prizes/16-portableGame",
						" A ");
		prizeInfoList.Add(newInfo);			
		
		newInfo = new PrizeInfo("POPCORN MAKER!",
						"Prizes/17-popcornMaker",
						" A ");
		prizeInfoList.Add(newInfo);			
		
		newInfo = new PrizeInfo("MP3 PLAYER!",
						"Prizes/18-mp3player",
						" AN ");
		prizeInfoList.Add(newInfo);						
		
		newInfo = new PrizeInfo("LEATHER WALLET!",
						"Prizes/19-wallet",
						" A ");
		prizeInfoList.Add(newInfo);		
		
		newInfo = new PrizeInfo("OFFICE CHAIR!",
						"Prizes/20-officechair",
						" AN ");
		prizeInfoList.Add(newInfo);	
		
	}
}
