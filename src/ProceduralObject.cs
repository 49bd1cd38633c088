/*
 * Defines a spawnable piece for procedural generation together with the rules that decide how
 * likely it is to spawn. SpawnPreventRules veto a spawn based on the manager's history of objects
 * and distance since the last spawn of a given type. SpawnAllowRules then supply a probability by
 * distance or by spawn count, and the first positive result wins. SetStartPosition moves the
 * object to an anchor plus a stepped offset, then calls init to record that position and reset its
 * collectibles and reset objects. activate and deactivate either toggle the whole GameObject or,
 * with optimizeDeactivation, only the child renderers and colliders.
 */
using UnityEngine;

[System.Serializable]
public class SpawnAllowRules
{
    public RuleType m_ruleType;
    public float m_minValue;
    public float m_maxValue;
    public float m_probability = 1;
    public bool m_toEnd = true;


    public enum RuleType
    {
        Distance_Rule,
        SpawnCount_Rule
    }

    /// <summary>
    /// With m_toEnd the range is open above m_minValue, which is itself excluded. Otherwise the
    /// distance must lie strictly between min and max: with min 100 and max 200, 150 returns the
    /// probability, but 100 and 200 return 0.
    /// </summary>
    public float GetSpawnProbability(float distance)
    {
        if (m_toEnd)
        {
            if (distance > m_minValue)
                return m_probability;
        }
        else
        {
            if (distance > m_minValue && distance < m_maxValue)
                return m_probability;
        }
        return 0;
    }

	/// <summary>
	/// Unlike the distance version, this one includes m_minValue: with min 3 and max 5, counts 3
	/// and 4 pass and 5 fails.
	/// </summary>
	public float GetSpawnProbability(int objectCount)
	{
		if (m_toEnd)
		{
			if (objectCount >= m_minValue)
				return m_probability;
		}
		else
		{
			if (objectCount >= m_minValue && objectCount < m_maxValue)
				return m_probability;
		}
		
		return 0;
	}
}

[System.Serializable]
public class SpawnPreventRules
{
    public RuleType m_ruleType;
	public ProceduralObject m_objectType;
    public int m_minCount;
    public float m_minDist;

    public enum RuleType
    {
        Distance_Rule,
        SpawnCount_Rule
    }

    public bool CanSpawn (ProceduralObjectManager manager)
    {
        switch(m_ruleType)
        {
        case RuleType.SpawnCount_Rule:
				// The history gives -1 for a type that has not spawned since the last reset, and
				// that passes. Otherwise, too few objects since the last one blocks the spawn:
				// with m_minCount 3, a count of 1 blocks.
				int count = manager.GetHistory().ObjectsSinceLastOfType(manager.GetObjectIndex(m_objectType));
                if (count >= 0 && count < m_minCount)
                    return false;
                break;
        case RuleType.Distance_Rule:
				// Same rule in distance: with m_minDist 50, 30 units travelled since the last one
				// of that type blocks the spawn.
				float dist = manager.GetHistory().DistanceSinceLastOfType(manager.GetObjectIndex(m_objectType));
                if (dist >= 0 && dist < m_minDist)
                    return false;
                break;
        }
        return true;
    }
}

[System.Serializable]
public class PositionalConstraints
{
	public ProceduralObject m_objectType;
	public Vector3 upperDifference;
	public Vector3 lowerDifference;
}

public class ProceduralObject : MonoBehaviour {

	public SpawnAllowRules[] m_spawnAllowRules;
	public SpawnPreventRules[] m_spawnPreventRules;
	/// <summary>
	/// A negative value in either limit sends SetStartPosition to the whole-range branch, so each
	/// step is picked freely.
	/// </summary>
	public int MaxStepIncrease = -1;
	public int MaxStepDecrease = -1;
	public Vector2 m_minSpawnOffset = Vector2.zero;
	public Vector2 m_maxSpawnOffset = Vector2.zero;
	/// <summary>
	/// Number of evenly spaced offsets from min to max. 1 uses only the min offset, and 0 or less
	/// places the object exactly on the anchor.
	/// </summary>
	public int m_spawnOffsetSteps = 1;

	private Vector3 startPosition;
	private Quaternion startRotation;
	private Transform startParent;
	public float minDistanceModifier;
	/// <summary>
	/// Static, so the previous step is shared by every ProceduralObject, not kept per object or per
	/// type.
	/// </summary>
	private static int lastStep = -1;
	private int index;
	
	private ProceduralObject proceduralObjectParent;
      
	// Optimizations
	public bool optimizeDeactivation = false;
	private Renderer[] childRenderers;
	private Collider[] childColliders;
	/// <summary>
	/// Set by enableDestroyOnDeactivation; deactivate then destroys the GameObject instead of
	/// restoring its parent and hiding it.
	/// </summary>
	private bool destroyOnDeactivation;
	
	private GameObject thisGameObject;
	protected Transform thisTransform;

	public Collectible[] m_collectibles;
	public ResetObject[] m_resetObjects;

	/// <summary>
	/// Runs at the end of SetStartPosition, after the move, so the recorded start is the offset
	/// position and not the one Awake saw.
	/// </summary>
	public virtual void init(){
		// All objects should know where they originally came from for resets
		startPosition = transform.position;
		startRotation = transform.rotation;

		foreach(var collectible in m_collectibles)
		{
			collectible.Reset();
		}

		foreach(var singleResetObj in m_resetObjects)
		{
			singleResetObj.Reset();
		}

	}
	public virtual void Awake()
	{
		thisGameObject = gameObject;
		thisTransform = transform;
		
		if (optimizeDeactivation)
		{
			childRenderers = GetComponentsInChildren<Renderer>();
			childColliders = GetComponentsInChildren<Collider>();
		}
		
		// All objects should know where they originally came from for resets
		startPosition = transform.position;
		startRotation = transform.rotation;
		destroyOnDeactivation = false;
	}

	void Update()
	{
	}

    /// <summary>
    /// Any prevent rule that fails returns 0 at once. Allow rules are then tried in order, and the
    /// first positive one is returned, so a later rule cannot raise it: rules giving 0, 0.5 and 1
    /// return 0.5.
    /// </summary>
    public float GetSpawnProbability(ProceduralObjectManager manager, int objCount, float distance)
    {
		foreach(var spr in m_spawnPreventRules)
		{
			if(!spr.CanSpawn(manager)){
				return 0;
			}
		}
        float prob = 0;
        foreach (var r in m_spawnAllowRules)
        {
            switch(r.m_ruleType)
            {
                case SpawnAllowRules.RuleType.Distance_Rule:
                    prob = r.GetSpawnProbability(distance);
                    break;
                case SpawnAllowRules.RuleType.SpawnCount_Rule:
                    prob = r.GetSpawnProbability(objCount);
                    break;
            }
            if (prob > 0)
                return prob;

        }

        return 0;
    }

	public GameObject GetGameObject()
	{
		return thisGameObject;
	}
	
	public Transform GetTransform()
	{
		return thisTransform;
	}

	public Vector3 GetStartPosition(){
		return startPosition;
	}
	
	// IMPORTANT: Always call setStartPosition after calls to setParent
	public void SetStartPosition(Vector3 anchor){
		if(m_spawnOffsetSteps > 0)
		{
			Vector2 offset = Vector2.zero;
			if(m_spawnOffsetSteps == 1)
			{
				offset += m_minSpawnOffset;
			}
			else if (lastStep >= 0 && MaxStepIncrease >= 0 && MaxStepDecrease >= 0)
			{
				// Example: lastStep 3, decrease 1, increase 2 and 5 steps give low 2 and high 6,
				// which is clamped to 5. Random.Range with ints excludes the maximum, so steps 2
				// to 4 are possible.
				int low = lastStep - MaxStepDecrease;
				int high = lastStep + MaxStepIncrease + 1;
				
				if (low < 0)
					low = 0;
				if (high > m_spawnOffsetSteps)
					high = m_spawnOffsetSteps;
				// lastStep may come from an object with more steps. With lastStep 8, 5 steps and
				// decrease 1, low is 7 and high is 5, so low becomes 4 and step 4 is forced.
				if (low >= high)
					low = high - 1;
				
				// Size of one step: min (0,0), max (0,4) and 5 steps give (0,1) per step, so step
				// 2 lands at (0,2).
				offset = (m_maxSpawnOffset-m_minSpawnOffset) / (m_spawnOffsetSteps-1);
				lastStep = Random.Range(low, high);
				offset *= lastStep;
				offset += m_minSpawnOffset;
				
			}
			else //Chose whole range
			{
				offset = (m_maxSpawnOffset-m_minSpawnOffset) / (m_spawnOffsetSteps-1);
				lastStep = Random.Range(0, m_spawnOffsetSteps);
				offset *= lastStep;
				offset += m_minSpawnOffset;
			}
			// The anchor's z is kept; only x and y are shifted.
			transform.position = anchor + new Vector3(offset.x, offset.y, 0);
		}
		else
		{
			transform.position = anchor;
		}
		init();
	}
	
	public virtual void setParent(Transform parent){
		thisTransform.parent = parent;
		setStartParent(parent);
	}
	
	public void setStartParent(Transform parent){
		startParent = parent;
	}
	
	public void setProceduralObjectParent(ProceduralObject parentObject){
		proceduralObjectParent = parentObject;
		thisTransform.parent = parentObject.GetTransform();
	}
	
	public ProceduralObject GetProceduralObjectParent(){
		return proceduralObjectParent;
	}
	
	public virtual void activate(){
		if (optimizeDeactivation)
		{
			int rendererLength = childRenderers.Length;
			for(int i = 0; i < rendererLength; i++)
			{
				childRenderers[i].enabled = thisTransform;
			}
			int colliderLength = childColliders.Length;
			for(int i = 0; i < colliderLength; i++)
			{
				childColliders[i].enabled = thisTransform;
			}
			enabled = true;
		}
		else
		{
			gameObject.SetActive(true);
		}
	}
	
	public void enableDestroyOnDeactivation()
	{
		destroyOnDeactivation = true;
	}
	
	public virtual void deactivate(){
		if (destroyOnDeactivation){
			Destroy(gameObject);
			return;
		}
		
		// Restores the parent recorded by setParent or setStartParent, and drops the link made by
		// setProceduralObjectParent.
		thisTransform.parent = startParent;
		proceduralObjectParent = null;
		
		if (optimizeDeactivation)
		{
			foreach(Renderer child in childRenderers){
				child.enabled = false;
			}
			foreach(Collider child in childColliders){
				child.enabled = false;
			}
			enabled = false;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	public bool isActive() {
		if (optimizeDeactivation){
			// With optimizeDeactivation, the first child renderer's state stands for the whole
			// object.
			return childRenderers[0].enabled;
		}
		return thisGameObject.activeSelf;
	}
}
