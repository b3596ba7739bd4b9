/*
 * Runs a placed mine from its appearance to its explosion. Activate drops it to ground level and
 * plays a 0.2 second spawn in which the ring and glow shrink to their rest sizes, and the mine
 * then flashes between two materials. A collider on layer 15 entering its trigger starts a 0.2
 * second blast that grows the ring and glow. When the blast ends, every collider on layer 15
 * within 0.4 units without an EnemyBoss component has its Enemy destroyed. The mine then switches
 * off and the explosion effect, sound and light play. Init must run once before Activate.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{

    public Material offMaterial;
    Material onMaterial;
    bool isOn;
    float flashTimer;
    float flashSpeed;
    bool isFlashedOn;
    float explodeTime;
    float explodeSpeed;
    bool isExploding;
    GameObject ring;
    Vector3 ringEndSize;
    Vector3 ringStartSize;
    Color ringStartColor;
    Color ringEndColor;
    GameObject mine;
    GameObject mineGlow;
    Vector3 mineGlowEndSize;
    Vector3 mineGlowStartSize;
    FXTrigger explosionGroup;
    bool isSpawning;

    MissionManager missionManager;
    AudioControl audioControl;
    bool hasScoopUpgrade;

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, .4f);
    }

    /// <summary>
    /// SetState(false) hides everything and disables the collider, so the mine reacts to nothing
    /// until Activate. The explosion effect is created once here and moved into place on each
    /// blast.
    /// </summary>
    internal void Init()
    {
        ring = transform.FindChild("MineExplodeRing").gameObject;
        ring.renderer.enabled = false;
        ringEndSize = new Vector3(4f, 4f, 4f);
        ringStartSize = new Vector3(.4f, .4f, .4f);
        ringStartColor = ring.renderer.sharedMaterial.GetColor("_TintColor");
        ringEndColor = ringStartColor;
        ringEndColor.a = 0;
        ring.transform.localScale = ringStartSize;
        mine = transform.FindChild("Mine").gameObject;
        mineGlow = transform.FindChild("MineGlow").gameObject;
        mineGlowEndSize = new Vector3(7f, 7f, 7f);
        mineGlowStartSize = mineGlow.transform.localScale;
        onMaterial = mine.renderer.sharedMaterial;
        flashTimer = 0;
        //Speed of the flash cycle. Must not allow it to be more then 1/2 a second (i.e. time for explode animation)
        flashSpeed = 2.5f;
        isFlashedOn = true;
        explodeTime = 0;
        //Controls how long the explode animation lasts
        explodeSpeed = 5;

        GameObject explosionGroupGO = Instantiate(Resources.Load("ExplosionGroup"), transform.position, new Quaternion()) as GameObject;
        explosionGroup = explosionGroupGO.GetComponent<FXTrigger>();
        SetState(false);
        GameControl gameControl = Camera.main.GetComponent<GameControl>();
        audioControl = gameControl.GetAudioControl();
        missionManager = gameControl.GetMissionManager();
        // The upgrade counts as owned only when the stored value is exactly 1. It is passed to
        // each enemy destroyed by the blast.
        if (PlayerPrefs.GetInt("UpgradeMinesScoop")==1)
        {
            hasScoopUpgrade = true;
        }

    }

    /// <summary>
    /// Only y is forced to 0; x and z come from the caller. explodeTime is shared by the spawn and
    /// the blast, so it restarts here.
    /// </summary>
    internal void Activate(Vector3 position)
    {
        position.y = 0;
        transform.position = position;
        isSpawning = true;
        explodeTime = 0;
        SetState(true);
        ring.renderer.enabled = true;
    }

    void Update()
    {
        if (!isOn)
        {
            return;
        }

        // Spawning has no return, so the flash timer below keeps advancing during it.
        if (isSpawning)
        {
            // With explodeSpeed 5 this reaches 1 after 0.2 seconds. Vector3.Lerp clamps t, so an
            // overshoot on the last frame still lands on the end sizes.
            explodeTime += Time.deltaTime * explodeSpeed;

            ring.transform.localScale = Vector3.Lerp(ringEndSize, ringStartSize, explodeTime);
            mineGlow.transform.localScale = Vector3.Lerp(mineGlowEndSize, mineGlowStartSize, explodeTime);
            

            if (explodeTime >= 1)
            {
                explodeTime = 0;
                ring.renderer.enabled = false;
                isSpawning = false;
            }
        }

        if (isExploding)
        {
            explodeTime += Time.deltaTime * explodeSpeed;

            ring.transform.localScale = Vector3.Lerp(ringStartSize, ringEndSize, explodeTime);
            mineGlow.transform.localScale = Vector3.Lerp(mineGlowStartSize, mineGlowEndSize, explodeTime);

            

            if (explodeTime >= 1)
            {
                isExploding = false;

                // Bit 15 limits the overlap search to layer 15.
                int layerMask = (1 << 15);
                Collider[] hitColliders = Physics.OverlapSphere(transform.position, .4f, layerMask);

                foreach (Collider hit in hitColliders)
                {
                    //Critical bosses are not destroyed by mine explode
                    if (!hit.GetComponent<EnemyBoss>())
                    {
                        hit.collider.GetComponent<Enemy>().DestroyMe(false, hit.transform.position, hasScoopUpgrade);
                    }

                }

                SetState(false);
                explosionGroup.transform.position = transform.position + new Vector3(0, .15f, 0);
                audioControl.PlaySound(AudioAsset.explosion, 1f, 1f, 0);
                explosionGroup.Activate();
                missionManager.TurnOnFXLight(new Color(1, .9607843f, .7647059f), 10, 1, transform.position);
            }


            // Returning here stops the mine from flashing for the whole blast.
            return;
        }

        // At flashSpeed 2.5 the timer reaches 1 every 0.4 seconds, so the mine shows each material
        // for 0.4 seconds.
        flashTimer += Time.deltaTime * flashSpeed;

        if (flashTimer >= 1)
        {

            flashTimer = 0;
            isFlashedOn = !isFlashedOn;

            if (isFlashedOn)
            {
                mine.renderer.sharedMaterial = onMaterial;
                mineGlow.renderer.enabled = true;
            }
            else
            {
                mine.renderer.sharedMaterial = offMaterial;
                mineGlow.renderer.enabled = false;
            }
        }


    }

    /// <summary>
    /// A hit during the spawn cancels it and starts the blast. A further hit during the blast sets
    /// explodeTime back to 0 and restarts the blast animation.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!isOn)
        {
            return;
        }
        if (other.gameObject.layer == 15)//Bullet
        {
            mine.renderer.sharedMaterial = onMaterial;
            isExploding = true;
            isSpawning = false;
            ring.renderer.enabled = true;
            explodeTime = 0;
            audioControl.PlaySound(AudioAsset.mineDetonate, 1f, 1f, 0);

        }

    }

    /// <summary>
    /// The ring is hidden in both states; Activate and the trigger show it again afterwards.
    /// </summary>
    void SetState(bool on)
    {
        mine.renderer.enabled = on;
        mineGlow.renderer.enabled = on;
        ring.renderer.enabled = false;
        isOn = on;
        collider.enabled = on;
    }

}
