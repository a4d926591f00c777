/*
 * Rearranges a transform's hierarchy: listing, adding and destroying children, re-centring a
 * parent on its children, and setting a world-space scale. The re-centring methods share one
 * pattern. They detach every child so it keeps its world pose, compute a point from the children,
 * move the parent there, and reattach the children in their original order so they stay where they
 * were. The bounds-based variants read a Collider from each child, so every child needs one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalriNex.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Returns a snapshot array, so callers can reparent or destroy children while looping
        /// without the live child list shifting under them.
        /// </summary>
        public static Transform[] GetChildren(this Transform transform)
        {
            List<Transform> result = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                result.Add(transform.GetChild(i));
            }

            return result.ToArray();
        }

        public static void AddChildren(this Transform parent, Transform[] newChildren)
        {
            for (int i = 0; i < newChildren.Length; i++)
            {
                // SetParent with its default keeps each child's world position, rotation and
                // scale.
                newChildren[i].SetParent(parent);
            }
        }

        public static void PutParentToChildrenOrigin(this Transform parent)
        {
            List<Transform> children = new List<Transform>();

            Vector3 childrenCenter = Vector3.zero;

            // Always takes child 0, because detaching it shifts the remaining children down. The
            // loop ends when none are left.
            while (parent.childCount > 0)
            {
                var child = parent.GetChild(0);
                children.Add(child);
                // Detaching keeps the child's world pose, so moving the parent afterwards does not
                // drag the child along.
                child.parent = null;

                childrenCenter += child.position;
            }

            // Average of the child positions: children at (0,0,0) and (4,0,2) put the parent at
            // (2,0,1).
            childrenCenter /= children.Count;

            parent.position = childrenCenter;
            for (int i = 0; i < children.Count; i++)
            {
                // Reattached in the order collected, which restores the original sibling order.
                children[i].SetParent(parent);
            }
        }

        /// <summary>
        /// Moves the parent to a point inside the union of the children's collider bounds. Each
        /// component of alignmentPoint scales the distance from the children's average position to
        /// the max edge when positive, or to the min edge when negative. A component of 0 keeps the
        /// average.
        /// </summary>
        public static void PutParentToChildrenVolumePoint(this Transform parent, Vector3 alignmentPoint)
        {
            List<Transform> children = new List<Transform>();

            Vector3 origin = Vector3.zero;
            Vector3 childrenCenter = Vector3.zero;
            float minY, maxY, minX, maxX, minZ, maxZ;
            // The extremes start at the int limits so the first collider replaces them.
            minY = minX = minZ = int.MaxValue;
            maxY = maxX = maxZ = int.MinValue;
            while (parent.childCount > 0)
            {
                Transform child = parent.transform.GetChild(0);
                Collider childCollider = child.GetComponent<Collider>();
                // bounds is a world-space axis-aligned box, so the extremes cover every child
                // collider.
                if (minY > childCollider.bounds.min.y)
                {
                    minY = childCollider.bounds.min.y;
                }

                if (maxY < childCollider.bounds.max.y)
                {
                    maxY = childCollider.bounds.max.y;
                }

                if (minX > childCollider.bounds.min.x)
                {
                    minX = childCollider.bounds.min.x;
                }

                if (maxX < childCollider.bounds.max.x)
                {
                    maxX = childCollider.bounds.max.x;
                }

                if (minZ > childCollider.bounds.min.z)
                {
                    minZ = childCollider.bounds.min.z;
                }

                if (maxZ < childCollider.bounds.max.z)
                {
                    maxZ = childCollider.bounds.max.z;
                }


                childrenCenter += child.position;
                children.Add(child);
                child.parent = null;
            }

            childrenCenter /= children.Count;
            // Example: average x 0, minX -3, maxX 5. alignment.x of 1 gives 5 and 0.5 gives 2.5,
            // while -1 gives (0 - -3) * -1 = -3, so -1 and 1 reach the two faces.
            float xAlign = alignmentPoint.x > 0 ? maxX - childrenCenter.x : childrenCenter.x - minX;
            xAlign *= alignmentPoint.x;
            float yAlign = alignmentPoint.y > 0 ? maxY - childrenCenter.y : childrenCenter.y - minY;
            yAlign *= alignmentPoint.y;
            float zAlign = alignmentPoint.z > 0 ? maxZ - childrenCenter.z : childrenCenter.z - minZ;
            zAlign *= alignmentPoint.z;
            parent.position = childrenCenter + new Vector3(xAlign, yAlign, zAlign);
            for (int i = 0; i < children.Count; i++)
            {
                children[i].SetParent(parent);
            }
        }

        /// <summary>
        /// Moves the parent to the children's average x and z and the lowest collider bottom, so
        /// the pivot sits under the group.
        /// </summary>
        public static void PutParentToChildrenBottom(this Transform parent)
        {
            // With no children the parent is left where it is.
            if (parent.childCount == 0)
            {
                return;
            }

            List<Transform> children = new List<Transform>();

            Vector3 origin = Vector3.zero;
            Vector3 childrenCenter = Vector3.zero;
            float minY = 0;
            Transform child = parent.transform.GetChild(0);
            Collider childCollider = child.GetComponent<Collider>();
            minY = int.MaxValue;
            // i is never incremented. Each pass detaches child 0, so childCount drops by one and
            // the loop ends at zero.
            for (int i = 0; i < parent.childCount;)
            {
                child = parent.transform.GetChild(0);
                childCollider = child.GetComponent<Collider>();
                if (minY > childCollider.bounds.min.y)
                {
                    minY = childCollider.bounds.min.y;
                }

                childrenCenter += child.position;
                children.Add(child);
                child.parent = null;
            }

            childrenCenter /= children.Count;
            // Example: children at (0,1,0) and (2,1,2) whose lowest collider bottom is y 0.5 give
            // (1, 0.5, 1).
            origin = new Vector3(childrenCenter.x, minY, childrenCenter.z);
            parent.position = origin;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].SetParent(parent);
            }
        }

        public static void DestroyChildren(this Transform parent)
        {
            var children = parent.GetChildren();
            foreach (var child in children)
            {
                // DestroyImmediate removes each child at once rather than at frame end as Destroy
                // does. The snapshot keeps the loop valid as the children disappear.
                UnityEngine.Object.DestroyImmediate(child.gameObject);
            }
        }

        /// <summary>
        /// Sets localScale so the world scale becomes scale by dividing by the product of every
        /// ancestor's localScale. Only ancestor localScale values are multiplied, and rotation
        /// between levels is not taken into account.
        /// </summary>
        public static void SetLossyScale(this Transform transform, Vector3 scale)
        {
            // calculate to local scale factor
            Vector3 GetGlobalToLocalScaleFactor(Transform t)
            {
                var scaleFactor = Vector3.one;
                while (true)
                {
                    // Starts from t.parent, so the transform's own scale is left out of the
                    // factor.
                    var parent = t.parent;
                    if (parent == null)
                        break;

                    scaleFactor.x *= parent.localScale.x;
                    scaleFactor.y *= parent.localScale.y;
                    scaleFactor.z *= parent.localScale.z;

                    t = parent;
                }

                return scaleFactor;
            }

            Vector3 parentScaleFactor = GetGlobalToLocalScaleFactor(transform);
            // Example: parent scale 2 and grandparent scale 3 give a factor of 6, so a target of 3
            // yields localScale 0.5.
            Vector3 localScale = new Vector3(scale.x / parentScaleFactor.x, scale.y / parentScaleFactor.y, scale.z / parentScaleFactor.z);
            transform.localScale = localScale;
        }
    }
}
