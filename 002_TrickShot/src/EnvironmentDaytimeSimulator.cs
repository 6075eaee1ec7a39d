/*
 * An empty component, marked to run in edit mode, with no behavior.
 */
using UnityEngine;
using UnityEngine.U2D;


[ExecuteInEditMode]
public class EnvironmentDaytimeSimulator : MonoBehaviour
{
}
