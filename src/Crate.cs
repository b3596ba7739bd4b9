/*
 * A breakable crate. When the player's ball (layer 14) hits it, HitMe hides it and removes its
 * collider, shadow and occlusion. HitMe also updates the crate's dynamic collision nodes, plays
 * debris, FX and a smash sound, and asks MissionManager for a coin burst. An explosive ball loses
 * its explosive state on the hit and triggers the explosion variant, which adds a light, a
 * lightning flash and an explosion sound. Init must run first to cache the parts HitMe uses.
 */
using UnityEngine;

public class Crate : ObjectBase
{
    Renderer myShadow;
    Renderer myRenderObject;
    Occluder myOccluder;
    DynamicCollision dynamicCollision;
    FXPhysicsExplode myDebris;
    FXTrigger fxTrigger;

    GameControl gameControl;
    PlayerBall playerBall;
    internal bool isDestroyed;

    AudioControl audioControl;

    MissionManager missionManager;

    internal Vector3 centerPosition;

    FXTrigger myExplosionGroup;

    internal bool hasBeenSnapped;


    internal void Init () 
	{
        missionManager = Camera.main.GetComponent<GameControl>().GetMissionManager();
		myShadow = transform.FindChild("CrateShadow").renderer;
		myOccluder = GetComponent<Occluder>();
		dynamicCollision = myOccluder.GetComponent<DynamicCollision>();
		myRenderObject = transform.FindChild("CrateRender").renderer;
        myDebris = GetComponentInChildren<FXPhysicsExplode>();
        fxTrigger = transform.FindChild("CrateFX").GetComponent<FXTrigger>();

        gameControl = Camera.main.GetComponent<GameControl>();
        playerBall = gameControl.thePlayer.playerBall;

        audioControl = gameControl.GetAudioControl();

        myExplosionGroup = transform.FindChild("ExplosionGroup").GetComponent<FXTrigger>();

        isDestroyed = false;
        // Uses the horizontal centre of the rendered bounds, kept at the crate's own height.
        centerPosition = renderer.bounds.center;
        centerPosition.y = transform.position.y;
	}

    internal void HitMe(bool exploded)
    {
        collider.enabled = false;
        myShadow.enabled = false;
        myOccluder.deactivated = true;
        dynamicCollision.SetMyNodes(true);
        myRenderObject.enabled = false;
        myDebris.Activate();
        fxTrigger.Activate();

        // The two branches pass different flags to SpawnCoinExplosion; the smash sound below plays
        // in both.
        if (exploded)
        {
            myExplosionGroup.Activate();
            audioControl.PlaySound(AudioAsset.explosion);

            missionManager.TurnOnFXLight(new Color(1.0f, 0.96078431372549f, 0.76470588235294f), 10.0f, 1.0f, myExplosionGroup.transform.position);
            missionManager.FlashLightning();

            gameControl.missionManager.SpawnCoinExplosion(transform.position, true);
        }
        else
        {
            gameControl.missionManager.SpawnCoinExplosion(transform.position);
        }


        audioControl.PlaySound(AudioAsset.crateSmash);

        isDestroyed = true;
    }

    void OnCollisionEnter( Collision collision )
    {
        if (collision.collider.gameObject.layer == 14)
        {  
            // The ball's explosive state is cleared before HitMe, so that charge is used up by
            // this crate.
            if(playerBall.isExplosive) {
                playerBall.SetExplosive(false);
                HitMe(true);
                return;
            }
            HitMe(false);
        }
    }
}
