/*
 * Inspector settings for a magnet pickup, a duration and a size, on a 2D collider.
 */
using UnityEngine;

[RequireComponent (typeof (Collider2D))]
public class CollectibleMagnet : MonoBehaviour 
{
	public float m_duration = 10;

	public Vector3 m_magnetSize = Vector3.zero;

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Player"){

		}
	}
}
