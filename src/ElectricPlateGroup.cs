/*
 * Switches a set of ElectricPlates either all at once through SetState or in a randomly ordered
 * cascade through TriggerMe. Awake prepares five shuffled orders of plate indices. TriggerMe picks
 * one of them and resets the cascade. Update then fires the next plate in that order each time the
 * timer fills, and stops after the last plate.
 */
using UnityEngine;

public class ElectricPlateGroup : MonoBehaviour
{
    public ElectricPlate[] myElectricPlates;
    public float cascadeSpeed = .01f;

    private float cascadeSpeedInternal;
    private float cascadeLerp;
    private int cascadeArrayPos;
    private int cascadeWhichRandomList;
    private int[][] myRandomPlateList;
    private bool isOn, isCascading;
    private AudioControl audioControl;

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "ElectricGroup.png");
    }

    void OnDrawGizmosSelected()
    {
        foreach (ElectricPlate plate in myElectricPlates)
        {
            Gizmos.DrawLine(transform.position, plate.transform.position);
        }
    }

    void Awake()
    {
        int count = myElectricPlates.Length;
        int[] sourceList = new int[count];
        for (int cc = 0; cc < sourceList.Length; cc++)
        {
            sourceList[cc] = cc;
        }

        // Must match the exclusive upper bound of 5 that TriggerMe uses when it picks an order.
        int queueAmount = 5;

        // creat a seperate list for each pattern
        myRandomPlateList = new int[queueAmount][];
        for (int cc = 0; cc < queueAmount; cc++)
        {
            myRandomPlateList[cc] = GenerateRandomQueue(sourceList);
        }

        // With the default 0.01 the timer gains 100 per second, so a plate fires about every 0.01
        // s, but at most one per frame because the timer resets to zero.
        cascadeSpeedInternal = 1f / cascadeSpeed;

        audioControl = Camera.main.GetComponent<GameControl>().GetAudioControl();        
    }

    void Update()
    {
        if (isCascading)
        {
            cascadeLerp += Time.deltaTime * cascadeSpeedInternal;
            if (cascadeLerp >= 1)
            {
                cascadeLerp = 0;
                int whichElectricPlate = myRandomPlateList[cascadeWhichRandomList][cascadeArrayPos];
                myElectricPlates[whichElectricPlate].TriggerMe(isOn);
                cascadeArrayPos++;
                if (cascadeArrayPos == myElectricPlates.Length)
                {
                    isCascading = false;
                }
            }
        }
    }

    // create a randomized queue from a source list
    private int[] GenerateRandomQueue(int[] sourceListMaster)
    {
        int[] returnList = new int[sourceListMaster.Length];
        // Copies first, so the shared source list stays in index order for the next call.
        sourceListMaster.CopyTo(returnList, 0);

        // Fisher–Yates shuffle: for [0,1,2], position 2 swaps with a random index from 0 to 2,
        // then position 1 with one from 0 to 1, so each order is equally likely.
        for (int t = returnList.Length - 1; t > 0; t--)
        {
            int rr = Random.Range(0, t + 1);
            int tmp = returnList[t];
            returnList[t] = returnList[rr];
            returnList[rr] = tmp;
        }

        return returnList;
    }

    internal void SetState(bool on)
    {
        foreach (ElectricPlate plate in myElectricPlates)
        {
            plate.SetState(on);
        }
        isOn = on;
    }

    internal void TriggerMe(bool on)
    {
        isOn = on;
        isCascading = true;
        if (on)
            audioControl.PlaySound(AudioAsset.electricOn);
        else
            audioControl.PlaySound(AudioAsset.electricOn);
        cascadeWhichRandomList = Random.Range(0, 5);
        cascadeArrayPos = 0;
        cascadeLerp = 0;
    }
}
