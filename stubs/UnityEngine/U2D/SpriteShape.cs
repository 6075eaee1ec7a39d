// Stand-in for UnityEngine.U2D's SpriteShapeController and Spline: the spline keeps its points; no mesh is built.
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public enum ShapeTangentMode { Linear = 0, Continuous = 1, Broken = 2 }

    public class SpriteShapeController : MonoBehaviour
    {
        [SerializeField] private Spline m_Spline = new Spline();

        public Spline spline { get { return m_Spline; } }
    }

    [Serializable]
    public class Spline
    {
        [Serializable]
        public class SplineControlPoint
        {
            public Vector3 position, leftTangent, rightTangent;
            public ShapeTangentMode mode;
            public float height = 1f;
        }

        [SerializeField] private List<SplineControlPoint> m_ControlPoints = new List<SplineControlPoint>();

        public int GetPointCount() { return m_ControlPoints.Count; }
        /// <summary>
        /// No nearness check here; Unity's Spline throws for a point too close to its neighbours.
        /// </summary>
        public void InsertPointAt(int index, Vector3 point) { m_ControlPoints.Insert(index, new SplineControlPoint { position = point }); }
        public void RemovePointAt(int index) { m_ControlPoints.RemoveAt(index); }
        public Vector3 GetPosition(int index) { return m_ControlPoints[index].position; }
        public void SetPosition(int index, Vector3 point) { m_ControlPoints[index].position = point; }
        public void SetHeight(int index, float value) { m_ControlPoints[index].height = value; }
        public void SetTangentMode(int index, ShapeTangentMode mode) { m_ControlPoints[index].mode = mode; }
        public void SetLeftTangent(int index, Vector3 tangent) { m_ControlPoints[index].leftTangent = tangent; }
        public void SetRightTangent(int index, Vector3 tangent) { m_ControlPoints[index].rightTangent = tangent; }
    }
}
