using UnityEngine;

public class BonusPrizesMaster : MonoBehaviour {
	enum CurrentAction
	{
		BonusBegin,
		PrizesBegin,
		BonusToPrizes,
		PrizesToBonus
	}
	
	private BonusPrizesCamera bonusPrizesCamera;
	private BonusControl bonusControl;
	private PrizesControl prizesControl;
	private CurrentAction currentAction;
	
	private ButtonPrizesDone buttonPrizesDone;
	private ButtonBonusDone buttonBonusDone;
	
	private bool isActive;
	
	private FadePlane fadePlane;
	
	/// <summary>
	/// Order matters: save data is read, the helpers and done buttons are initialized and hidden,
	/// then new prizes are checked before a starting view is chosen.
	/// </summary>
	void Awake () {
		fadePlane = transform.FindChild("FadePlane").GetComponent<FadePlane>();
		
		LevelList lev = GetComponent<LevelList>();
		lev.InitSaveData();
		// In the editor only, marks level one complete before the second InitSaveData, so the reload sees it.
#if UNITY_EDITOR
		PlayerPrefs.SetInt("Level1_complete", 1);
#endif
		
		lev.InitSaveData();
		bonusPrizesCamera = GetComponent<BonusPrizesCamera>();
		bonusPrizesCamera.Init();
		prizesControl = GetComponent<PrizesControl>();
		prizesControl.Init();
		bonusControl = GetComponent<BonusControl>();
		bonusControl.Init();
		
		buttonPrizesDone = GameObject.Find("ButtonPrizesDone").GetComponent<ButtonPrizesDone>();
		buttonPrizesDone.Init();
		buttonPrizesDone.Deactivate();
		
		buttonBonusDone = GameObject.Find("ButtonBonusDone").GetComponent<ButtonBonusDone>();
		buttonBonusDone.Init();
		buttonBonusDone.Deactivate();
		
		lev.InitPrizeData();	
		
		lev.CheckNewPrizes();
		
		// New prizes always open on the prizes view; with none, a ViewPrizes value of 1 opens
		// straight on the bonus view.
		if(lev.newPrizeList.Count == 0)
		{
			if(PlayerPrefs.GetInt("ViewPrizes") == 1)
			{
				currentAction = CurrentAction.BonusBegin;
			}
			else
			{
				currentAction = CurrentAction.PrizesBegin;
			}		
		}
		else
		{
			currentAction = CurrentAction.PrizesBegin;
		}
		
		if(currentAction == CurrentAction.BonusBegin)
		{
			bonusPrizesCamera.Activate(BonusPrizesCamera.BonusCameraMovement.BonusBegin);			
			bonusControl.Activate();
		}
		if(currentAction == CurrentAction.PrizesBegin)
		{
			bonusPrizesCamera.Activate(BonusPrizesCamera.BonusCameraMovement.PrizesBegin);			
			prizesControl.Activate();
		}
		
		// Update stays idle until PrizeToBonus starts a fade.
		isActive = false;		
	}
	
	// Update is called once per frame
	void Update () {
		if (!isActive) {
			return;	
		}
		
		if (currentAction == CurrentAction.PrizesToBonus) {
			// Waits until the fade plane reports off before moving the camera to the bonus view.
			if (!fadePlane.isOn) {
				fadePlane.TurnOff();
				bonusPrizesCamera.Activate(BonusPrizesCamera.BonusCameraMovement.BonusBegin);
				bonusControl.Activate();
				isActive = false;
			}
		}
	}
	/// <summary>
	/// Starts the fade and lets Update finish the switch to the bonus view once it clears.
	/// </summary>
	internal void PrizeToBonus () {
		fadePlane.TurnOn();
		isActive = true;
		currentAction = CurrentAction.PrizesToBonus;		
	}
}
