/*
 * Checks distance measurement along a MovementPath's points and PathController movement along a
 * path. Path builds a MovementPath from points, Near compares positions within 0.1, and the tests
 * step the engine by seconds and check where movers end up.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PathTests : TestWorld
{
    static MovementPath Path(params Vector3[] points)
    {
        MovementPath path = Make<MovementPath>("Path");
        path.m_pathPoints = points;
        return path;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.1f, "expected " + expected + ", was " + actual);
    }

    [Fact]
    public void MovementPathMeasuresAndWrapsDistances()
    {
        MovementPath path = null;
        EngineDriver.Build(() => path = Path(new Vector3(0f, 0f, 0f), new Vector3(3f, 4f, 0f), new Vector3(3f, 10f, 0f)));
        // The segments are 5 long (0,0 to 3,4) and 6 long (3,4 to 3,10), so the path is 11 long
        // and point 1 sits at distance 5.
        Assert.Equal(11f, path.GetTotalDistance());
        Assert.Equal(5f, path.GetDistanceOfPathPoint(1));
        Near(new Vector3(3f, 4f, 0f), path.GetPointByDistance(5f));
        Near(new Vector3(3f, 7f, 0f), path.GetPointByDistance(8f));
        // Distances wrap by the total length: 13 becomes 2, two fifths along the first segment,
        // which is (1.2, 1.6), and -3 becomes 8, which is 3 into the second segment.
        Near(new Vector3(1.2f, 1.6f, 0f), path.GetPointByDistance(13f));
        Near(new Vector3(3f, 7f, 0f), path.GetPointByDistance(-3f));
        Near(new Vector3(3f, 4.5f, 0f), path.GetPointByPercentage(0.5f));
        // GetDistance takes a fraction of the length and wraps it: 1.25 gives 0.25 × 11 = 2.75,
        // and -0.25 gives 0.75 × 11 = 8.25.
        Assert.Equal(2.75f, path.GetDistance(1.25f), 0.001f);
        Assert.Equal(8.25f, path.GetDistance(-0.25f), 0.001f);
    }

    [Fact]
    public void PathControllerClampsLoopsAndPingPongs()
    {
        PathController[] movers = new PathController[3];
        EngineDriver.Build(() =>
        {
            MovementPath path = Path(new Vector3(0f, 0f, 0f), new Vector3(10f, 0f, 0f), new Vector3(10f, 5f, 0f));
            for (int i = 0; i < movers.Length; i++)
            {
                movers[i] = Make<PathController>("Mover " + i);
                movers[i].m_path = path;
                movers[i].m_speed = 4f;
                movers[i].m_behaviour = (PathController.PathBehaviour)(i % 3);
            }
            movers[1].m_speed = -4f;
        });
        // The path is 15 long and each mover covers 20 in 5 s. The first stops at the end, the
        // backward one wraps -20 to 10, and the ping-pong one goes 15 out and 5 back to 10, so
        // both of the last two reach (10,0).
        EngineDriver.RunSeconds(5f);
        Near(new Vector3(10f, 5f, 0f), movers[0].transform.position);
        Near(new Vector3(10f, 0f, 0f), movers[1].transform.position);
        Near(new Vector3(10f, 0f, 0f), movers[2].transform.position);
    }

    [Fact]
    public void ArrivalCallbacksChainTheNextTargetBothWays()
    {
        PathController mover = null;
        EngineDriver.Build(() =>
        {
            mover = Make<PathController>("Mover");
            mover.m_path = Path(new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(4f, 0f, 0f));
            mover.m_speed = 4f;
        });
        List<int> arrived = new List<int>();
        mover.SetTargetPoint(2, last =>
        {
            arrived.Add(last);
            mover.SetTargetPoint(1, middle =>
            {
                arrived.Add(middle);
                mover.SetTargetPoint(0, arrived.Add);
            });
        });
        // At speed 4 the legs take 1 s, 0.5 s and 0.5 s, so all three arrivals fit in 3 s, and
        // each callback sets the next target.
        EngineDriver.RunSeconds(3f);
        Assert.Equal(new[] { 2, 1, 0 }, arrived);
        Near(new Vector3(0f, 0f, 0f), mover.transform.position);
    }
}
