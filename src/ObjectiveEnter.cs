/*
 * Plays the level intro. The camera slides between two markers under the scene's EnterDummy while
 * the title and info text ride along with it. The Jones figure poses and then walks forward, and a
 * door opens with the music. Awake caches these objects by child name. Init pauses enemies and
 * timed switches and sets up the text and pose. Update advances the slide, and Finished restores
 * everything and completes. If this level's intro was the last one played, Init skips straight to
 * Finished.
 */
using UnityEngine;

public class ObjectiveEnter : Objective {
	
	GameObject enterDummy;
	Vector3 cameraPositionStart;
	Vector3 cameraPositionEnd;
	float objectiveTime;
	float objectiveSpeed;
	float doorTime;
	GameObject myDoor;
	bool openedDoor;
	TextMesh levelTitle;
	TextMesh levelInfo;
	Renderer levelTitleUnderline;
	
	GameObject jones;
	float animTime;
	bool walking;
	string[] anims;
	string[] animsGun;
	
	LevelObject currentLevel;
	
	void OnDrawGizmos () {
			Gizmos.DrawIcon(transform.position, "EnterLevel.png");
			EnterDummy _enterDummy = (EnterDummy)FindObjectOfType(typeof(EnterDummy));
			GameObject _enterDummyObj = _enterDummy.gameObject;
			Gizmos.DrawWireSphere(_enterDummyObj.transform.FindChild("CameraPositionEnd").position, 0.2f);
			Gizmos.DrawWireSphere(_enterDummyObj.transform.FindChild("CameraPositionStart").position, 0.2f);
			Gizmos.DrawLine(_enterDummyObj.transform.FindChild("CameraPositionStart").position, _enterDummyObj.transform.FindChild("CameraPositionEnd").position);
	}
	
	void Awake()
	{
		EnterDummy _enterDummy = (EnterDummy)FindObjectOfType(typeof(EnterDummy));
		enterDummy = _enterDummy.gameObject;
		GameObject cameraPositionStartGO = enterDummy.transform.FindChild("CameraPositionStart").gameObject;
		levelTitle = cameraPositionStartGO.transform.FindChild("HedgeEnterLevelTitle").GetComponent<TextMesh>();
		levelInfo = cameraPositionStartGO.transform.FindChild("HedgeEnterLevelInfo").GetComponent<TextMesh>();
		levelTitleUnderline = levelTitle.transform.FindChild("WhiteLine").renderer;
		cameraPositionStart = cameraPositionStartGO.transform.position;
		cameraPositionEnd = enterDummy.transform.FindChild("CameraPositionEnd").position;
		myDoor = enterDummy.transform.FindChild("FadeDoorExit").gameObject;
		jones = enterDummy.transform.FindChild("Jones").gameObject;
		objectiveTime = 0;
		// At 0.25 per second the camera slide takes four seconds. The door opens at 0.75 s and
		// Jones starts walking at 3.5 s.
		objectiveSpeed = 0.25f;
		doorTime = 0.75f;
		animTime = 3.5f;
		walking = false;
		anims = new string[] {"EnterPose1", "EnterPose2", "EnterPose3", "EnterPose4", "EnterPose5"};
		animsGun = new string[] {"EnterPoseGun1"};
	}
	
	internal override void Init() {
		base.Init();
		thePlayer.SetInput(false);
		missionManager.recordTime = false;
		Camera.main.transform.position = cameraPositionStart;
		Camera.main.transform.rotation = Quaternion.Euler(0,90,0);
			LevelList levelList = Camera.main.GetComponent<LevelList>();
			currentLevel = levelList.GetCurrentLevel();
		// Finished writes CurrentEnterMission, so entering the same level number again skips the
		// intro. The music is started here because the door timer that would otherwise start it
		// never runs.
		if (currentLevel.levelNumber == PlayerPrefs.GetInt("CurrentEnterMission"))
		{
			gameControl.fadePlane.beginDelay = 0;
			gameControl.noPause = false;
			audioControl.PlayMusic(true, missionManager.isBossLevel);
			Finished();
			return;
		}
		// This counter is reset only when the intro actually plays. It therefore carries over when
		// the same level is entered again and the intro is skipped.
		PlayerPrefs.SetInt("NumDeathsThisLevel", 0);
		foreach (SwitchTimed switchTimed in missionManager.switchTimed)
		{
			switchTimed.isPaused = true;
		}
		foreach (Enemy enemy in missionManager.enemyList)
		{
			enemy.Pause(true);
		}
		if (!gameControl.isRevengeMode)
		{
			levelTitle.text = currentLevel.levelInfo[0];
			levelInfo.text = currentLevel.levelInfo[1];
		}
		else
		{
			levelTitle.text = currentLevel.frenzyInfo[0];
			levelInfo.text = currentLevel.frenzyInfo[1];
		}
		// Parenting the text to the camera makes it follow the slide. Finished unparents and hides
		// it.
		levelTitle.transform.parent = Camera.main.transform;
		levelInfo.transform.parent = Camera.main.transform;
		PlayerGun playerGun = jones.GetComponentInChildren<PlayerGun>();
		// The gun is hidden in normal mode and in ball frenzy, so only revenge mode without frenzy
		// uses the gun pose. animsGun has one entry, so that pose is always the same. Update
		// repeats this test to choose the walk cycle.
		if (!gameControl.isRevengeMode || gameControl.missionManager.ballFrenzy)
		{
			int anim = Random.Range(0, anims.Length);
			jones.animation.Play(anims[anim]);
			playerGun.renderer.enabled = false;
		}
		else
		{
			int animGun = Random.Range(0, animsGun.Length);
			jones.animation.Play(animsGun[animGun]);
			
		}
	}
	
	void Update () {
		if (!isActive) return;
		// objectiveTime runs from 0 to 1 and is the lerp factor. For example, after 2 s it is 0.5
		// and the camera is halfway; at 1, Finished runs.
		objectiveTime += Time.deltaTime * objectiveSpeed;
		Camera.main.transform.position = Vector3.Lerp(cameraPositionStart,
			cameraPositionEnd, objectiveTime);
		if (!walking)
		{
			animTime -= Time.deltaTime;
		
			if (animTime <= 0)
			{
				walking = true;
				if (!gameControl.isRevengeMode || gameControl.missionManager.ballFrenzy)
				{
					jones.animation.CrossFade("walking", 0.2f);
				}
				else
				{
					jones.animation.CrossFade("walkinggun", 0.3f);
				}
			}
		}
		else
		{
			jones.transform.position += jones.transform.forward * Time.deltaTime * 1;
		}
		if (!openedDoor)
		{
			doorTime -= Time.deltaTime;
			if (doorTime <= 0)
			{
				openedDoor = true;
				audioControl.PlaySound(AudioAsset.doorOpen);
				myDoor.animation.Play("MazeDoor_openAnim");
				audioControl.PlayMusic(true, missionManager.isBossLevel);
			}
		}
		if (objectiveTime >= 1)
		{
			Finished();
		}
	}
	
	/// <summary>
	/// Undoes the changes Init made. It detaches and hides the intro text, restores the camera's
	/// default pose and the HUD, hides every renderer under the entry dummy, and resumes timing,
	/// enemies and timed switches. Storing the level number here is what lets Init skip the intro
	/// next time.
	/// </summary>
	void Finished()
	{
		levelTitle.transform.parent = null;
		levelTitle.renderer.enabled = false;
		levelInfo.transform.parent = null;
		levelInfo.renderer.enabled = false;
		levelTitleUnderline.enabled = false;
		gameControl.noPause = false;
		Camera.main.transform.position = gameControl.cameraDefaultPosition;
		Camera.main.transform.rotation = gameControl.cameraDefaultRotation;
		Camera.main.GetComponent<GuiControl>().SetHudState(true);
		PlayerPrefs.SetInt("CurrentEnterMission", currentLevel.levelNumber);
		Renderer[] enterRenderers = enterDummy.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in enterRenderers)
		{
			renderer.enabled = false;
		}
		missionManager.recordTime = true;
		foreach (Enemy enemy in missionManager.enemyList)
		{
			enemy.Pause(false);
		}
		foreach (SwitchTimed switchTimed in missionManager.switchTimed)
		{
			switchTimed.isPaused = false;
		}
		CompletedMe();
	}
	
}
