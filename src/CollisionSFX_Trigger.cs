using UnityEngine;

/// <summary>
/// Unity adds a Collider2D when this component is attached.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class CollisionSFX_Trigger : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
