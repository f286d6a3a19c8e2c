using System.Globalization;
using UnityEngine;

/// <summary>
/// Fixed-point vectors for the lockstep step, and the action string of a ray.
/// </summary>
public static class Tools
{
    /// <summary>
    /// FDVector3 units per world unit, in both directions.
    /// </summary>
    const int scale = 1000;

    public static FDVector3 ToFDVector(Vector3 v)
    {
        return new FDVector3((int)System.Math.Round(v.x * scale), (int)System.Math.Round(v.y * scale), (int)System.Math.Round(v.z * scale));
    }

    public static Vector3 ToVector(FDVector3 v)
    {
        return new Vector3((float)v.x / scale, (float)v.y / scale, (float)v.z / scale);
    }

    public static FDVector3 Multiply(FDVector3 v, float f)
    {
        return new FDVector3((int)System.Math.Round(v.x * f), (int)System.Math.Round(v.y * f), (int)System.Math.Round(v.z * f));
    }

    /// <summary>
    /// "x,y,z;x,y,z" in the invariant culture, so every client reads the same ray.
    /// </summary>
    public static string ToString(Vector3 origin, Vector3 direction)
    {
        return ToString(origin) + ";" + ToString(direction);
    }

    static string ToString(Vector3 v)
    {
        return v.x.ToString("R", CultureInfo.InvariantCulture) + "," + v.y.ToString("R", CultureInfo.InvariantCulture) + "," + v.z.ToString("R", CultureInfo.InvariantCulture);
    }

    public static Vector3[] ToVectors(string str)
    {
        string[] parts = str.Split(';');
        Vector3[] vectors = new Vector3[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            string[] xyz = parts[i].Split(',');
            vectors[i] = new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
        }
        return vectors;
    }
}
