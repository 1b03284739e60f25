// Stand-in for Unity's Transform and RectTransform: a hierarchy of local positions, rotations and
// scales, with the world values worked out through the parents. A UI element's world position is
// its point on the screen, in pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 lossyScale
        {
            get { return parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // Scaling by the parent's lossyScale before applying its rotation matches Unity's full
            // parent matrix only while no rotated ancestor has non-uniform scale.
            get { return parent is null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                Vector3 scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get { return parent is null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            // Only position and rotation are restored here; Unity also changes localScale so that
            // the world scale stays the same.
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect { get; set; }
    }

    public struct Rect
    {
        public float width;
    }
}
