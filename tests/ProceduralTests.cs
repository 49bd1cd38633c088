using System.Linq;
using UnityEngine;
using Xunit;

public class ProceduralTests : TestWorld
{
    static ProceduralObject Prefab(string name, SpawnAllowRules allow)
    {
        return EngineDriver.MakeAsset(() =>
        {
            ProceduralObject piece = Make<ProceduralObject>(name, typeof(SpriteRenderer));
            piece.m_spawnAllowRules = new[] { allow };
            return piece;
        });
    }

    static int Copies(string name)
    {
        return EngineDriver.SceneObjects.Count(go => go.name == name + "(Clone)");
    }

    [Fact]
    public void PicksFollowAllowAndPreventRulesAndPoolsReuseFreeObjects()
    {
        ProceduralObject near = Prefab("Near", new SpawnAllowRules { m_ruleType = SpawnAllowRules.RuleType.Distance_Rule, m_minValue = 10f, m_maxValue = 20f, m_toEnd = false });
        ProceduralObject spikes = Prefab("Spikes", new SpawnAllowRules { m_ruleType = SpawnAllowRules.RuleType.SpawnCount_Rule });
        spikes.m_spawnPreventRules = new[] { new SpawnPreventRules { m_ruleType = SpawnPreventRules.RuleType.SpawnCount_Rule, m_objectType = spikes, m_minCount = 2 } };
        ProceduralObjectManager manager = null;
        EngineDriver.Build(() =>
        {
            manager = Make<ProceduralObjectManager>("Spawner", typeof(ProceduralObjectHistory));
            manager.m_objects = new[] { near, spikes };
            manager.m_objectsParent = new GameObject("Objects").transform;
            manager.m_moveControllers = new[] { new GameObject("Mover").transform };
            manager.m_hasStarted = true;
        });
        EngineDriver.RunFrames(1);
        ProceduralObjectHistory history = manager.GetHistory();

        Assert.Equal(1, manager.GetNextObjectIndex());
        history.ObjectSpawned(1);
        Assert.Equal(-1, manager.GetNextObjectIndex());
        history.AddDistance(15f);
        Assert.Equal(0, manager.GetNextObjectIndex());
        history.ObjectSpawned(0);
        history.AddDistance(10f);
        Assert.Equal(-1, manager.GetNextObjectIndex());
        history.ObjectSpawned(0);
        Assert.Equal(1, manager.GetNextObjectIndex());

        Assert.Equal(1, Copies("Near"));
        ProceduralObject first = manager.GetObjectFromPool(0);
        ProceduralObject second = manager.GetObjectFromPool(0);
        Assert.Equal(2, Copies("Near"));
        Assert.NotSame(first, second);
        Assert.True(first.isActive() && second.isActive());
        first.deactivate();
        Assert.Same(first, manager.GetObjectFromPool(0));
        Assert.True(first.isActive());
        Assert.Equal(2, Copies("Near"));
        manager.GetObjectFromPool(0);
        Assert.Equal(3, Copies("Near"));
    }
}
