/*
 * Runs an on-screen thumbstick made of a base sprite and a child stick sprite. Init caches the
 * camera and renderers, hides both sprites, works out how far the stick may travel and where the
 * fixed base sits, and reads a preference that can turn the zone off. On each call, UpdateMe turns
 * the zone on and places the base either at a given position or at fixedPosition in fixedMode. It
 * then moves the stick toward the touch, keeping it within zoneSize. While isDisabled is set,
 * SetState and UpdateMe do nothing.
 */
using UnityEngine;

public class TouchZone : ObjectBase {

    Renderer baseRender;
    Renderer stickRender;
    
    bool isActive;
    
    Vector3 adjustedPosition;
    Camera theCamera;

    Transform touchZoneStick;
    float zoneSize;

    internal bool isDisabled;
    internal bool fixedMode;
    internal Vector3 fixedPosition;

    internal void Init()
    {
        theCamera = Camera.main;
        
        adjustedPosition = transform.position;
        // adjustedPosition.z is the camera's y minus the zone's y. Every ScreenToWorldPoint call
        // below uses it as the depth, so converted points come back at the zone's distance from
        // the camera.
        adjustedPosition.z = theCamera.transform.position.y - adjustedPosition.y;

        // shrink the sprites for the touch zone
        if (!(IsEditor() || IsIphone()))
        {
            transform.localScale *= 0.5f;
        }


        touchZoneStick = transform.FindChild("TouchZoneStick");
        
        stickRender = touchZoneStick.renderer;
        baseRender = renderer;

        // This hide happens before isDisabled is read from PlayerPrefs at the end of Init, so that
        // preference does not stop it.
        SetState(false);

        zoneSize = renderer.bounds.extents.x;

        // The stick's reach is the base's half-width minus the stick's half-width, less a further
        // 5% of the stick's half-width. For example, a base extent of 1.0 and a stick extent of
        // 0.2 give 1.0 - (0.2 + 0.01) = 0.79.
        zoneSize -= touchZoneStick.renderer.bounds.extents.x + touchZoneStick.renderer.bounds.extents.x * 0.05f;



        // Screen point (0,0) is the bottom-left corner. It is converted at the zone's depth and
        // then moved in by one stick width on both x and z.
        fixedPosition = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, adjustedPosition.z));
        fixedPosition.x += touchZoneStick.renderer.bounds.extents.x * 2;
        fixedPosition.z += touchZoneStick.renderer.bounds.extents.x * 2;


        if (PlayerPrefs.GetInt("IOStouchPadOn") == 1)
        {
            isDisabled = true;
        }
        

    }

    void Update()
    {

        DrawCross(fixedPosition, Color.black);

        DrawCross(Vector3.zero, Color.yellow);

        

    }

    internal void SetState(bool on)
    {
        if (isDisabled)
        {
            return;
        }

        isActive = on;

        baseRender.enabled = on;
        stickRender.enabled = on;
    }

    internal void HudOn()
    {
 
        // Only fixed mode re-enables the sprites here. isActive and isDisabled are left as they
        // are.
        if (fixedMode)
        {
            baseRender.enabled = true;
            stickRender.enabled = true;
        }
    }

    void Activate()
    {
        SetState(true);
    }

    internal void Deactivate()
    {
        // A zone that was never activated has nothing to hide or recentre.
        if (!isActive)
        {
            return;
        }

        if (!fixedMode)
        {
            SetState(false);
        }
        else
        {
            //reset he sprite back to the center at 0 local (relative) position
           stickRender.transform.localPosition = Vector3.zero;
        }
        
    }


    void SetPosition(Vector3 basePosition, Vector3 touchPosition)
    {

        // In fixed mode the base stays at fixedPosition. Otherwise basePosition is projected to
        // the screen and back at the zone's depth, so the base sits under that point.
        Vector3 worldBasePosition = fixedPosition;

        if (!fixedMode)
        {
            Vector3 basePositionScreen = theCamera.WorldToScreenPoint(basePosition);
            
            adjustedPosition.x = basePositionScreen.x;
            adjustedPosition.y = basePositionScreen.y;

            worldBasePosition = theCamera.ScreenToWorldPoint(adjustedPosition);
        }

        transform.position = worldBasePosition;
        
        
        Vector3 touchPositionScreen = theCamera.WorldToScreenPoint(touchPosition);
        
        adjustedPosition.x = touchPositionScreen.x;
        adjustedPosition.y = touchPositionScreen.y;
        
        Vector3 worldTouchPosition = theCamera.ScreenToWorldPoint(adjustedPosition);
        
        float diff = (worldBasePosition - worldTouchPosition).magnitude;
        
        // if its outside of the circle then push back on it 
        
        if (diff > zoneSize)
        {
            Vector3 direction = (worldTouchPosition - worldBasePosition).normalized;
            
            direction *= zoneSize;
            
            touchZoneStick.position = worldBasePosition + direction;
        }
        else
        {
            touchZoneStick.position = worldTouchPosition;
        }
    }
    
    internal void UpdateMe(Vector3 basePosition, Vector3 mousePosition)
    {
        
        if (isDisabled)
        {
            return;
        }

        if (!isActive)
        {
            // Activating here shows the sprites on the first call after a Deactivate or after
            // Init.
            Activate();
        }
        
        SetPosition(basePosition, mousePosition);
        
    }

}
