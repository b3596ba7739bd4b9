/*
 * Steps a TextMesh through the Text array, showing the next string every sequenceTime seconds and
 * wrapping back to index 0 after the last one. Start does not set the text, so the first string to
 * appear is at index 1, unless the array has only one entry.
 */
using UnityEngine;

public class TextSequence : MonoBehaviour {

    public string[] Text;
    public float sequenceTime;

    float sequenceTimer;
    int sequencePosition;

    TextMesh textMesh;


	// Use this for initialization
	void Start () {
        sequenceTimer = sequenceTime;
        textMesh = GetComponent<TextMesh>();


        
	}
	
	// Update is called once per frame
	void Update () {
	    
        sequenceTimer -= Time.deltaTime;

        if (sequenceTimer <= 0)
        {
            sequenceTimer = sequenceTime;

            sequencePosition++;
            if (sequencePosition == Text.Length)
            {
                sequencePosition = 0;
            }

            textMesh.text = Text[sequencePosition];
        }
	}
}
