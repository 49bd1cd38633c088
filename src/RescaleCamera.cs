using UnityEngine;

public class RescaleCamera : MonoBehaviour {
	// Use this for initialization
	void Awake () {
        // Scales a 5.5 size at 4:3 (height/width 0.75) by the aspect ratio; a 16:9 landscape
        // screen gives about 4.13.
        float cameraSize = 5.5f * (((float)Screen.height / Screen.width) / 0.75f);

        GetComponent<Camera>().orthographicSize = cameraSize;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
