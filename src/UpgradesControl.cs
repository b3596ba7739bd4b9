/*
 * Runs the upgrade shop screen. Awake finds the scene objects it needs, sets up fixed price tables
 * per upgrade type, loads the owned upgrade levels and the coin count from PlayerPrefs, and moves
 * two buttons to suit the screen width. While the mouse button or a touch is held, Update casts a
 * ray from the pointer. Touched unlocked prize previews are notified, and touching a different
 * upgrade makes it active and sets the buy button's price for its next level, or deactivates the
 * button when no level is left. SetNumCoins and GetAndDisplayCoins keep the coin text, numCoins
 * and the NumCoins preference matching.
 */
using UnityEngine;

public class UpgradesControl : ObjectBase {

    bool isEditor;
    bool mouseDown;

    TextMesh prizeTitle;

    internal PrizesUpgrade activeUpgrade;
    internal ButtonPrizesBuy buttonPrizesBuy;
    

    TextMesh coinsTotal;



    
    LevelList levelList;

    internal bool waitForContinueNewPrize;
    
    internal Animation playerAnim;
    
    bool playNewPrizeFX;
    float playNewPrizeFXTimer;







    /// <summary>
    /// The owned level counts are read from PlayerPrefs and used directly as indexes into the
    /// matching price arrays.
    /// </summary>
    internal int upgradeMines;
    /// <summary>
    /// For each price array, the index is the owned level and the length is the highest level. For
    /// example, with mines {200, 500}, level 0 costs 200, level 1 costs 500, and level 2 has no
    /// price, so the button is deactivated.
    /// </summary>
    internal int[] upgradeMinesPrice;

    internal int upgradeBounce;
    internal int[] upgradeBouncePrice;

    internal int upgradeFreeze;
    internal int[] upgradeFreezePrice;

    internal int upgradeScrambler;
    internal int[] upgradeScramblerPrice;
    
    internal int upgradeReturns;
    internal int[] upgradeReturnsPrice;

    internal int upgradeBullets;
    internal int[] upgradeBulletsPrice;



    internal int numCoins;

    FXTrigger newPriceFXTrigger;
    
    internal PrizesDog dog;






    public Material iconFreeze;
    public Material iconMines;
    public Material iconBounce;
    public Material iconReturns;
    public Material iconCloak;
    public Material iconBullets;




    internal AudioControl audioControl;






    void Awake()
    {
        levelList = Camera.main.GetComponent<LevelList>();
        
        // This runs before SetUpgradeAmounts reads any PlayerPrefs keys further down in Awake.
        levelList.InitSaveData();

        // This resolves to this class's GetAudioControl. Because the cache is still empty in
        // Awake, that call finds or creates the AudioControl object and starts ambience and music.
        audioControl = GetAudioControl();

        playerAnim = GameObject.Find("PlayerStart").GetComponent<Animation>();

        isEditor = IsEditor();

        buttonPrizesBuy = GameObject.Find("ButtonBuy").GetComponent<ButtonPrizesBuy>();

        buttonPrizesBuy.Init();
        // The buy button stays inactive until an upgrade is touched.
        buttonPrizesBuy.Deactivate();




        upgradeFreezePrice = new int[] { 100, 200, 300, 300 };
        upgradeMinesPrice = new int[] { 200, 500 };
        upgradeScramblerPrice = new int[] { 100, 200, 300, 300 };
        upgradeReturnsPrice = new int[] { 100, 100, 100, 200, 200, 200, 200, 300, 300, 300 };
        upgradeBouncePrice = new int[] { 400 };
        upgradeBulletsPrice = new int[] { 200 };


        // This has to come before the coin text below, which shows the numCoins value it loads.
        SetUpgradeAmounts();



        coinsTotal = GameObject.Find("TextCoins").GetComponent<TextMesh>();
        coinsTotal.text = numCoins + " Coins";

        dog = (PrizesDog) FindObjectOfType(typeof(PrizesDog));

        // postion objects
        
        Transform borderPositionCentre = GameObject.Find("BorderPositionCentre").transform;
        Transform rightBorder = GameObject.Find("BorderPositionRight").transform;

        // Distance from the camera to the centre marker. It is used as the depth so the screen's
        // top-right corner is converted to world space at the marker's distance.
        float dist = (borderPositionCentre.position - Camera.main.transform.position).magnitude;

        Vector3 screenTopRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(), Camera.main.GetScreenHeight(), dist));

        // Example: with the right border at x 10 and the screen's right edge at x 8, diff is 2.
        // The continue button then moves 2 units left and the back button 2 units right.
        float diff = rightBorder.position.x - screenTopRight.x;

        GameObject.Find("ButtonPrizesContinue").transform.position -= new Vector3(diff , 0 , 0);
        GameObject.Find("ButtonBack").transform.position += new Vector3(diff, 0, 0);




    }






    internal void SetUpgradeAmounts()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save starts every upgrade at
        // level 0 with 0 coins.
        upgradeFreeze = PlayerPrefs.GetInt("UpgradeFreeze");
        upgradeMines = PlayerPrefs.GetInt("UpgradeMines");
        upgradeScrambler = PlayerPrefs.GetInt("UpgradeScrambler");
        upgradeReturns = PlayerPrefs.GetInt("UpgradeReturns");
        upgradeBounce = PlayerPrefs.GetInt("UpgradeBounce");
        upgradeBullets = PlayerPrefs.GetInt("UpgradeBullets");

        numCoins = PlayerPrefs.GetInt("NumCoins");
    }




    internal void SetNumCoins(int newNumCoins)
    {
        coinsTotal.text = newNumCoins + " Coins";
        numCoins = newNumCoins;

        // The coin text, the field and the stored preference are all updated from the same value,
        // so they match after the call.
        PlayerPrefs.SetInt("NumCoins", newNumCoins);
    }

    internal void GetAndDisplayCoins()
    {
        // This is the reverse direction: the stored preference is the source, and both the text
        // and the field are overwritten from it.
        int newNumCoins = PlayerPrefs.GetInt("NumCoins");
        coinsTotal.text = newNumCoins + " Coins";
        
        numCoins = newNumCoins;
    }

    void Update()
    {
        // The result is kept in a field because GetMousePosition checks it before reading a
        // position.
        mouseDown = IsMouseDown();

        if (mouseDown)
        {
            Vector3 touchPosition = GetMousePosition();

            Ray ray = Camera.main.ScreenPointToRay(touchPosition);

            RaycastHit[] hits;

            // RaycastAll returns every collider within 20 units in no guaranteed order, and each
            // hit is handled. A single touch can therefore reach both a preview and an upgrade.
            hits = Physics.RaycastAll(ray, 20f);

            foreach (RaycastHit hit in hits)
            {

                if (hit.collider.CompareTag("PrizePreview"))
                {
                    PrizesPreview previewObject = hit.collider.GetComponent<PrizesPreview>();

                    if (previewObject.isUnlocked)
                    {
                        previewObject.WasTouched();
                    }
                }
               
                // touched the upgrade
                if (hit.collider.CompareTag("PrizeUpgrade"))
                {
                    PrizesUpgrade upgradeTouched = hit.collider.GetComponent<PrizesUpgrade>();

                    // Touching the upgrade that is already active does nothing. Holding a finger
                    // on it therefore does not repeat the selection every frame.
                    if (upgradeTouched != activeUpgrade)
                    {
                    
                        // disable the old one
                        if (activeUpgrade)
                        {
                            activeUpgrade.UnClickedMe();
                        }

                        // set the new one
                        activeUpgrade = upgradeTouched;

                        // Levels are reloaded from PlayerPrefs on each new selection, so a
                        // purchase saved since the last selection gives the next price.
                        SetUpgradeAmounts();


                        buttonPrizesBuy.Activate();

                        bool upgradeAvailable = false;


                        // type bounce is default
                        if (activeUpgrade.myUpgradeType == PrizeUpgradeType.BOUNCE)
                        {
                            // Each type follows the same rule: an owned level below the array
                            // length has a next price. For example, 3 owned returns gives
                            // upgradeReturnsPrice[3], which is 200. At or past the length, the
                            // button is deactivated instead.
                            if (upgradeBounce < upgradeBouncePrice.Length)
                            {
                                buttonPrizesBuy.SetPrice(upgradeBouncePrice[upgradeBounce]);
                                upgradeAvailable = true;
                            }
                            else
                            {
                                buttonPrizesBuy.Deactivate();
                            }
                        }


                        if (activeUpgrade.myUpgradeType == PrizeUpgradeType.FREEZE)
                        {
                            if (upgradeFreeze < upgradeFreezePrice.Length)
                            {
                                buttonPrizesBuy.SetPrice(upgradeFreezePrice[upgradeFreeze]);
                                upgradeAvailable = true;
                            }
                            else
                            {
                                buttonPrizesBuy.Deactivate();
                            }
                        }


                        if (activeUpgrade.myUpgradeType == PrizeUpgradeType.RETURNS)
                        {
                            if (upgradeReturns < upgradeReturnsPrice.Length)
                            {
                                buttonPrizesBuy.SetPrice(upgradeReturnsPrice[upgradeReturns]);
                                upgradeAvailable = true;
                            }
                            else
                            {
                                buttonPrizesBuy.Deactivate();
                            }
                        }

                        
                        if (activeUpgrade.myUpgradeType == PrizeUpgradeType.SCRAMBLER)
                        {
                            if (upgradeScrambler < upgradeScramblerPrice.Length)
                            {
                                buttonPrizesBuy.SetPrice(upgradeScramblerPrice[upgradeScrambler]);
                                upgradeAvailable = true;
                            }
                            else
                            {
                                buttonPrizesBuy.Deactivate();
                            }
                        }

                        if (activeUpgrade.myUpgradeType == PrizeUpgradeType.MINES)
                        {
                            if (upgradeMines < upgradeMinesPrice.Length)
                            {
                                buttonPrizesBuy.SetPrice(upgradeMinesPrice[upgradeMines]);
                                upgradeAvailable = true;
                            }
                            else
                            {
                                buttonPrizesBuy.Deactivate();
                            }
                        }


                        if (activeUpgrade.myUpgradeType == PrizeUpgradeType.BULLETS)
                        {
                            if (upgradeBullets < upgradeBulletsPrice.Length)
                            {
                                buttonPrizesBuy.SetPrice(upgradeBulletsPrice[upgradeBullets]);
                                upgradeAvailable = true;
                            }
                            else
                            {
                                buttonPrizesBuy.Deactivate();
                            }
                        }


                        // ClickedMe is told whether a next level can be bought. When it returns
                        // true, the buy button flashes.
                        if (activeUpgrade.ClickedMe(upgradeAvailable))
                        {
                            buttonPrizesBuy.FlashMe();
                        }
                          




                    }



                }

            }
        }
    }

    /// <summary>
    /// In the editor only the left mouse button counts. On a device, any number of touches above
    /// zero counts.
    /// </summary>
    bool IsMouseDown()
    {
        if (isEditor)
        {
            if (Input.GetMouseButton(0))
            {
                return true;
            }

        }
        else
        {
            if (Input.touchCount > 0)
            {
                return true;
            }
        }

        return false;
    }

    Vector3 GetMousePosition()
    {
        if (!mouseDown)
        {
            print("DON'T CALL WHEN MOUSEBUTTON IS UP");
            // Vector3.zero times -1 is still the zero vector, so a caller gets (0, 0, 0).
            return Vector3.zero * -1;
        }

        if (isEditor)
        {
            return Input.mousePosition;
        }
        else
        {

            // Only the first touch is used, even when several fingers are down.
            return Input.touches[0].position;

        }
    }







    /// <summary>
    /// The AudioControl is cached after the first call. On that first call, an existing
    /// AudioControl object is used, or one is created from Resources, and then Init, ambience and
    /// music run once.
    /// </summary>
    internal AudioControl GetAudioControl()
    {       
        if (audioControl)
        {
            return audioControl;
        }
        
        // they skipped to this level
        GameObject audioObject = GameObject.Find("AudioControl");
        
        // not loaded baby
        if (!audioObject)
        {
            audioObject = Instantiate(Resources.Load("AudioControl")) as GameObject;
            audioObject.name = "AudioControl";
        }
        
        audioControl = audioObject.GetComponent<AudioControl>();
        audioControl.Init();
        audioControl.PlayAmbience();
        audioControl.PlayMusic(false);

        return audioControl;
    }


}
