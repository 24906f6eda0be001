using UnityEngine;

/// <summary>
/// Helpers on transforms.
/// </summary>
public static class ExtendedTransform
{
    /// <summary>
    /// The first transform of that name below root, searched depth first; null when there is none.
    /// </summary>
    public static Transform GetChildByName(Transform root, string name)
    {
        foreach (Transform child in root)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = GetChildByName(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the local y of the transform, keeping x and z.
    /// </summary>
    public static void SetLocalPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    /// <summary>
    /// Sets the local y scale of the transform, keeping x and z.
    /// </summary>
    public static void SetLocalScaleY(this Transform transform, float y)
    {
        Vector3 scale = transform.localScale;
        scale.y = y;
        transform.localScale = scale;
    }
}
