/*
 * Animates coins being gained or lost around this object and reports each one to BonusControl.
 * Init must run first: it finds the child objects and pools 20 coin objects. AddCoins and
 * LostCoins only add to pending counts. Update then works through both counts at the same time,
 * one coin every 0.1 s each, with a shockwave and a sound per coin.
 */
using System;
using UnityEngine;

public class PrizesCoinsAnim : MonoBehaviour
{
    private BonusPrizesCoin[] lostCoins;

    private int lostCoinsPosition;

    private int numberOfCoinsToRemove;

    private float removeTimer;

    private float removeSpeed;

    private Vector3 startPos;

    private Transform coin1;

    private float addTimer;

    private float addSpeed;

    /// <summary>
    /// Each pending gained coin is one flight of the single coin sprite from StartPos to this
    /// object.
    /// </summary>
    internal int numberOfCoinsToAdd= 0;

    private FXFade fxFade;

    private BonusControl bonusPrizesControl;

    private AudioControl audioControl;

    internal void Init()
    {
        this.startPos = base.transform.FindChild("StartPos").position;
        this.coin1 = base.transform.FindChild("Coin1");
        this.addTimer = 0f;
        this.addSpeed = 10f;
        this.numberOfCoinsToAdd = 0;
        this.bonusPrizesControl = Camera.main.GetComponent<BonusControl>();
        this.audioControl = this.bonusPrizesControl.GetAudioControl();
        this.coin1.renderer.enabled = false;
        this.fxFade = base.transform.FindChild("Shockwave").GetComponent<FXFade>();
        this.removeTimer = 0f;
        this.removeSpeed = 10f;
        // Lost coins reuse this pool in turn. With LostCoins(25), the 21st through 25th coins
        // reactivate slots 0 through 4.
        this.lostCoins = new BonusPrizesCoin[20];
        for (int i = 0; i < 20; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("BonusPrizesCoin")) as GameObject;
            this.lostCoins[i] = gameObject.GetComponent<BonusPrizesCoin>();
            this.lostCoins[i].Init(base.transform.position);
        }
        this.lostCoinsPosition = 0;
    }

    internal void AddCoins(int howManyCoins)
    {
        // Adds to any count still pending, and puts the sprite back at StartPos.
        this.numberOfCoinsToAdd += howManyCoins;
        this.coin1.renderer.enabled = true;
        this.coin1.position = this.startPos;
    }

    internal void LostCoins(int howManyCoins)
    {
        this.numberOfCoinsToRemove += howManyCoins;
    }

    private void Update()
    {
        if (this.numberOfCoinsToAdd > 0)
        {
            // At addSpeed 10 a flight takes 0.1 s. The sprite reaches full scale after a quarter
            // of it, when addTimer × 4 hits 1.
            this.addTimer = Mathf.Clamp(this.addTimer + Time.deltaTime * this.addSpeed, 0f, 1);

            this.coin1.transform.position = Vector3.Lerp( this.startPos, base.transform.position, this.addTimer);
             

            this.coin1.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Mathf.Clamp( this.addTimer * 4f, 0f, 1));
            if (this.addTimer == 1f)
            {
                this.addTimer = 0f;
                this.bonusPrizesControl.AddCoin();
                this.fxFade.Activate();
                this.numberOfCoinsToAdd--;
                if ( this.numberOfCoinsToAdd== 0)
                {
                    this.coin1.renderer.enabled = false;
                }
                // Gained coins use 1 as the third argument, while lost coins at the end of Update
                // use 0.75.
                this.audioControl.PlaySound(AudioAsset.gotCoin, 0.4f, 1f, -1);
            }
        }
        if (this.numberOfCoinsToRemove > 0)
        {
            // No sprite flies here. A pooled coin is activated every 0.1 s until the count reaches
            // zero.
            this.removeTimer = Mathf.Clamp(this.removeTimer + Time.deltaTime * this.removeSpeed, 0f, 1);
            if (this.removeTimer == 1f)
            {
                this.removeTimer = 0f;
                this.lostCoins[this.lostCoinsPosition].Activate();
                this.lostCoinsPosition++;
                if (this.lostCoinsPosition == this.lostCoins.Length)
                {
                    this.lostCoinsPosition = 0;
                }
                this.numberOfCoinsToRemove--;
                this.fxFade.Activate();
                this.bonusPrizesControl.RemoveCoin();
                this.audioControl.PlaySound(AudioAsset.gotCoin, 0.4f, 0.75f, -1);
            }
        }
    }
}
