using UnityEngine;

public class ResizePanelCamera : MonoBehaviour {
	// Use this for initialization
	void Awake () {
        // Ratio of the screen aspect to 4:3; 16:9 gives 1.333.
        float scale = ((float)Screen.width		/ Screen.height)	/ (4.0f/3.0f);
        

        Rect cameraRect = GetComponent<Camera>().rect;

		// The left edge shrinks on wider screens and the width always fills to the right edge.
		cameraRect.x = cameraRect.x * (1/scale);
        cameraRect.width = 1 - cameraRect.x;

        GetComponent<Camera>().rect = cameraRect;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
