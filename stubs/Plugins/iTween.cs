// Stand-in for the iTween animation plug-in: only its path helpers, computed on a Catmull-Rom
// curve through the points (the ends extended by mirroring the neighbouring point).
using UnityEngine;

public class iTween
{
    // Samples per path point when measuring a path's length.
    private const int SamplesPerPoint = 20;

    public static float PathLength(Vector3[] path)
    {
        Vector3[] controls = ControlPoints(path);
        int samples = path.Length * SamplesPerPoint;
        float length = 0.0f;
        Vector3 previous = Interpolate(controls, 0.0f);

        for (int i = 1; i <= samples; ++i)
        {
            Vector3 current = Interpolate(controls, (float)i / samples);
            float dx = current.x - previous.x;
            float dy = current.y - previous.y;
            float dz = current.z - previous.z;
            length += (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
            previous = current;
        }

        return length;
    }

    // percent runs from 0 (first point) to 1 (last point), spread evenly over the segments.
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        return Interpolate(ControlPoints(path), percent);
    }

    /// <summary>
    /// A path whose first and last points are the same still gets mirrored end points in this stub,
    /// whereas iTween treats such a path as closed and takes the control points from across the
    /// join.
    /// </summary>
    private static Vector3[] ControlPoints(Vector3[] path)
    {
        Vector3[] controls = new Vector3[path.Length + 2];
        System.Array.Copy(path, 0, controls, 1, path.Length);
        controls[0] = Mirror(path[0], path[1]);
        controls[controls.Length - 1] = Mirror(path[path.Length - 1], path[path.Length - 2]);
        return controls;
    }

    private static Vector3 Mirror(Vector3 end, Vector3 neighbour)
    {
        return new Vector3(2.0f * end.x - neighbour.x, 2.0f * end.y - neighbour.y, 2.0f * end.z - neighbour.z);
    }

    private static Vector3 Interpolate(Vector3[] controls, float t)
    {
        int sections = controls.Length - 3;
        int section = (int)System.Math.Floor(t * sections);
        if (section > sections - 1)
        {
            section = sections - 1;
        }
        float u = t * sections - section;

        Vector3 a = controls[section];
        Vector3 b = controls[section + 1];
        Vector3 c = controls[section + 2];
        Vector3 d = controls[section + 3];

        return new Vector3(CatmullRom(a.x, b.x, c.x, d.x, u), CatmullRom(a.y, b.y, c.y, d.y, u), CatmullRom(a.z, b.z, c.z, d.z, u));
    }

    private static float CatmullRom(float a, float b, float c, float d, float u)
    {
        return 0.5f * ((-a + 3.0f * b - 3.0f * c + d) * u * u * u
                     + (2.0f * a - 5.0f * b + 4.0f * c - d) * u * u
                     + (-a + c) * u
                     + 2.0f * b);
    }
}
