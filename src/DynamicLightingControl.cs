/*
 * Builds a coarse 20 by 15 screen-space lighting grid once at startup and hands it to every
 * DynamicLitObject found in the scene. Awake limits the main camera to layer 10, and CreateGrid
 * reads that frame back, stores one boosted grayscale colour per cell, then restores full culling.
 * It then raycasts from the same screen points to give each cell a world position and a wall flag.
 * A smoothing pass averages cells with their non-wall neighbours before the lit objects are
 * initialised.
 */
using UnityEngine;
using System.Collections;

public class DynamicLightingControl : ObjectBase
{
    [System.NonSerialized]
    public Color[,] lightingGrid;
    [System.NonSerialized]
    public LightingNode[,] positionGrid;
    private Vector3 minValue, maxValue;
    private int gridSizeX = 20;
    private int gridSizeY = 15;

    void Awake ()
    {
        // Only layer 10 is drawn until CreateGrid restores the mask, so the captured frame
        // contains just that layer.
        Camera.main.cullingMask = (1 << 10);

        lightingGrid = new Color[gridSizeX, gridSizeY];
        StartCoroutine(CreateGrid());
	}

    IEnumerator CreateGrid()
    {
        // ReadPixels needs a finished frame, so the capture waits until the end of the frame.
        yield return new WaitForEndOfFrame();
        int screenX = Screen.width;
        int screenY = Screen.height;
        Texture2D tex = new Texture2D(screenX, screenY, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, screenX, screenY),0,0);
        tex.Apply();

        // Screen pixels per cell: at 1280 wide this is 64, so columns are sampled at x = 0, 64,
        // ..., 1216.
        float pixelIncrementX = (float)screenX / (float)gridSizeX;
        float pixelIncrementY = (float)screenY / (float)gridSizeY;
        float pixelPositionX = 0f;
        float pixelPositionY = 0f;

        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                lightingGrid[x, y] = tex.GetPixel(Mathf.RoundToInt(pixelPositionX), Mathf.RoundToInt(pixelPositionY));
                // Boosts brightness by 20% and caps it, so grayscale 0.5 becomes 0.6 and 0.9
                // becomes 1.08, clamped to 1.
                float bw = Mathf.Clamp(lightingGrid[x, y].grayscale * 1.2f, 0f, 1f);
                lightingGrid[x, y].r = bw;
                lightingGrid[x, y].g = bw;
                lightingGrid[x, y].b = bw;
                pixelPositionY += pixelIncrementY;
            }
            pixelPositionY = 0f;
            pixelPositionX += pixelIncrementX;
        }

        Camera.main.cullingMask = -1;

        positionGrid = new LightingNode[gridSizeX, gridSizeY];
        pixelPositionX = 0f;
        pixelPositionY = 0f;

        int layerMask = (1 << 8) | (1 << 9);
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                bool hitWall = false;
                Ray testRay = Camera.main.ScreenPointToRay(new Vector2(pixelPositionX, pixelPositionY));

                RaycastHit[] hits = Physics.RaycastAll(testRay, 20f, layerMask);
                foreach (RaycastHit hit in hits)
                {
                    if (hit.collider.gameObject.layer == 9)
                        hitWall = true;

                    // A new node is made for each hit, so the cell keeps whichever hit comes last
                    // in the array, while hitWall records whether any hit was on layer 9.
                    positionGrid[x, y] = new LightingNode(hit.point, false, new Int2(x, y));
                }

                if (hitWall)
                    positionGrid[x, y].isWall = true;

                pixelPositionY += pixelIncrementY;
            }
            pixelPositionY = 0f;
            pixelPositionX += pixelIncrementX;
        }

        minValue = positionGrid[0, 0].position;
        maxValue = positionGrid[gridSizeX - 1, gridSizeY - 1].position;

        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                int numberOfNodes = 0;
                float finalColorValue = 0f;
                // Size 1 gives the eight surrounding cells; cells outside the grid and cells with
                // no hit come back null and are skipped, along with walls.
                LightingNode[] nodes = CreateSuperNodeList(x, y, 1);
                foreach (LightingNode nodeAroundMe in nodes)
                {
                    if (nodeAroundMe != null && !nodeAroundMe.isWall)
                    {
                        finalColorValue += lightingGrid[nodeAroundMe.myGridPos.x, nodeAroundMe.myGridPos.y].grayscale;
                        numberOfNodes++;
                    }
                }
                // The cell's own value is left out, and it is replaced only when at least two
                // usable neighbours exist; results are written back in place, so cells visited
                // later average already smoothed neighbours.
                if (numberOfNodes > 1)
                {
                    finalColorValue /= (float)numberOfNodes;
                    lightingGrid[x, y] = new Color(finalColorValue, finalColorValue, finalColorValue);
                }
            }
        }

        // init all of the DynamicLitObjects
        DynamicLitObject[] litObjects = FindObjectsOfType(typeof(DynamicLitObject)) as DynamicLitObject[];
        foreach (DynamicLitObject theLitObject in litObjects)
        {
            theLitObject.Init(gridSizeX, gridSizeY, minValue, maxValue);
        }
    }

    /// <summary>
    /// Returns null when the offset cell falls outside the grid, and otherwise the stored node,
    /// which may itself be null.
    /// </summary>
    LightingNode FindNodeAtOffset(int xStart, int yStart, int xOffset, int yOffset)
    {
        if (xStart + xOffset < 0)
        {
            return null;
        }
        if (xStart + xOffset >= gridSizeX)
        {
            return null;
        }
        if (yStart + yOffset < 0)
        {
            return null;
        }
        if (yStart + yOffset >= gridSizeY)
        {
            return null;
        }

        LightingNode tempNode = positionGrid[xStart + xOffset, yStart + yOffset];
        if (tempNode != null)
        {
            return tempNode;
        }
        return null;
    }

    public LightingNode[] CreateSuperNodeList(int xStart, int yStart, int sizeOfList)
    {
        Int2[] offsetList = CreateOffsetPattern(sizeOfList);
        LightingNode[] returnList = new LightingNode[offsetList.Length];

        for (int i = 0; i < offsetList.Length; i++)
        {
            returnList[i] = FindNodeAtOffset(xStart, yStart, offsetList[i].x, offsetList[i].y);
        }

        return returnList;
    }

    /// <summary>
    /// Returns every offset in the square of radius offsetSize except (0,0), row by row from the
    /// bottom-left. The size sums 8i for i = 1..n, which equals (2n+1)^2 - 1, giving 8 for 1 and 24
    /// for 2.
    /// </summary>
    public Int2[] CreateOffsetPattern(int offsetSize)
    {
        int xOffset = offsetSize;
        int yOffset = offsetSize;
        int listSize = 0;

        for (int i = 1; i < offsetSize + 1; i++)
        {
            listSize += (i * 4 + i * 4);
        }

        Int2[] returnList = new Int2[listSize];
        int counter = 0;

        for (int y = -yOffset; y < yOffset + 1; y++)
        {
            for (int x = -xOffset; x < xOffset + 1; x++)
            {
                if (x != 0 || y != 0)
                {
                    returnList[counter] = new Int2(x, y);
                    counter++;
                }
            }
        }
        return returnList;
    }
}

public class LightingNode
{
    public Vector3 position;
    public bool isWall;
    public Int2 myGridPos;

    public LightingNode(Vector3 position, bool isWall, Int2 myGridPos)
    {
        this.position = position;
        this.isWall = isWall;
        this.myGridPos = myGridPos;
    }
}
