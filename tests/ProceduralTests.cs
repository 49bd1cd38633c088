/*
 * Checks how ProceduralObjectManager picks the next object type from its spawn history, and that a
 * ProceduralObject with limited offset steps stays within its own offset range. Prefab makes asset
 * objects that each carry one allow rule.
 */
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

    [Fact]
    public void PicksFollowWindowedAllowRulesAndCountPreventRules()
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

        // At distance 0, Near is outside its 10 to 20 window, so only Spikes, index 1, can be
        // picked.
        Assert.Equal(1, manager.GetNextObjectIndex());
        history.ObjectSpawned(1);
        // Once Spikes has spawned, its prevent rule blocks it, and with Near still outside its
        // window nothing is picked (-1).
        Assert.Equal(-1, manager.GetNextObjectIndex());
        history.AddDistance(15f);
        Assert.Equal(0, manager.GetNextObjectIndex());
        history.ObjectSpawned(0);
        history.AddDistance(10f);
        // After 15 and 10 are added the distance is 25, past Near's 20 maximum.
        Assert.Equal(-1, manager.GetNextObjectIndex());
        history.ObjectSpawned(0);
        // Spikes is expected back only after two objects have spawned since it, which matches its
        // minimum count of 2.
        Assert.Equal(1, manager.GetNextObjectIndex());
    }

    [Fact]
    public void AStepLimitedOffsetStaysInItsRangeAfterAWiderType()
    {
        ProceduralObject wide = null, narrow = null;
        EngineDriver.Build(() =>
        {
            wide = Make<ProceduralObject>("Wide");
            wide.m_spawnOffsetSteps = 10;
            wide.m_maxSpawnOffset = new Vector2(9f, 0f);
            narrow = Make<ProceduralObject>("Narrow");
            narrow.m_spawnOffsetSteps = 3;
            narrow.m_maxSpawnOffset = new Vector2(2f, 0f);
            narrow.MaxStepIncrease = 1;
            narrow.MaxStepDecrease = 1;
        });
        // This repeats until the wide type lands at x 5 or more, which is above the whole 0 to 2
        // range of the narrow type.
        do
        {
            wide.SetStartPosition(Vector3.zero);
        }
        while (wide.transform.position.x < 5f);
        narrow.SetStartPosition(Vector3.zero);
        // The narrow type is still expected at the top of its own range, 2, and not beyond it.
        Assert.Equal(2f, narrow.transform.position.x);
    }
}
