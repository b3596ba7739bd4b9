/*
 * Appears once the ball has been charged and then discharged, but only on levels not yet complete.
 * It closes when the player comes within range of a child marker after first being out of range,
 * or when the ball is charged again. Its own Update drives the delay and the grow and shrink of
 * the sheet, using fields it shares with InfoSheet.
 */
using UnityEngine;

public class InfoSheetChargeTutorial : InfoSheet
{

    private Player thePlayer;
    private PlayerBall thePlayerBall;
    private bool ballCharged;
    private bool ballCharged0;
    private InfoSheetBallSwitchDummy[] dummyObjects;
    private float checkSpeed;
    private bool requireExitFromProximity;
    public float proximityDistance = 2f;
    private bool skip;

    void Start()
    {
        thePlayer = Camera.main.GetComponent<GameControl>().thePlayer;
        thePlayerBall = thePlayer.playerBall;
        dummyObjects = GetComponentsInChildren<InfoSheetBallSwitchDummy>();
        checkSpeed = .2f;
        requireExitFromProximity = true;

        LevelObject levelInfo = Camera.main.GetComponent<GameControl>().levelList.GetCurrentLevel();
        // On a completed level the tutorial is skipped entirely; skip is never cleared afterwards.
        if (levelInfo.isComplete)
        {
            skip = true;
        }
    }

    

    void Update()
    {
        if (skip)
        {
            return;
        }

        if (!isOn)
        {
            // ballCharged latches on the first charged frame, and ballCharged0 limits TurnOn to a
            // single call on the first later frame when the ball is no longer explosive.
            if (thePlayerBall.isExplosive)
            {
                ballCharged = true;
            }


            if (ballCharged && !ballCharged0 && !thePlayerBall.isExplosive)
            {
                ballCharged0 = true;
                TurnOn();
            }
        }


        if (!isOn)
        {
            return;
        }

        // No growing and no turn-off checks happen until this delay has run out.
        if (delayBeforeActivate > 0)
        {
            delayBeforeActivate -= Time.deltaTime;
            return;
        }


        if (turnOn)
        {

            // sizeTimer rises at sizeSpeed per second, so a speed of 2 takes half a second.
            // Clamping lets the exact test for 1 succeed.
            sizeTimer = Mathf.Clamp(sizeTimer + Time.deltaTime * sizeSpeed, 0, 1);

            transform.localScale = Vector3.Lerp(startSize, endSize, sizeTimer);

            if (sizeTimer == 1)
            {
                turnOn = false;
            }
        }

        if (turnOff)
        {

            sizeTimer = Mathf.Clamp(sizeTimer + Time.deltaTime * sizeSpeed, 0, 1);

            // Shrinking runs the lerp in reverse; when it ends, the sheet is hidden and isOn is
            // cleared.
            transform.localScale = Vector3.Lerp(endSize, startSize, sizeTimer);

            if (sizeTimer == 1)
            {
                turnOff = false;
                isOn = false;
                renderer.enabled = false;
                return;
            }
        }

        if (!turnOff)
        {
            CheckTurnOffConditions();
        }
    }



    protected override void CheckTurnOffConditions()
    {
        checkSpeed -= Time.deltaTime;
        if (checkSpeed <= 0)
        {
            checkSpeed = .2f;
            foreach (InfoSheetBallSwitchDummy db in dummyObjects)
            {
                float magnitude = (thePlayer.transform.position - db.transform.position).sqrMagnitude;
                if (magnitude < proximityDistance)
                {
                    // requireExitFromProximity starts true, so a player who starts inside the
                    // range does not close the sheet at once. Any marker out of range clears it,
                    // including for the markers that come after it in the same pass.
                    if (!requireExitFromProximity)
                    {
                        TurnOff();
                    }
                }
                else
                {
                    requireExitFromProximity = false;
                }
            }
        }
        // Charging the ball again closes the sheet on any frame, not only on the 0.2-second
        // checks.
        if (thePlayer.playerBall.isExplosive)
        {
            TurnOff();
        }
    }
}
