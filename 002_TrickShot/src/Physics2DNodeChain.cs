/*
 * Builds a physics chain between the start and end transforms. Setup, run from the context menu,
 * deletes earlier intermediate nodes, spaces new Rigidbody2D nodes evenly on the straight line
 * between them, and links each node to the one before it with a HingeJoint2D, optionally with
 * angle limits and a HingeSpring. It records the nodes and their starting positions, which Reset
 * and ResetHingeSpringActivation later walk. The new nodes carry SpriteShapeNode, which
 * SpriteShapeNodesFitter traces.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class Physics2DNodeChain : MonoBehaviour
{
    public bool autoNbSections = true;
    public float maxSectionLength = 1f;
    public int nbSections = 2;
    public float nodeMass = 1f;

    public Transform start;
    public Transform end;
    public bool hasSpring;
    public float springForce;
    public float springAngle;
    public float springDamper;
    public float springActivatingAngle = 20f;
    public bool useLimits = true;
    public float limit = 2f;

    List<Transform> nodes;

    List<Vector3> nodesInitPos;

    [ContextMenu("Setup")]
    public void Setup()
    {
        // Removes intermediate nodes left by an earlier Setup, so running it again rebuilds the
        // chain instead of adding to it; start and end are kept.
        foreach (SpriteShapeNode child in GetComponentsInChildren<SpriteShapeNode>()) {
            if (child.transform != start && child.transform != end) {
                DestroyImmediate(child.gameObject);
            }
        }

        Vector2 dif = end.position - start.position;
        float distance = dif.magnitude;
        // This local count shadows the field. Example: 5.5 units with maxSectionLength 1 gives
        // ceil(5.5) = 6 sections, so 7 nodes: start, 5 new ones, end. A zero distance gives 0
        // sections, and only start is added.
        int nbSections = autoNbSections ? Mathf.CeilToInt(distance / maxSectionLength) : this.nbSections;

        nodes = new List<Transform>();
        nodesInitPos = new List<Vector3>();

        for (int i = 0; i <= nbSections; i++) {
            Transform nodeTr;
            GameObject nodeGo;

            if (i == 0) {
                nodeTr = start;
            } else if (i == nbSections) {
                nodeTr = end;

            } else {
                nodeGo = TransformUtils.CreateChildGameObject(transform, string.Format("Node {0}", i));
                nodeTr = nodeGo.transform;
                var rd = nodeGo.AddComponent<Rigidbody2D>();
                rd.mass = nodeMass;
                nodeGo.AddComponent<SpriteShapeNode>();

                // Linear spacing: with 6 sections, node 2 sits a third of the way from start. The
                // Vector2 arithmetic drops z, so new nodes get z = 0.
                nodeTr.position = (Vector2)start.position + (float)i / nbSections * dif;
            }

            if (i > 0) {
                GameObject go = nodeTr.gameObject;
                var joint = TransformUtils.GetOrAddComponent<HingeJoint2D>(go);
                // Each node except start is jointed to the previous one. If the previous node has
                // no Rigidbody2D, connectedBody is null, and Unity anchors the joint to the world.
                joint.connectedBody = nodes.Last().GetComponent<Rigidbody2D>();
                joint.useLimits = useLimits;
                if (useLimits) {
                    // JointAngleLimits2D is a struct, so it is copied, edited and assigned back;
                    // limit 2 gives -2 to 2 degrees.
                    JointAngleLimits2D limits = joint.limits;
                    limits.min = -limit;
                    limits.max = limit;
                    joint.limits = limits;
                }

                if (hasSpring) {
                    HingeSpring spring = TransformUtils.GetOrAddComponent<HingeSpring>(go);
                    spring.force = springForce;
                    spring.minAngle = springAngle;
                    spring.damper = springDamper;
                    spring.activatingAngle = springActivatingAngle;
                } else if (go.GetComponent<HingeSpring>()) {
                    DestroyImmediate(go.GetComponent<HingeSpring>());
                }
            }

            // Makes the hierarchy order match the chain order, which is the order in which
            // GetComponentsInChildren returns the nodes.
            nodeTr.SetSiblingIndex(i);

            nodes.Add(nodeTr);
            nodesInitPos.Add(nodeTr.position);
        }
    }

    void Update()
    {

    }

    public void SetDamper(float damper)
    {
        this.springDamper = damper;
        foreach (SpriteShapeNode child in GetComponentsInChildren<SpriteShapeNode>()) {
            if (child.GetComponent<HingeSpring>() != null) {
                child.GetComponent<HingeSpring>().damper = damper;
            }
        }

    }

    /// <summary>
    /// Uses the lists filled by Setup, and every node needs a Rigidbody2D; before Setup (as when the
    /// editor sends Reset to a component just added) there is nothing to put back.
    /// </summary>
    public void Reset()
    {
        if (nodes == null) {
            return;
        }
        for (int i = 0; i < nodes.Count; i++) {
            nodes[i].position = nodesInitPos[i];
            nodes[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

    }

    public void ResetHingeSpringActivation()
    {
        for (int i = 0; i < nodes.Count; i++) {
            var spring = nodes[i].GetComponent<HingeSpring>();
            if (spring != null) {
                spring.ResetActivation();
            }
        }
    }

}
