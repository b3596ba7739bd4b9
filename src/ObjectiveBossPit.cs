/*
 * Runs the stage-boss entrance on a moving platform. Init reveals the boss with its tint materials
 * set to black, and Update pins the boss to the platform every frame. Outside calls drive the
 * sequence: StartEnemyTint fades the tints up, and StartEnemy plays the activation animation and
 * schedules a speech one second later. Once the speech completes, a half-second delay passes
 * before the boss is switched on and the objective completes.
 */
using UnityEngine;

public class ObjectiveBossPit : Objective {
	
	public EnemyStageBoss enemyStageBoss;
	Animation enemyAnimationNode;
	Transform platform;
	public Material[] enemyTintMaterials;
	Color[] startColors;
	Color[] specularStartColors;
	float colorLerp;
	float colorSpeed;
	bool startEnemyTint;
	bool startEnemy;
	bool startEnemy0;
	float timeBeforeActivate;
	public ObjectiveSpeech objectiveSpeech;
	bool waitSpeech;
	bool waitSpeechActivate;
	float waitSpeechTime;
	
	internal override void Init() {
		platform = transform.FindChild("BossPitPlatform");
		enemyStageBoss.ActivateRender();
		enemyStageBoss.myShadow.unlockYPosition = true;
		enemyStageBoss.myShadow.transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);
		animation.Play();
		startColors = new Color[enemyTintMaterials.Length];
		specularStartColors = new Color[enemyTintMaterials.Length];
		for (int i = 0; i < enemyTintMaterials.Length; i++)
		{
			// These are the colours the fade ends on: white diffuse and mid-grey specular. The
			// materials are set to black here so the fade in Update starts from black.
			startColors[i] = Color.white;
			specularStartColors[i] = new Color(0.5f, 0.5f, 0.5f);
			enemyTintMaterials[i].SetColor("_Color", Color.black);
			enemyTintMaterials[i].SetColor("_SpecColor", Color.black);
		}
		colorSpeed = 1;
		enemyAnimationNode = enemyStageBoss.myAnimationNode;
		timeBeforeActivate = 0.5f;
		objectiveSpeech.SetInitialSettings();
		audioControl.PlaySound(AudioAsset.stageBossPlatform);
	}
	
	void Update () {
		if (!isActive) return;
		enemyStageBoss.transform.position = platform.position;
		if (startEnemyTint)
		{
			// With colorSpeed 1, colorLerp reaches 1 after one second. Clamping it to 1 makes the
			// last frame write exactly the target colours before the fade stops.
			colorLerp += Time.deltaTime * colorSpeed;
			if (colorLerp >= 1)
			{
				colorLerp = 1;
				startEnemyTint = false;
			}
			for (int i = 0; i < enemyTintMaterials.Length; i++)
			{
				enemyTintMaterials[i].SetColor("_Color", Color.Lerp(Color.black, startColors[i], colorLerp));
				enemyTintMaterials[i].SetColor("_SpecColor", Color.Lerp(Color.black, specularStartColors[i], colorLerp));
			}
			
		}
		// Three flags run in sequence. waitSpeechActivate counts down the one second set by
		// StartEnemy and then hands over to waitSpeech. waitSpeech hands over to startEnemy once
		// the speech reports isCompleted.
		if (waitSpeechActivate)
		{
			waitSpeechTime -= Time.deltaTime;
			if (waitSpeechTime <= 0)
			{
				waitSpeechActivate = false;
				waitSpeech = true;
				objectiveSpeech.ActivateMe();
			}
			
		}
		if (waitSpeech)
		{
			if (objectiveSpeech.isCompleted)
			{
				waitSpeech = false;
				startEnemy = true;
			}
		}
		if (startEnemy)
		{
			timeBeforeActivate -= Time.deltaTime;
			if (timeBeforeActivate <= 0)
			{
				enemyStageBoss.SetState(true);
				enemyStageBoss.Activate();
				CompletedMe();
			}
		}
	}
	
	public void StartEnemyTint()
	{
		startEnemyTint = true;
		colorLerp = 0;
	}
	public void StartEnemy()
	{
		waitSpeechActivate = true;
		enemyAnimationNode.Play("Activate");
		enemyAnimationNode.PlayQueued("Idle");
		if (audioControl.soundOn)
		{
			enemyStageBoss.audio.Play();
		}
		audioControl.PlaySound(AudioAsset.robotLostPlayer2, 0.5f, 1, 0);
		enemyStageBoss.seekShockwave.emit = true;
		waitSpeechTime = 1;
	}
}
