/*
 * Describes a path through m_pathPoints and converts a distance or a 0 to 1 fraction along it into
 * a world position. Awake precomputes cumulative straight-line distances. Linear mode walks those
 * segments, while Curve mode hands length and position to iTween's path functions. Distances and
 * fractions outside the path wrap around its total length.
 */
using UnityEngine;

using Prime31;

[ExecuteInEditMode]
public class MovementPath : MonoBehaviour {
    //postions which make up the path
    public Vector3[] m_pathPoints;
    //Distance from the start of each point.
    float[] m_pointDistances;
    //3D path, or linear path
    public enum PathType
    {
        Linear,
        Curve,
    }
    //linear or curved path style
    public PathType m_pathType;

    void Awake()
    {
        float distance = 0.0f;
        // m_pointDistances[i] is the summed segment length from the first point to point i, so
        // points (0,0,0), (3,0,0), (3,4,0) give 0, 3, 7.
        m_pointDistances = new float[m_pathPoints.Length];
        m_pointDistances[0] = 0.0f;

        for (int i = 1; i < m_pathPoints.Length; ++i)
        {
            distance += Mathf.Abs((m_pathPoints[i] - m_pathPoints[i - 1]).magnitude);
            m_pointDistances[i] = distance;
        }
    }

    //retrieve total length
    public float GetTotalDistance()
    {
        switch (m_pathType)
        {
            case PathType.Linear:
                // In Linear mode the total is the last cumulative distance, which is 7 in the
                // example above.
                if (m_pathPoints.Length > 0)
                    return m_pointDistances[m_pathPoints.Length - 1];
                break;
            case PathType.Curve:
                return iTween.PathLength(m_pathPoints);
        }

        return 0.0f;
    }

    //return distance of the point from the start
    public float GetDistance(float percentage)
    {
        float dist = percentage * GetTotalDistance();

        // Fractions outside 0 to 1 wrap. With a total of 10, 1.25 gives 12.5 and then 2.5. An
        // input of -0.25 gives -2.5, which the remainder keeps negative, and then 10 - 2.5 = 7.5.
        if (dist > GetTotalDistance() || dist < 0.0f)
        {
            dist %= GetTotalDistance();
        }

        if (dist < 0.0f)
            dist = GetTotalDistance() + dist;

        return dist;
    }

    //return distance of the point 
    public float GetDistanceOfPathPoint(int pointIndex)
    {
        return m_pointDistances[pointIndex];
    }

    //distance is 0-1 from start to finish
    public Vector3 GetPointByPercentage(float percentage)
    {
        if (m_pathPoints.Length <= 0)
            return Vector3.zero;

        switch (m_pathType)
        {
            case PathType.Linear:
                {
                    return GetPointByDistance(percentage * GetTotalDistance());
                }
            case PathType.Curve:
                {
                    return iTween.PointOnPath(m_pathPoints, percentage); ;
                }

        }

        return m_pathPoints[0];
    }

    public Vector3 GetPointByDistance(float distance)
    {
        if (m_pathPoints.Length <= 0)
            return Vector3.zero;

        switch (m_pathType)
        {
            case PathType.Linear:
                {
                    if (distance > GetTotalDistance() || distance < 0.0f)
                    {
                        distance %= GetTotalDistance();
                    }

                    if (distance < 0.0f)
                        distance = GetTotalDistance() + distance;
                        
                    // Finds the first segment whose end distance reaches the target and steps from
                    // its start point along the segment direction; distance 5 on the example path
                    // gives (3,0,0) + (0,1,0) * (5 - 3) = (3,2,0).
                    for(int i = 1; i < m_pathPoints.Length; ++i)
                    {
                        if(distance == m_pointDistances[i])
                        {
                            return m_pathPoints[i];
                        }
                        else if(distance < m_pointDistances[i])
                        {
                            return m_pathPoints[i - 1] + ((m_pathPoints[i] - m_pathPoints[i - 1]).normalized * (distance - m_pointDistances[i - 1]));
                        }
                    }
                    break;
                }
            case PathType.Curve:
                {
                    // Curve mode turns the distance back into a fraction so iTween can place it.
                    return GetPointByPercentage(distance / GetTotalDistance());
                }
        }

        return m_pathPoints[0];
    }
}
