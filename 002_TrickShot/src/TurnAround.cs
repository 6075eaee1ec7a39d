using UnityEngine;
using TORDATRA.BrariDex;
using System.ComponentModel;

[ExecuteInEditMode]
public class TurnAround : MonoBehaviour
{
    [Tooltip("Axis of the rotation, better if normalized")] [SerializeField] private Vector3 rotationAxis = default;
    [Header("Parameters")]
    [Tooltip("Speed of the rotation")] [SerializeField] private float speedRotation = 1f;

    [Header("Editor")]
    [Tooltip("True to test in editor, false to stop test")] [SerializeField] private bool testInEditor = default;


    /// <summary>
    /// Also runs in edit mode, where the object spins in the editor scene only while testInEditor is
    /// on.
    /// </summary>
    private void Update()
    {
        if (!Application.isPlaying && !testInEditor) return;
        // Degrees per second equal the axis times the speed. Axis (0,90,0) at speed 1 turns 90° a
        // second around Y.
        gameObject.transform.localEulerAngles += rotationAxis * Time.deltaTime * speedRotation;
    }
}
