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
	public void CoinPacksFailUnpaidThenEachPaidPackCounts()
	{
		PowerupsPurchaseControl store = CoinStore();
		PlayerPrefs.SetInt("NumCoins", 120);

		Click(580, 270);	// 500 coins
		Assert.False(store.isPurchasing);
		Assert.Equal("No connection to iTunes", store.titleString);
		Assert.Equal(120, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(0, PlayerPrefs.GetInt("CoinMinter"));

		// Two packs bought in the same visit, after the failed one.
		StoreKitBinding.SetPaid(true);
		Click(795, 270);	// 2000 coins
		Assert.False(store.menuOn);
		store.menuOn = true;	// GET COINS! again
		Click(580, 270);
		Assert.Equal(2620, PlayerPrefs.GetInt("NumCoins"));
		Assert.Equal(2500, PlayerPrefs.GetInt("CollectedCoins"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void MapUnlockFailsUnpaidThenPaidOpensEveryLevel()
	{
		Splash();
		SetDefaultPrefs.CreatePrefs(InitialLevelList.CreateLevelList());
		LevelSelectScene();
		Engine.Run(1f);
		LevelSelectPurchaseControl panel = Camera.main.GetComponent<LevelSelectPurchaseControl>();
		Vector3 locked = GameObject.Find("LevelSelectObject5").transform.position;

		Tap(locked);
		Click(800, 545);	// unlock all levels: the unpaid store fails it
		Click(800, 490);	// DONE under the error
		Assert.False(panel.menuOn);
		Engine.Run(0.5f);

		Tap(locked);	// the map takes taps again
		Assert.True(panel.menuOn);
		StoreKitBinding.SetPaid(true);
		Click(800, 545);
		Assert.False(panel.menuOn);
		Assert.Equal("LevelSelect", Loaded());
		foreach (LevelObject level in InitialLevelList.CreateLevelList())
			Assert.Equal(0, PlayerPrefs.GetInt(level.levelname + "_locked"));

		// The map again, as the reloaded level holds it: it shows each newly open level, 2 s each.
		LevelSelectScene();
		Engine.Run(90f);
		Tap(locked);
		Engine.Run(1f);
		Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RestoreFailsUnpaidAndGivesPurchasesBackPaid()
	{
		Splash();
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
		LevelList levelList = camera.AddComponent<LevelList>();
		camera.AddComponent<OptionsControl2>();
		Engine.Frame();
		Engine.SendMessage(wipe, "FinishedWipeOff", null);	// the wipe-off clip's end: OptionsControl2 turns the menu on
		Engine.Frame();

		Click(800, 600);	// RESTORE: the unpaid store fails it
		Assert.False(options.isRestoring);
		Assert.False(options.drawRestoredPurchases);

		// The unlock and the Coin Minter bought, then the save wiped.
		StoreKitBinding.SetPaid(true);
		StoreKitBinding.purchaseProduct(PricesControl.unlockLevels, 1);
		StoreKitBinding.purchaseProduct(PricesControl.coinMinter, 1);
		PlayerPrefs.DeleteAll();
		levelList.InitSaveData();
		Assert.Equal(1, PlayerPrefs.GetInt("Level5_locked"));

		Click(800, 600);	// the menu is back, so RESTORE is there again
		Assert.False(options.isRestoring);
		Assert.True(options.drawRestoredPurchases);
		Assert.Equal(0, PlayerPrefs.GetInt("Level5_locked"));
		Assert.Equal(1, PlayerPrefs.GetInt("CoinMinter"));
		Assert.Empty(Engine.errors);
	}
}
