/*
 * Turns a prize cube to show a prize through a small state machine driven from Update. The
 * currently shown prize index starts from PlayerPrefs. When ChangeSelectedPrize sets a different
 * target, the cube rotates away, swaps material slot 1 to that prize's material at the midpoint
 * and rotates back, and PrizesControl is told about the change as it happens and once it has
 * settled. SetupNewPrizeSpin starts a separate loop that blanks the face and keeps spinning, with
 * its sound playing, until SetNewPrize supplies an index. The loop then reveals that prize.
 */
using UnityEngine;

public class PrizeCubeMain : MonoBehaviour
{
    /// <summary>
    /// The prize index shown on the face; currentPrize0 is the target. The two differ only while a
    /// change is pending or running.
    /// </summary>
    private int currentPrize;

    private int currentPrize0;

    private PrizesControl prizesControl;

    private PrizeCubeMain.CurrentAction currentAction;

    private float spinTimer;

    private float spinSpeed;

    private Vector3 spinAwayStart;

    private Vector3 spinAwayEnd;

    private Vector3 spinBackStart;

    private Vector3 spinBackEnd;

    private Material[] myMaterials;

    public Material nullMaterial;

    private int newPrize;

    private void Awake()
    {
        this.prizesControl = Camera.main.GetComponent<PrizesControl>();
        this.currentAction = PrizeCubeMain.CurrentAction.Nothing;
        this.spinAwayStart = new Vector3(0f, 180f, 0f);
        this.spinAwayEnd = new Vector3(0f, 0f, 0f);
        this.spinBackStart = new Vector3(0f, 0f, 0f);
        this.spinBackEnd = new Vector3(0f, -180f, 0f);
        this.spinTimer = 0f;
        // Each half-turn runs for 1 / 3.333 = 0.3 s. Clamping the timer to 1 makes the exact `==
        // 1f` checks reachable.
        this.spinSpeed = 3.33333325f;
        this.myMaterials = base.renderer.sharedMaterials;
        // GetInt returns 0 when the key is missing, so a fresh install starts on prize 0.
        this.currentPrize = PlayerPrefs.GetInt("PrizesLastValidPrize");
        this.currentPrize0 = this.currentPrize;
    }

    private void Update()
    {
        // A change is picked up only while idle. A target set during SpinBack therefore starts
        // another turn once the cube settles, while one set during SpinAway is taken when that
        // half ends.
        if (this.currentAction == PrizeCubeMain.CurrentAction.Nothing && this.currentPrize != this.currentPrize0)
        {
            this.currentAction = PrizeCubeMain.CurrentAction.SpinAway;
            this.spinTimer = 0f;
        }
        if (this.currentAction == PrizeCubeMain.CurrentAction.SpinAway)
        {
            this.SpinAway();
        }
        if (this.currentAction == PrizeCubeMain.CurrentAction.SpinBack)
        {
            this.SpinBack();
        }
        if (this.currentAction == PrizeCubeMain.CurrentAction.SpinAwayNewPrize)
        {
            this.SpinAwayNewPrize();
        }
        if (this.currentAction == PrizeCubeMain.CurrentAction.SpinBackNewPrize)
        {
            this.SpinBackNewPrize();
        }
    }

    private void SpinAway()
    {
        // Called on every frame of both halves; PrizeSettled is called once, when SpinBack
        // finishes.
        this.prizesControl.PrizeChanging();
        this.spinTimer = Mathf.Clamp(this.spinTimer + Time.deltaTime * this.spinSpeed, 0f, 1f);
        Vector3 euler = Vector3.Lerp(this.spinAwayStart, this.spinAwayEnd, this.spinTimer);
        base.transform.rotation = Quaternion.Euler(euler);
        if (this.spinTimer == 1f)
        {
            this.currentPrize = this.currentPrize0;
            // Writing the array back to sharedMaterials is what applies the swap on the renderer.
            this.myMaterials[1] = this.prizesControl.prizeCubes[this.currentPrize].PrizeMaterial();
            base.renderer.sharedMaterials = this.myMaterials;
            this.currentAction = PrizeCubeMain.CurrentAction.SpinBack;
            this.spinTimer = 0f;
        }
    }

    private void SpinBack()
    {
        this.prizesControl.PrizeChanging();
        this.spinTimer = Mathf.Clamp(this.spinTimer + Time.deltaTime * this.spinSpeed, 0f, 1f);
        // Y goes from 0 to −180, which is the same orientation as the 180 that SpinAway starts
        // from, so the cube ends one full turn later.
        Vector3 euler = Vector3.Lerp(this.spinBackStart, this.spinBackEnd, this.spinTimer);
        base.transform.rotation = Quaternion.Euler(euler);
        if (this.spinTimer == 1f)
        {
            this.currentAction = PrizeCubeMain.CurrentAction.Nothing;
            this.spinTimer = 0f;
            this.prizesControl.PrizeSettled();
        }
    }

    private void SpinAwayNewPrize()
    {
        this.spinTimer = Mathf.Clamp(this.spinTimer + Time.deltaTime * this.spinSpeed, 0f, 1f);
                Vector3 euler = Vector3.Lerp(this.spinAwayStart, this.spinAwayEnd, this.spinTimer);
        base.transform.rotation = Quaternion.Euler(euler);
        if (this.spinTimer == 1f)
        {
            this.spinTimer = 0f;
            this.currentAction = PrizeCubeMain.CurrentAction.SpinBackNewPrize;
            // While no prize has been supplied, the face keeps the null material and the index
            // stays at −1.
            if (this.newPrize != -1)
            {
                this.currentPrize = this.newPrize;
                this.currentPrize0 = this.newPrize;
                this.myMaterials[1] = this.prizesControl.prizeCubes[this.currentPrize].PrizeMaterial();
                base.renderer.sharedMaterials = this.myMaterials;
            }
        }
    }

    private void SpinBackNewPrize()
    {
        this.spinTimer = Mathf.Clamp(this.spinTimer + Time.deltaTime * this.spinSpeed, 0f, 1f);
               Vector3 euler = Vector3.Lerp(this.spinBackStart, this.spinBackEnd, this.spinTimer);
        base.transform.rotation = Quaternion.Euler(euler);
        if (this.spinTimer == 1f)
        {
            this.spinTimer = 0f;
            // Still −1 means SetNewPrize has not been called yet, so another half-turn starts.
            // Otherwise the looping sound stops, the reveal sound plays, and the cube goes idle
            // with both indices equal, so Update does not start a normal turn.
            if (this.currentPrize == -1)
            {
                this.currentAction = PrizeCubeMain.CurrentAction.SpinAwayNewPrize;
            }
            else
            {
                base.audio.Stop();
                this.prizesControl.audioControl.PlaySound(AudioAsset.prizeReveal);
                this.currentAction = PrizeCubeMain.CurrentAction.Nothing;
            }
        }
    }

    /// <summary>
    /// Only records the target; Update starts the turn.
    /// </summary>
    internal void ChangeSelectedPrize(int whichPrize)
    {
        this.currentPrize0 = whichPrize;
    }

    /// <summary>
    /// Call this after SetupNewPrizeSpin, because that method resets newPrize to −1.
    /// </summary>
    internal void SetNewPrize(int whichPrize)
    {
        this.newPrize = whichPrize;
    }

    internal void SetupNewPrizeSpin()
    {
        this.newPrize=-1;
        this.currentPrize = -1;
        this.currentPrize0 = -1;
               this.myMaterials[1] = this.nullMaterial;
        base.renderer.sharedMaterials = this.myMaterials;
        this.spinTimer = 0f;
        this.currentAction = PrizeCubeMain.CurrentAction.SpinAwayNewPrize;
        base.audio.Play();
    }

    private enum CurrentAction
    {
        SpinAway,
        SpinBack,
        Nothing,
        SpinAwayNewPrize,
        SpinBackNewPrize
    }
}
