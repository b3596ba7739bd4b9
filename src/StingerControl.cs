/*
 * Shows a splash screen for half a second and then starts loading the "Start" scene in the
 * background. Before that, it makes sure the PricesControl, Achievements and AudioControl objects
 * exist, creating any that are missing from Resources. Update counts the delay down and requests
 * the load once. OnGUI redraws the splash each frame, scaled from a 1600 by 900 layout to fit the
 * current screen.
 */
using UnityEngine;

public class StingerControl : MonoBehaviour
{
    
    bool startedLoad;
    public Texture2D splashScreen;
    public Texture2D splashBack;
    
    /// <summary>
    /// Seconds left before the load is requested. It only ever counts down, so the load fires on
    /// the first frame where it reaches zero or below.
    /// </summary>
    float delayBeforeSync = 0.5f;

    // Use this for initialization
    void Start()
    {
        // find objects

        GameObject pricesControl = GameObject.Find("PricesControl");
        if (!pricesControl)
        {
            pricesControl = Instantiate(Resources.Load("PricesControl")) as GameObject;
            // Instantiate names the copy with a "(Clone)" suffix, so renaming it lets later
            // GameObject.Find calls by this name find it instead of creating another.
            pricesControl.name = "PricesControl";
        }

        GameObject achievements = GameObject.Find("Achievements");
        if (!achievements)
        {
            achievements = Instantiate(Resources.Load("Achievements")) as GameObject;
            achievements.name = "Achievements";
            
            print("Created Achievement Object");
        }
        
        
        GameObject audioObject = GameObject.Find("AudioControl");
        if (!audioObject)
        {
            audioObject = Instantiate(Resources.Load("AudioControl")) as GameObject;
            audioObject.name = "AudioControl";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!startedLoad)
        {
            if (delayBeforeSync > 0)
            {
                delayBeforeSync -= Time.deltaTime;
                if (delayBeforeSync <= 0)
                {
                    Application.LoadLevelAsync("Start");
                    // The flag stops Update from doing anything more once the load has been
                    // requested.
                    startedLoad = true;

                }
            }
        }
    }




    void OnGUI()
    {
        // resize

        float wantAspect = (float) 1600 / (float) 900;
        float currentAspect = (float) Screen.width / (float) Screen.height;
        // Design aspect divided by screen aspect: 1 on a 16:9 screen, below 1 on wider screens,
        // above 1 on narrower ones.
        float scaleFactor = wantAspect / currentAspect;

        // resize_end
        // X and Y are size in pixels.
        float X = 1400;
        float Y = 700;


        // Example: on a 2000 by 900 screen scaleFactor is 0.8, so diffX is 1600 - 2000 = -400,
        // halved to -200, which makes the GUI origin x equal to 200.
        float diffX = Screen.width * scaleFactor - Screen.width;

        if (diffX != 0)
        {
            diffX /= 2;
        }

        Vector3 position = new Vector3(0 - diffX, 0, 0);
        Quaternion angle = Quaternion.Euler(0, 0, 0);
        Vector3 scale = new Vector3((Screen.width / X) * scaleFactor, (Screen.width / X) * scaleFactor, 1);
        Matrix4x4 mtx = Matrix4x4.TRS(position, angle, scale);
        GUI.matrix = mtx;

        GUI.DrawTexture(new Rect(0, 0, 1600, 900), splashBack);

        // The splash is centred on the point (X/2, Y/2), which is (700, 350) in layout units,
        // whatever the texture's size.
        GUI.DrawTexture(new Rect(X / 2 - splashScreen.width/2, Y / 2 - splashScreen.height/2, splashScreen.width, splashScreen.height), splashScreen);
    }
}
