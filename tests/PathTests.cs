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
        Assert.Equal(11f, path.GetTotalDistance());
        Assert.Equal(5f, path.GetDistanceOfPathPoint(1));
        Near(new Vector3(3f, 4f, 0f), path.GetPointByDistance(5f));
        Near(new Vector3(3f, 7f, 0f), path.GetPointByDistance(8f));
        Near(new Vector3(1.2f, 1.6f, 0f), path.GetPointByDistance(13f));
        Near(new Vector3(3f, 7f, 0f), path.GetPointByDistance(-3f));
        Near(new Vector3(3f, 4.5f, 0f), path.GetPointByPercentage(0.5f));
        Assert.Equal(2.75f, path.GetDistance(1.25f), 0.001f);
        Assert.Equal(8.25f, path.GetDistance(-0.25f), 0.001f);
    }

    [Fact]
    public void PathControllerClampsLoopsPingPongsAndMovesToTargets()
    {
        PathController[] movers = new PathController[4];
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
            movers[3].m_automatic = false;
        });
        EngineDriver.RunSeconds(5f);
        Near(new Vector3(10f, 5f, 0f), movers[0].transform.position);
        Near(new Vector3(10f, 0f, 0f), movers[1].transform.position);
        Near(new Vector3(10f, 0f, 0f), movers[2].transform.position);
        Near(Vector3.zero, movers[3].transform.position);

        List<int> arrived = new List<int>();
        movers[3].SetTargetPoint(2, arrived.Add);
        EngineDriver.RunSeconds(3f);
        Assert.Empty(arrived);
        Near(new Vector3(10f, 2f, 0f), movers[3].transform.position);
        EngineDriver.RunSeconds(1f);
        Assert.Equal(new[] { 2 }, arrived);
        Near(new Vector3(10f, 5f, 0f), movers[3].transform.position);

        movers[3].SetTargetPoint(1, arrived.Add);
        EngineDriver.RunSeconds(2f);
        Assert.Equal(new[] { 2, 1 }, arrived);
        Near(new Vector3(10f, 0f, 0f), movers[3].transform.position);

        movers[3].ImmediateMoveToPoint(0);
        EngineDriver.RunSeconds(1f);
        Near(Vector3.zero, movers[3].transform.position);
        Assert.Equal(new[] { 2, 1 }, arrived);
    }
}
