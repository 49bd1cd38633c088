/*
 * Fires each listed event when a 2D collider whose tag matches any activator tag enters; a null or
 * empty array on either side disables it.
 */
using UnityEngine;

public class EventTriggerVolume : MonoBehaviour {

    public _Event[] m_eventsToTrigger;
    public string[] m_activatorTags;

	void OnTriggerEnter2D (Collider2D other) {
        if (m_eventsToTrigger != null && m_eventsToTrigger.Length > 0 &&
            m_activatorTags != null && m_activatorTags.Length > 0)
        {
            foreach(string tag in m_activatorTags)
            {
                if (other.gameObject.tag == tag)
                {
                    foreach (_Event ev in m_eventsToTrigger)
                    {
                        ev.ActivateEvent();
                    }
                    // Stops after the first match so duplicate tags don't fire the events twice.
                    break;
                }
            }
        }
	}
}
