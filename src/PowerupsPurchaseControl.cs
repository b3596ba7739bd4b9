/*
 * Draws the in-game coin store on a fixed 1600×900 virtual canvas and starts store purchases from
 * it. Awake builds a GUI matrix once from the screen size, and OnGUI applies it each frame while
 * menuOn is set. A tap on a pack or on the minter button either asks StoreKitBinding for the
 * product and sets isPurchasing, or, in the editor, grants the result on PowerupsControl directly.
 * While isPurchasing is set, only a spinner is drawn. The store outcome comes back through
 * HasPurchasedUnlock, PurchaseCancelled, PurchaseError or CancelRestore, and each of these clears
 * the flag so the buttons return.
 */
using UnityEngine;

public class PowerupsPurchaseControl : ObjectBase
{
    /// <summary>
    /// When false, OnGUI draws nothing at all; HasPurchasedUnlock sets it back to false.
    /// </summary>
    internal bool menuOn;

    public GUISkin OurSkin;

    /// <summary>
    /// Switches the panel between the buttons and the spinner. Because the buttons are not drawn
    /// while it is set, a second purchase cannot start until a store callback clears it.
    /// </summary>
    internal bool isPurchasing;

    /// <summary>
    /// Drawn under the title image; the cancel and error callbacks overwrite it with their message.
    /// </summary>
    internal string titleString;

    public Texture2D[] loadingCircle;

    private int loadingCirclePos;

    private float loadingCircleTime;

    public Texture2D coins1;
    public Texture2D coins2;
    public Texture2D coins3;

    public Texture2D coinDoubler;
    public Texture2D coinDoublerPurchased;

    public Texture2D titleTexture;

    public Texture2D buttonRestore;

    public float BoxesMargin_Y = 30f;

    private PowerupsControl powerupsControl;

    internal PricesControl pricesControl;

    /// <summary>
    /// Read once in Awake and chosen per click between a real store request and an immediate grant.
    /// </summary>
    private bool isEditor;

    private Matrix4x4 tMatrix;

    public GUIStyle priceStyle;
    public GUIStyle priceStlyeLeft;

    private void Awake()
    {
        // Fits the 1600×900 canvas to the screen height and centres it horizontally. At 1280×720
        // the multiplier is 1, the offset is 0 and the scale is 0.8. At 1024×768 the multiplier is
        // 1.333, the offset is (1365.3 − 1024) / 2 = 170.7 and the scale is 0.853. The canvas is
        // then 1365 px wide, shifted 170.7 px left, so equal strips are cut off at each side. On
        // screens wider than 16:9 the offset is negative, which shifts the canvas right.
        this.powerupsControl = Camera.main.GetComponent<PowerupsControl>();
        this.isEditor = this.IsEditor();

        float aspectRatio = 16f / 9f;

         float targetAR = ((float)Screen.width) /((float)Screen.height);

         float multipler =  aspectRatio / targetAR ;

         float offSet = (((float)Screen.width) * multipler) - ((float)Screen.width);

        if (offSet != 0)
        {
            offSet /= 2;
        }
        Vector3 positionV3 = new Vector3(0f - offSet, 0f, 0f);
        Quaternion rotQ = Quaternion.Euler(0f, 0f, 0f);
        Vector3 scaleV3 = new Vector3(((float)Screen.width) / 1600f * multipler, ((float)Screen.width) / 1600f * multipler, 1f);
        this.tMatrix = Matrix4x4.TRS(positionV3, rotQ, scaleV3);
    }

    private void OnGUI()
    {
        if (!this.menuOn)
        {
            return;
        }
        this.DrawButtons();
    }

    private void DrawButtons()
    {
        // Replaces any value set in the Inspector on every draw.
        this.BoxesMargin_Y = 45f;
        GUI.matrix = this.tMatrix;
        GUI.skin = this.OurSkin;

        float bgWidth = 850f;
        float bgHeight = 890f;

        // Centres the 850×890 backdrop on the canvas, at (375, 5).
        float bgX = (1600f-bgWidth)/2f;
        float bgY = (900f-bgHeight)/2f;

       
        GUI.Box(new Rect(bgX, bgY, bgWidth,bgHeight), string.Empty);

        int width = 780;

        GUI.Box(new Rect((float)(800 - width / 2), 155f, (float)width, 600f), string.Empty, "window");

        GUI.DrawTexture(new Rect((float)(800 - this.titleTexture.width / 2), 50f, (float)this.titleTexture.width, (float)this.titleTexture.height), this.titleTexture, ScaleMode.ScaleToFit);

        GUI.Label(new Rect(500f, 115f, 595f, 45f), this.titleString);

        float distBetweenBtnsX = 180f;
        float firstBtnRow = 420f;

        float btnSize = 180f;

        float halfBtnX = 280f;

        float halfBtnY = 100f;

        // Sets the left edge of a centred 180 px button at x = 710. From it the three packs are
        // placed at x = 490, 705 and 930.
        float center = 800f - btnSize / 2f;

        float buffer = 40f;
        if (!this.isPurchasing)
        {

            float coinOffsetX = center - btnSize / 2f * 2f;

            coinOffsetX -= buffer;

            float bonusOffsetX = center - btnSize / 4f;
            bonusOffsetX += buffer;
            float restoreOffsetX = center + btnSize / 2f * 2f;

            restoreOffsetX += buffer;
            // The click counts only in a frame where GUI.Button reports it and the left mouse
            // button is released in that same frame.
            if (GUI.Button(new Rect(coinOffsetX, distBetweenBtnsX, btnSize, btnSize), this.coins1) && Input.GetMouseButtonUp(0))
            {
               
                // On device the store is asked and the spinner shows until it answers; in the editor
                // the coins are granted at once so the flow can be tested without a store.
                if (!this.isEditor)
                {
                    this.isPurchasing = true;
                    // The session flag is set before the request, so PowerupsControl can tell
                    // which pack the store's answer belongs to.
                    this.powerupsControl.sessionSmallCoins = true;
                    StoreKitBinding.purchaseProduct(PricesControl.coins500, 1);
                }
                else
                {
                    this.powerupsControl.PurchasedCoins(500);
                }
                this.powerupsControl.PlayButtonSound();
                
            }
            if (GUI.Button(new Rect(bonusOffsetX, distBetweenBtnsX, btnSize, btnSize), this.coins2) && Input.GetMouseButtonUp(0))
            {
                if (!this.isEditor)
                {
                    this.isPurchasing = true;
                    this.powerupsControl.sessionMedCoins = true;
                    StoreKitBinding.purchaseProduct(PricesControl.coins2000, 1);
                }
                else
                {
                    this.powerupsControl.PurchasedCoins(2000);
                }
                this.powerupsControl.PlayButtonSound();
            }
            if (GUI.Button(new Rect(restoreOffsetX, distBetweenBtnsX, btnSize, btnSize), this.coins3) && Input.GetMouseButtonUp(0))
            {
                if (!this.isEditor)
                {
                    this.isPurchasing = true;
                    this.powerupsControl.sessionLargeCoins = true;
                    StoreKitBinding.purchaseProduct(PricesControl.coins5000, 1);
                }
                else
                {
                    this.powerupsControl.PurchasedCoins(5000);
                }
                this.powerupsControl.PlayButtonSound();
            }

            // Shows the purchased image once the minter is owned. A later click on it then only
            // plays the button sound, because both branches skip the purchase when hasMint is
            // true.
            Texture2D tempTexture = this.coinDoubler;
            if(this.powerupsControl.hasMint){
                tempTexture = this.coinDoublerPurchased;
            }

            int coinDoublerX = 90;
            int coinDoublerY = 30;

            if (GUI.Button(new Rect(coinOffsetX+ coinDoublerX, firstBtnRow +coinDoublerY, btnSize, btnSize), tempTexture) && Input.GetMouseButtonUp(0))
            {
                if (!this.isEditor)
                {
                    if(!this.powerupsControl.hasMint){
                            this.isPurchasing = true;
                        this.powerupsControl.sessionMinter = true;
                        StoreKitBinding.purchaseProduct(PricesControl.coinMinter, 1);
                    }
                }
                else
                {
                    if(!this.powerupsControl.hasMint){
                        this.powerupsControl.PurchasedMinter();
                         
                    }
                   
                }
                this.powerupsControl.PlayButtonSound();
                
            }

            // The text sits 200 px to the right of the minter button, at (780, 470). The framing
            // box at (560, 430) encloses both the button and the text.
            GUI.Label(new Rect(200 + coinOffsetX +coinDoublerX, 20 + firstBtnRow + coinDoublerY, 600f, 300f), "Coin Minter:\nCoins collected \nin the maze are \nworth 2 coins!", priceStlyeLeft);

            GUI.Box(new Rect(-20 + coinOffsetX + coinDoublerX, -20 + firstBtnRow + coinDoublerY, 490f, 260f), string.Empty, "window");

            // Places a 280×100 button centred at x = 800, with its top at y = 760.
            if (GUI.Button(new Rect(800f - halfBtnX / 2f, distBetweenBtnsX + 580f, halfBtnX, halfBtnY), "DONE") && Input.GetMouseButtonUp(0))
            {

                this.powerupsControl.PlayButtonSound();
                this.powerupsControl.TurnOffIAP();
            }
        }
        else
        {
            // Steps one spinner frame every 0.2 s and wraps back to frame 0 after the last frame.
            // The 128 px image is centred on the canvas at (800, 434).
            this.loadingCircleTime -= Time.deltaTime;
            if (this.loadingCircleTime <= 0f)
            {
                this.loadingCircleTime = 0.2f;
                this.loadingCirclePos++;
                if (this.loadingCirclePos == this.loadingCircle.Length)
                {
                    this.loadingCirclePos = 0;
                }
            }
            GUI.DrawTexture(new Rect(736f, 370f, 128f, 128f), this.loadingCircle[this.loadingCirclePos], ScaleMode.ScaleToFit);
        }
    }

    /// <summary>
    /// Unlocks the levels through LevelList and then closes the whole menu, not just the spinner.
    /// </summary>
    internal void HasPurchasedUnlock()
    {
        Camera.main.GetComponent<LevelList>().PurchasedUnlockLevels();
        this.isPurchasing = false;
        this.menuOn = false;
    }

    /// <summary>
    /// Keeps the menu open and brings the buttons back with the cancel message in the title line.
    /// </summary>
    internal void PurchaseCancelled()
    {
        this.titleString = "Purchase Cancelled";
        this.isPurchasing = false;
    }

    internal void PurchaseError()
    {
        this.titleString = "No connection to iTunes";
        this.isPurchasing = false;
    }

    /// <summary>
    /// Unlike the cancel and error handlers, leaves the title text as it was.
    /// </summary>
    internal void CancelRestore()
    {
        this.isPurchasing = false;
    }
}
