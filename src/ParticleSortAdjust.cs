/*
 * Draws this object's particles in the Foreground sorting layer at order 1, above that layer's
 * order-0 renderers.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSortAdjust : MonoBehaviour {
    [ExecuteInEditMode]
	void Awake () {
        ParticleSystem ps = GetComponent<ParticleSystem>();

        ps.renderer.sortingLayerName = "Foreground";
        ps.renderer.sortingOrder = 1;
	}
}
