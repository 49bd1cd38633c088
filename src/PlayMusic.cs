using UnityEngine;

public class PlayMusic : MonoBehaviour {

    public MelriLio_Enums.SFX m_musicID;


	// Use this for initialization
	void Start () 
    {
        // Runs once when the object starts; nothing here stops or restarts it.
        SoundManager.Get().PlayMusic(m_musicID);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
