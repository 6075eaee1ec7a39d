/*
 * Makes a SpriteShape spline follow this object's SpriteShapeNode descendants, one point per node
 * in hierarchy order. Point counts are matched to node counts in Start and, in edit mode, on every
 * Update. Every Update rewrites positions, heights and tangents. Start also sets the last point's
 * tangents, which later updates leave alone.
 */
using UnityEngine;
using UnityEngine.U2D;
using System;
using System.Linq;

[ExecuteInEditMode]
public class SpriteShapeNodesFitter : MonoBehaviour
{
    public float height = 0.1f;
    public SpriteShapeController spriteShapeController;
    public ShapeTangentMode tangentMode;

    /// <summary>
    /// Queried again on each access, so the loops below search the hierarchy each time they read
    /// it.
    /// </summary>
    SpriteShapeNode[] nodes => GetComponentsInChildren<SpriteShapeNode>();
    Spline spline => spriteShapeController.spline;

    void Start()
    {
        AdjustPointCount();
        InitSpriteShape();
    }

    void Update()
    {
        if (!Application.isPlaying) {
            AdjustPointCount();
        }
        UpdateSpriteShape();
    }

    void ResetNodesPositions()
    {
        for (int i = 0; i < spline.GetPointCount(); i++) {
            // Spreads the points along the diagonal before the real positions are written, keeping
            // neighbours apart. Example: point 2 goes to about (120, 120, 120) plus 0 to 4 on
            // every axis. A failure is logged along with all current positions, not thrown.
            var pos = Vector3.one * (100 + i * 10 + UnityEngine.Random.Range(0, 5));
            try {
                spline.SetPosition(i, pos);
            } catch (Exception e) {
                Debug.LogError(e.Message);
                Debug.LogErrorFormat("Failed to place position {0} at {1}", i, pos);
                Debug.LogError(string.Join(" ; ", Enumerable.Range(0, spline.GetPointCount()).Select(ind => spline.GetPosition(ind).ToString())));
            }
        }
    }

    void AdjustPointCount()
    {
        int nbNodes = nodes.Length;
        int nbPoints = spline.GetPointCount();

        // Example: 7 nodes and 5 points inserts 2 points at the front, near 200 and 210 so they
        // clear the scattered ones; extra points are removed from the front.
        if (nbPoints < nbNodes) {
            ResetNodesPositions();
            for (int i = 0; i < nbNodes - nbPoints; i++) {
                spline.InsertPointAt(0, Vector3.one * (200 + i * 10 + UnityEngine.Random.Range(0, 5)));
            }
        } else if (nbPoints > nbNodes) {
            for (int i = 0; i < nbPoints - nbNodes; i++) {
                spline.RemovePointAt(0);
            }
        }
    }

    [ContextMenu("InitSpriteShape")]
    void InitSpriteShape()
    {
        UpdateSpriteShape();
        // Continuous mode: the last point's tangent is 0.75 of the vector to the point before it.
        // Example: last (4,0), previous (3,0) gives a left tangent of (-0.75,0) and a right
        // tangent of (0.75,0).
        if (tangentMode == ShapeTangentMode.Continuous) {
            int lastIndex = spline.GetPointCount() - 1;

            spline.SetTangentMode(lastIndex, tangentMode);
            Vector2 leftTangent = 0.75f * (spline.GetPosition(lastIndex - 1) - spline.GetPosition(lastIndex));
            spline.SetLeftTangent(lastIndex, leftTangent);
            spline.SetRightTangent(lastIndex, -leftTangent);
        }
    }

    void UpdateSpriteShape()
    {
        // Nodes move each frame, so the points are scattered again before being rewritten.
        ResetNodesPositions();
        for (int i = 0; i < nodes.Length; i++) {
            spline.SetPosition(i, nodes[i].transform.localPosition);
            spline.SetHeight(i, height);
        }
        // The first point is linear. An inner continuous point gets half the gap between its two
        // neighbour midpoints, which is (p[i-1] - p[i+1]) / 4. Example: (0,0), (1,1), (2,0) gives
        // a tangent of (-0.5,0).
        for (int i = 0; i < nodes.Length; i++) {
            if (i == 0) {
                spline.SetTangentMode(i, ShapeTangentMode.Linear);
            } else {
                spline.SetTangentMode(i, tangentMode);
                if (tangentMode == ShapeTangentMode.Continuous && i != spline.GetPointCount() - 1) {
                    Vector2 leftMidpoint = 0.5f * ((spline.GetPosition(i - 1) + spline.GetPosition(i)));
                    Vector2 rightMidpoint = 0.5f * ((spline.GetPosition(i + 1) + spline.GetPosition(i)));
                    Vector2 tangent = 0.5f * (leftMidpoint - rightMidpoint);
                    spline.SetLeftTangent(i, tangent);
                    spline.SetRightTangent(i, -tangent);
                }
            }
        }
    }

}
