/*
 * Plays one spark along a line drawn through the object's children. Awake copies the child
 * positions into the LineRenderer once, so moving the children later does not change the line.
 * Activate restarts the effect. Update scrolls the texture offset from (1,0) to (0,0), then on to
 * (-1,0), and then switches itself off.
 */
using UnityEngine;

public class ElectricPulse : ObjectBase
{
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Joins each child to the next in the editor, in the same order used for the line
        // vertices.
        for (int cc = 0; cc < transform.childCount - 1; cc++)
        {
            Gizmos.DrawLine(transform.GetChild(cc).position, transform.GetChild(cc + 1).position);
        }
    }

    private Vector3[] positions;
    private bool isOn, sparkStart;
    private float startTimer, endTimer, speed;
    private LineRenderer lineRenderer;
    private Vector2 startOffset;
    private Vector2 endOffset;

	void Awake ()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(transform.childCount);
        positions = new Vector3[transform.childCount];
        for (int cc = 0; cc < transform.childCount; cc++)
        {
            positions[cc] = transform.GetChild(cc).position;
            lineRenderer.SetPosition(cc, positions[cc]);
        }

        // At speed 10, each half of the sweep lasts about 0.1 s.
        speed = 10f;
        startTimer = 0;
        endTimer = 0;
        sparkStart = false;
        startOffset = new Vector2(1f, 0f);
        endOffset = new Vector2(-1f, 0f);
    }

    void Update()
    {
        if (!isOn)
            return;

        if (sparkStart)
        {
            startTimer += Time.deltaTime * speed;
            if (startTimer >= 1)
            {
                startTimer = 1;
                sparkStart = false;
            }
            renderer.material.SetTextureOffset("_MainTex", Vector2.Lerp(startOffset, Vector2.zero, startTimer));
        }
        else
        {
            endTimer += Time.deltaTime * speed;
            if (endTimer >= 1)
            {
                endTimer = 1;
                isOn = false;
            }
            renderer.material.SetTextureOffset("_MainTex", Vector2.Lerp(Vector2.zero, endOffset, endTimer));
        }
    }

    internal void Activate()
    {
        startTimer = 0;
        endTimer = 0;
        isOn = true;
        sparkStart = true;
    }
}
