/*
 * Extension helpers for Unity transforms. Some replace one world or local coordinate and keep the
 * other two; one destroys every child of a transform at once.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtentions
{
    /// <summary>
    /// Transform.position returns a Vector3 copy, so one axis can't be assigned in place; SetX,
    /// SetY and SetZ rebuild the whole vector and write it back.
    /// </summary>
    public static void SetX(this Transform transform, float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public static void SetY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    public static void SetZ(this Transform transform, float z)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }

    /// <summary>
    /// The L variants do the same on localPosition, which is relative to the parent.
    /// </summary>
    public static void SetXL(this Transform transform, float x)
    {
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }

    public static void SetYL(this Transform transform, float y)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
    }

    public static void SetZL(this Transform transform, float z)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
    }

    public static void RemoveAllChild(this Transform transform)
    {
        // Children are gathered first because destroying them while iterating the transform would
        // change the collection being walked.
        List<GameObject> childList = new List<GameObject>();
        foreach (Transform child in transform)
        {
            childList.Add(child.gameObject);
        }

        childList.ForEach(child =>
        {
            // DestroyImmediate removes each child in the same frame, so the transform has no
            // children when this method returns.
            MonoBehaviour.DestroyImmediate(child);
        });
    }
}
