/*
 * Drives the front-end scenes by hand through the test engine. Each scene helper builds the
 * objects a controller looks up, then steps frames and sends the wipe clips' end messages. Tests
 * tap or click at positions, run engine time, and check PlayerPrefs, the loaded level name and
 * component state, ending with an empty Engine.errors.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The title screen, the level select map and the powerups shop.
public class FrontEndTests : EngineTest
{
	// The title scene as StartControl.Awake finds it. Each scene camera is woken last, once what it looks up exists.
	static GameObject TitleScene()
	{
		GameObject cam = MainCamera();
		cam.SetActive(false);
		GameObject wipe = Wipe(cam);
		cam.AddComponent<LevelList>();
		cam.AddComponent<CrystalControl>();
		cam.AddComponent<Animation>();
		cam.AddComponent<StartControl>();
		Obj("HostStart", null, typeof(Animation));
		GameObject speech = Obj("HostSpeech", null, typeof(Animation), typeof(SpeechBubbleFrontEnd));
		GameObject bubble = Obj("SpeechBubble", speech);
		foreach (string part in new[] { "Body", "BorderB", "BorderT", "BorderL", "BorderR", "CornerBL", "CornerBR", "CornerTR", "CornerTL" })
			Obj("SpeechBubble" + part, bubble, typeof(MeshRenderer));
		Obj("SpeechBubblePointer", speech, typeof(MeshRenderer));
		Obj("SpeechBubbleText", speech, typeof(TextMesh));
		Obj("Text", Obj("PlayerSpeech", null, typeof(MeshRenderer), typeof(Animation), typeof(SpeechBubbleStatic)), typeof(TextMesh));
		// The four buttons share z = 5 and sit 2 units apart in y (start 0, options -2, quit -4,
		// Facebook 4), so a tap at one button's position lands on its own collider.
		At(Obj("ButtonStart", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonStartPlay)), 0, 0, 5);
		At(Obj("ButtonOptions", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonStartOptions)), 0, -2, 5);
		At(Obj("ButtonQuit", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonQuit)), 0, -4, 5);
		At(Obj("ButtonFaceBook", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonFacebookStart)), 0, 4, 5);
		Obj("ButtonsShadow", null, typeof(MeshRenderer));
		Obj("FrontGate", null, typeof(Animation));
		GameObject player = Obj("PlayerStart", null, typeof(Animation));
		Obj("- PelvisBone01", player);
		GameObject face = Obj("Face", player, typeof(MeshRenderer));
		// Face gets its two shared materials before PlayerFaceControl is added, so they are in
		// place when that component is attached.
		face.renderer.sharedMaterials = new[] { new Material(), new Material() };
		face.AddComponent<PlayerFaceControl>();
		Obj("JonesShadow", null, typeof(MeshRenderer), typeof(PlayerShadow));
		At(Obj("BorderPositionCentre", null), 0, 0, 5);
		At(Obj("BorderPositionRight", null), 2, 0, 5);
		Obj("Head", At(Obj("DogSS", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(Animation), typeof(AudioSource), typeof(PrizesDog)), 0, 0, -50), typeof(HeadLookController));
		cam.SetActive(true);
		return wipe;
	}

	// Tap START, run the intro to its end; the wipe's clip then loads what was asked for.
	static void PlayIntro()
	{
		GameObject wipe = TitleScene();
		// The first frame runs the scene's start-up, and only then is the wipe-off end sent, as
		// the clip would send it, before START is tapped.
		Engine.Frame();
		Engine.SendMessage(wipe, "FinishedWipeOff", null);
		Tap(GameObject.Find("ButtonStart").transform.position);
		// Thirty seconds of engine time lets the intro play out before the wipe-on end is
		// delivered.
		Engine.Run(30f);
		Engine.SendMessage(wipe, "FinishedWipeOn", null);
		Engine.Frame();
	}

	[Fact]
	public void TitleIntroLeadsToLevel0ThenLevelSelect()
	{
		// PlayerPrefs carry over between the two intros. The first loads Level0 and sets
		// StartCutscene to 1, and with that key set the second goes to LevelSelect.
		PlayIntro();
		Assert.Equal("Level0", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("StartCutscene"));
		PlayIntro();
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LevelSelectTapSelectsOpenLevelAndOffersUnlockForLocked()
	{
		SetDefaultPrefs.CreatePrefs(InitialLevelList.CreateLevelList());
		// Level 1 is opened under both its lock keys, while level 5 stays locked under the
		// defaults. One tap therefore selects, and the other only opens the unlock menu and leaves
		// CurrentLevel at 1.
		PlayerPrefs.SetInt("Level1_locked", 0);
		PlayerPrefs.SetInt("Level1_locked0", 0);
		LevelSelectScene();
		Engine.Run(1f);
		Tap(GameObject.Find("LevelSelectObject1").transform.position);
		Engine.Run(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal("Section 2", GameObject.Find("TextLevelSection").GetComponent<TextMesh>().text);
		LevelSelectPurchaseControl unlock = Camera.main.GetComponent<LevelSelectPurchaseControl>();
		Assert.False(unlock.menuOn);
		Tap(GameObject.Find("LevelSelectObject5").transform.position);
		Assert.True(unlock.menuOn);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Empty(Engine.errors);
	}

	// The shop as PowerupsControl.Awake finds it, its skin, styles and art set as the scene sets them.
	static void PowerupsScene()
	{
		GameObject cam = MainCamera();
		cam.SetActive(false);
		GameObject wipe = Wipe(cam);
		cam.AddComponent<LevelList>();
		cam.AddComponent<PowerupsPurchaseControl>();
		PowerupsControl shop = cam.AddComponent<PowerupsControl>();
		shop.theSkin = new GUISkin();
		// Every public field of type Texture2D, Texture2D[] or GUIStyle is filled with a blank
		// value. An array field gets two references to one 64x64 texture.
		foreach (FieldInfo f in typeof(PowerupsControl).GetFields())
		{
			Texture2D art = new Texture2D(64, 64, TextureFormat.RGB24, false);
			if (f.FieldType == typeof(Texture2D)) f.SetValue(shop, art);
			if (f.FieldType == typeof(Texture2D[])) f.SetValue(shop, new[] { art, art });
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(shop, new GUIStyle());
		}
		Obj("ButtonFaceBook", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonFaceBookPowerups));
		cam.SetActive(true);
		// A frame wakes the shop, then the wipe-off end is sent and one more frame runs before the
		// test clicks.
		Engine.Frame();
		Engine.SendMessage(wipe, "FinishedWipeOff", null);
		Engine.Frame();
	}

	[Fact]
	public void PowerupsBuyTakesCoinsAndRefusesWhenShort()
	{
		// Seven coins pay for one Ball Return at 5, so coins fall to 2 and returns rise from 1 to
		// 2. The second click finds 2 coins, below the price, and changes neither key.
		PlayerPrefs.SetInt("NumCoins", 7);
		PlayerPrefs.SetInt("UpgradeReturns", 3);
		PlayerPrefs.SetInt("NumReturns", 1);
		PowerupsScene();
		Click(590, 421);	// "Ball Return 5" on the overview
		Assert.Equal(2, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(2, PlayerPrefs.GetInt("NumReturns"));
		Click(590, 421);
		Assert.Equal(2, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(2, PlayerPrefs.GetInt("NumReturns"));
		Assert.Empty(Engine.errors);
	}
}
