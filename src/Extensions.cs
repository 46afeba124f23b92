using UnityEngine;

/// <summary>
/// Helpers for duplicating prefabs, strings, angles and vectors.
/// </summary>
public static class Extensions
{
    public static GameObject Duplicate(this GameObject prefab)
    {
        return (GameObject)Object.Instantiate(prefab);
    }

    public static GameObject Duplicate(this GameObject prefab, Vector3 position)
    {
        return (GameObject)Object.Instantiate(prefab, position, prefab.transform.rotation);
    }

    public static T Duplicate<T>(this Component prefab) where T : Component
    {
        return prefab.gameObject.Duplicate().GetComponent<T>();
    }

    public static bool IsEmptyString(this string s)
    {
        return string.IsNullOrEmpty(s);
    }

    /// <summary>
    /// Clamps an angle in degrees to within range of near, going the short way round, e.g. 350 near 0
    /// within 5 gives -5.
    /// </summary>
    public static float ClampAngleNearTo(float angle, float near, float range)
    {
        float delta = Repeat(angle - near + 180f, 360f) - 180f;
        return near + Mathf.Clamp(delta, -range, range);
    }

    public static float AbsSum2d(Vector3 v)
    {
        return Mathf.Abs(v.x) + Mathf.Abs(v.y);
    }

    /// <summary>
    /// True when the angle lies from min clockwise to max, wrapping past 360, e.g. 5 is between 340 and 20.
    /// </summary>
    public static bool IsAngleBetween(this float angle, float min, float max)
    {
        if (max - min >= 360f)
        {
            return true;
        }
        return Repeat(angle - min, 360f) <= Repeat(max - min, 360f);
    }

    public static Vector3 CentreOfVerts(this MeshFilter meshFilter)
    {
        Vector3 sum = Vector3.zero;
        Vector3[] vertices = meshFilter.sharedMesh.vertices;
        foreach (Vector3 v in vertices)
        {
            sum += v;
        }
        return sum / vertices.Length;
    }

    private static float Repeat(float value, float length)
    {
        return value - (float)System.Math.Floor(value / length) * length;
    }
}
