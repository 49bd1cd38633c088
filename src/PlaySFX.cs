using UnityEngine;

public class PlaySFX : MonoBehaviour {

    public MelriLio_Enums.SFX m_sfxID;
    public bool m_loop = false;
    public bool m_is3D = false;

	// Use this for initialization
	void Start () {
        // Played once when the object starts, with m_loop passed through.
        SoundManager.Get().PlaySoundEffect(m_sfxID, m_loop);
        Debugger.Print("PLAY");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
