/*
 * Shows a fixed speech bubble by playing named on and off animation clips, and can hide it again
 * after a countdown while the character talks. Init must run first: it picks the iPhone clip names
 * on a non-editor iPhone and finds the child TextMesh. isOn tracks visibility. TurnOn and TurnOff
 * go through the animations, while SetStateOn and SetStateOff switch renderers directly.
 */
using UnityEngine;

public class SpeechBubbleStatic : ObjectBase
{
    TextMesh textMesh;
    
    bool isOn;
    
    public bool isTimed;
    float timer;
    
    float timeOn;


    internal PlayerFaceControl myFaceControl;
    internal Animation myAnimationNode;
    internal string talkAnimation;
    internal string stopTalkAnimation;
    
    string speechOnAnim;
    string speechOffAnim;
    
	public Character whichCharacter;
	
   
    /// <summary>
    /// Counts down only while timed and on. At zero it clears isTimed, plays the off clip and stops
    /// the talking; myFaceControl and myAnimationNode must be assigned by then.
    /// </summary>
    void Update()
    {
        if(!isTimed)
        {
            return;
        }
        
        if(isOn)
        {
            timer -= Time.deltaTime;
            
            if(timer <= 0)
            {
                isTimed = false;
                TurnOff();
                
                myFaceControl.StopTalking();
                
                myAnimationNode.CrossFade(stopTalkAnimation, 0.5f);
            }
        }
    }
    
    internal void Init()
    {
       speechOnAnim = "StaticSpeechOn";
       speechOffAnim = "StaticSpeechOff";
        if(!IsEditor() && IsIphone())
        {
            speechOnAnim = "StaticSpeechOnIphone";
            speechOffAnim = "StaticSpeechOffIphone";
        }
       
        textMesh = GetComponentInChildren<TextMesh>();
    }
    
    internal void SetStateOn()
    {
        textMesh.renderer.enabled = true;
        renderer.enabled = true;
        
        isOn = true;
    }
    
    internal void SetStateOff()
    {
        textMesh.renderer.enabled = false;
        renderer.enabled = false;
        
        isOn = false;
    }
    
    internal void SetText(string whatText)
    {
        textMesh.text = whatText;
    }
    
    internal void TurnOn()
    {
        if(isOn)
        {
            return;
        }
        
        animation.Play(speechOnAnim);
        
        isOn = true;
    }
    
    internal void TurnOff()
    {
        if(!isOn)
        {
            return;
        }
        
        animation.Play(speechOffAnim);
        
        isOn = false;
    }
    
    /// <summary>
    /// Ignored while already on, so neither the text nor the timer is replaced; both the face
    /// control and the animation node must be set.
    /// </summary>
    internal void TurnOnTimedSpeech(float timeOn, string whatSpeech)
    {
        if(isOn)
        {
            return;
        }
        
        textMesh.text = whatSpeech;
        timer = timeOn;
        isTimed = true;
        
        isOn = true;
        
        animation.Play(speechOnAnim);
        
        myFaceControl.StartTalking();
        
        myAnimationNode.CrossFade(talkAnimation, 0.5f); 
    }
}
