using UnityEngine;
using Xunit;

// The buy buttons ask the StoreKit stand-in, which fails unless the test itself makes it pay.
public class PurchaseTests : EngineTest, System.IDisposable
{
	public PurchaseTests()
	{
		Screen.SetResolution(1600, 900, false);	// the purchase screens' 1600x900 canvas maps one to one
	}

	public void Dispose()
	{
		StoreKitBinding.SetPaid(false);
	}

	// The Powerups scene's camera: the shop, whose Awake makes the shared PricesControl, and its coin store, open.
	static PowerupsPurchaseControl CoinStore()
	{
		GameObject facebook = new GameObject("ButtonFaceBook");
		facebook.AddComponent<MeshRenderer>();
		facebook.AddComponent<ButtonFaceBookPowerups>();
		GameObject camera = MainCamera();
		camera.SetActive(false);
		camera.AddComponent<LevelList>();
		PowerupsControl shop = camera.AddComponent<PowerupsControl>();
		shop.theSkin = new GUISkin();
		PowerupsPurchaseControl store = camera.AddComponent<PowerupsPurchaseControl>();
		store.titleTexture = new Texture2D();
		store.loadingCircle = new Texture2D[] { new Texture2D() };
		camera.SetActive(true);
		shop.enabled = false;	// only the coin store draws
		store.menuOn = true;
		return store;
	}

	[Fact]
	public void UnpaidCoinPackEndsTheSpinnerAndSavesNothing()
	{
		PowerupsPurchaseControl store = CoinStore();
		PlayerPrefs.SetInt("NumCoins", 120);

		Click(580, 270);	// 500 coins

		Assert.False(store.isPurchasing);
		Assert.Equal("No connection to iTunes", store.titleString);
		Assert.Equal(120, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(0, PlayerPrefs.GetInt("CoinMinter"));
	}

	[Fact]
	public void PaidCoinPackAddsAndSavesCoins()
	{
		PowerupsPurchaseControl store = CoinStore();
		PlayerPrefs.SetInt("NumCoins", 120);
		StoreKitBinding.SetPaid(true);

		Click(795, 270);	// 2000 coins

		Assert.False(store.menuOn);
		Assert.Equal(2120, PlayerPrefs.GetInt("NumCoins"));
	}

	[Fact]
	public void PaidUnlockUnlocksAllLevels()
	{
		GameObject prices = (GameObject)Object.Instantiate(Resources.Load("PricesControl"));
		prices.name = "PricesControl";
		GameObject camera = MainCamera();
		camera.SetActive(false);
		LevelList levelList = camera.AddComponent<LevelList>();
		LevelSelectControl levelSelect = camera.AddComponent<LevelSelectControl>();
		LevelSelectPurchaseControl panel = camera.AddComponent<LevelSelectPurchaseControl>();
		panel.titleTexture = new Texture2D();
		panel.loadingCircle = new Texture2D[] { new Texture2D() };
		camera.SetActive(true);	// LevelSelectControl's Awake stops at the scene objects it finds; only its sound and purchase answers are used
		levelSelect.enabled = false;
		levelSelect.GetAudioControl();
		levelList.InitSaveData();
		panel.TurnOn(true);
		StoreKitBinding.SetPaid(true);

		Click(800, 545);	// unlock all levels

		Assert.False(panel.menuOn);
		foreach (LevelObject level in levelList.levelList)
		{
			Assert.False(level.isLocked);
			Assert.Equal(0, PlayerPrefs.GetInt(level.levelname + "_locked"));
		}
	}

	[Fact]
	public void RestoreFailsBackToTheMenuAndPaidRestoreShowsRestored()
	{
		Object.Instantiate(Resources.Load("PricesControl")).name = "PricesControl";	// made by the Start scene, kept across loads
		GameObject manager = new GameObject("InputManagerOptions");
		manager.AddComponent<AudioSource>();
		InputManagerOptions options = manager.AddComponent<InputManagerOptions>();
		options.IosSkin = new GUISkin();
		options.smallText = new GUIStyle();
		options.inputManagerLogoIOS = options.soundOnTexture = options.soundOffTexture = new Texture2D();
		options.touchPadOnTexture = options.touchPadOffTexture = options.buttonRestore = new Texture2D();
		options.loadingCircle = new Texture2D[] { new Texture2D() };
		GameObject camera = MainCamera();
		GameObject wipe = Wipe(camera);
		camera.AddComponent<LevelList>();
		camera.AddComponent<OptionsControl2>();
		Engine.Frame();
		Engine.SendMessage(wipe, "FinishedWipeOff", null);	// the wipe-off clip's end: OptionsControl2 turns the menu on
		Engine.Frame();

		Click(800, 600);	// RESTORE: the unpaid store fails it
		Assert.False(options.isRestoring);
		Assert.False(options.drawRestoredPurchases);

		StoreKitBinding.SetPaid(true);
		Click(800, 600);	// the menu is back, so RESTORE is there again
		Assert.False(options.isRestoring);
		Assert.True(options.drawRestoredPurchases);
		Assert.Empty(Engine.errors);
	}
}
