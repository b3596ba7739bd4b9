/*
 * Rewards returning players for local notifications. At start and whenever the app resumes, each
 * delivered notification is matched by its text to a note number. Its coin bonus is added to the
 * saved NumCoins, notes 1 and 2 are recorded in PlayerPrefs as shown, and all notifications are
 * cleared. When the app pauses, the next note is scheduled one day ahead. ActivateMe parks the
 * object in front of the main camera, and Update then shows it, slides it up and hides it again;
 * each of these steps returns early in the editor.
 */
using UnityEngine;

public class NotificationControl : ObjectBase {
	
	private bool displayedNote1;
	private bool displayedNote2;
	private Renderer[] renders;
	
	private bool isOn;
	private Vector3 startPosition; 
	private Vector3 endPosition; 
	private float lerp;
	private float speed;
	
	private TextMesh coinAmount;
	
	private float delayTime;
	
	private bool isEditor;
	
    void Start () {
		print ("Created Notification Control");
		isEditor = IsEditor();
		DontDestroyOnLoad(gameObject);
        
		if (PlayerPrefs.GetInt("DisplayedNote1")==1) {
			displayedNote1 = true;
			print ("PREF: has displayed NOTE 1");
		}
		
		if (PlayerPrefs.GetInt("DisplayedNote2")==1) {
			displayedNote2 = true;
			print ("PREF: has displayed NOTE 2");
		}
		
		renders = GetComponentsInChildren<Renderer>();
		
		startPosition = new Vector3(0.0018f,-0.0452f,0.307f);
		endPosition = startPosition + new Vector3(0f,1f,0);
		lerp = 0;
		// At 0.125 per second, the slide from startPosition to endPosition takes 8 seconds.
		speed = 0.125f;
		// All child renderers stay hidden until a note is paid out.
		SetState(false);
		coinAmount = transform.FindChild("TextCoinAmount").GetComponent<TextMesh>();
		
		SetUpNotes(true);
		
    }
	
	void Update () {
		if (isEditor) return;
		if (!isOn) return;
		
		// ActivateMe sets delayTime to 1, so the notice stays hidden for one second before it
		// appears with its animation and sound.
		if (delayTime>0){
			delayTime -= Time.deltaTime;
			if (delayTime <= 0){
				SetState(true);
				animation.Play();
				audio.Play();
			}
			return;
		}
		
        lerp = Mathf.Clamp(lerp + Time.deltaTime*speed, 0, 1);	
		transform.localPosition = Vector3.Lerp(startPosition,endPosition,lerp);
		
		if (lerp>=1) {
			// This hides the notice and clears isOn, which stops Update until the next ActivateMe.
			SetState(false);
		}
	}
	
	void OnApplicationPause(bool pause) {
		if (isEditor) return;
		// Resuming (pause false) pays out delivered notes; pausing schedules the next one.
		SetUpNotes(!pause);
	}
	
	void OnDisable () {
		if (isEditor) return;
		// This detaches the object from the main camera that ActivateMe attached it to.
		transform.parent = null;
	}
	
	private void ActivateMe(int whichLevel){
		if (isEditor) return;
		
		isOn = true;
		transform.parent = Camera.main.transform;
		transform.localPosition = startPosition;
		transform.localScale = Vector3.zero;
		transform.localRotation = Quaternion.Euler(0,180,0);
		
		lerp = 0;
		delayTime = 1;
		int coins = 30;
		// Note 3 pays 60 coins; notes 1 and 2 pay 30.
		if (whichLevel==3){
			 coins = 60;
		}
		
		coinAmount.text = "+" + coins;
		
		// Each call adds to the saved total, so if notes 1 and 3 are delivered together, 90 coins
		// are added while the text ends up showing +60.
		int numCoins = PlayerPrefs.GetInt("NumCoins");
		numCoins += coins;
		PlayerPrefs.SetInt ("NumCoins",numCoins);
	}
	
	// Coming back pays any note that came due; leaving schedules the next note not yet shown.
	private void SetUpNotes(bool focus){
		
		if (isEditor) return;
		
		if (focus){
			foreach (LocalNotification note in NotificationServices.localNotifications){
				int whichNote = GetWhichNote(note.alertBody);
				ActivateMe(whichNote);
				SetNotePlayerPrefs(whichNote);
			}
			NotificationServices.ClearLocalNotifications();
			NotificationServices.CancelAllLocalNotifications();
			return;
		}
		
		// A day after leaving; once notes 1 and 2 are shown, note 3 is sent every time.
		int nextNote = 3;
		if (!displayedNote2) nextNote = 2;
		if (!displayedNote1) nextNote = 1;
		SetNotifications(nextNote, 24*60*60);
	}
	
	// time is in seconds from now.
	internal void SetNotifications(int whichNote, float time){
	
	if (isEditor) return;
	
	LocalNotification note = new LocalNotification();
	note.fireDate = System.DateTime.Now.AddSeconds(time);
	note.alertBody = GetNoteText(whichNote);
	NotificationServices.ScheduleLocalNotification(note);
	}
	
	private string GetNoteText(int whichNote){
		if (whichNote == 1) return "Play Man in a Maze and get 30 bonus coins!";
		if (whichNote == 2) return "There are still prizes in the Maze! Play today for 30 bonus coins!";
		return "Get 60 coins if you play Man in a Maze today!";
	}
	
	private int GetWhichNote(string noteString){
		// Any text other than notes 1 and 2 counts as note 3.
		if (noteString == GetNoteText(1)) return 1;
		if (noteString == GetNoteText(2)) return 2;
		return 3;
	}
	
	private void SetNotePlayerPrefs(int whichNote){
		print ("SET PLAYER FREFS FOR NOTIFICATION CONTROL: " + whichNote);
		// Only notes 1 and 2 are recorded, so note 3 can repeat.
		if (whichNote==1) {
			PlayerPrefs.SetInt("DisplayedNote1",1);
			displayedNote1 = true;
		}
		if (whichNote==2) {
			PlayerPrefs.SetInt("DisplayedNote2",1);
			displayedNote2 = true;
		}
	}
	
    private void SetState(bool on){
		// Turning on is refused in the editor, but turning off always applies.
		if (on){
			if (isEditor) return;
		} 
		
		isOn = on;
		foreach (Renderer c in renders){
			c.enabled = on;
		}
	}
	

}
