/*
 * Inspector settings for an invincibility pickup, a duration and a speed modifier.
 */
using UnityEngine;

public class Invincible : MonoBehaviour 
{
	public float m_duration = 10;
	public float m_speedModifier = 2;

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Player"){

		}
	}
}
