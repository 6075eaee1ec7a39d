// Stand-in for Cinemachine's virtual camera and its pipeline components: they keep their settings; nothing moves a camera.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;

        /// <summary>The pipeline component of that type, kept on the camera's GameObject (added the first time it is asked for).</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            T component = GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour { }

    /// <summary>Camera shake (noise) settings.</summary>
    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    /// <summary>Framing settings: where the followed target sits on screen (0..1).</summary>
    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenY = 0.5f;
    }
}
