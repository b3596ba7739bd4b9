/*
 * Each frame, eases an object's material colour toward the lighting grid colour under its
 * position, once DynamicLightingControl has called Init with the grid size and world extent.
 */
using UnityEngine;

public class DynamicLitObject : ObjectBase
{
    private int gridSizeX, gridSizeY;
    private Vector3 minPosition, maxPosition;
    private float xDistance, yDistance;
    private Color myColor;
    private DynamicLightingControl dynamicLightingControl;
    private bool isActive;

    public void Init(int gridSizeX, int gridSizeY, Vector3 theMinPosition, Vector3 theMaxPosition)
    {
        this.gridSizeX = gridSizeX;
        this.gridSizeY = gridSizeY;
        minPosition = theMinPosition;
        maxPosition = theMaxPosition;
        // Both are min minus max, matching the numerators in Update, so the ratio is 0 at the min
        // corner and 1 at the max corner; grid y follows world z.
        xDistance = minPosition.x - maxPosition.x;
        yDistance = minPosition.z - maxPosition.z;

        dynamicLightingControl = Camera.main.GetComponent<DynamicLightingControl>();
        myColor = renderer.material.GetColor("_Color");
        isActive = true;
    }

    public void Update()
    {
        if (!isActive)
            return;

        float midX = (minPosition.x - transform.position.x) / xDistance;
        float midY = (minPosition.z - transform.position.z) / yDistance;

        // Example: with min.x -10 and max.x 10, xDistance is -20, so at x 0 midX is 0.5 and the
        // column is 10 of 20; results are clamped into the grid.
        int finalMidX = Mathf.RoundToInt(midX * gridSizeX);
        int finalMidY = Mathf.RoundToInt(midY * gridSizeY);
        if (finalMidX < 0)
            finalMidX = 0;
        if (finalMidX >= gridSizeX)
            finalMidX = gridSizeX - 1;
        if (finalMidY < 0)
            finalMidY = 0;
        if (finalMidY >= gridSizeY)
            finalMidY = gridSizeY - 1;

        if (dynamicLightingControl.positionGrid[finalMidX, finalMidY] != null)
            DrawCross(dynamicLightingControl.positionGrid[finalMidX, finalMidY].position, Color.red);
        Color theColor = dynamicLightingControl.lightingGrid[finalMidX, finalMidY];
        // Moves only part of the way each frame, so lighting changes fade in instead of jumping.
        myColor = Color.Lerp(myColor, theColor, Time.deltaTime * 2f);
        renderer.material.SetColor("_Color", myColor);
    }
}
