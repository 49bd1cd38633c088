/*
 * Forces its 2D collider into trigger mode and logs the name of each object that enters it.
 */
using UnityEngine;

[RequireComponent (typeof (Collider2D))]
public class Collector_Trigger : MonoBehaviour 
{
	void Awake(){
		collider2D.isTrigger = true;
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		Debugger.Print(other.gameObject.name);
	}
}
