using UnityEngine;

public class LoadingIndicator : MonoBehaviour 
{
	private float rotation = 0;
	public float rotateSpeed = 360;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// rotateSpeed is in degrees per second; at 360 one full turn takes a second.
		rotation += rotateSpeed*Time.deltaTime;
		gameObject.transform.localRotation = Quaternion.Euler(0,0,rotation);
	}
}
