/*
 * Animates one property from a start value to an end value over m_time seconds after m_delay,
 * eased through Tweener. A Transition moves localPosition, scales localScale or fades the
 * CanvasGroup alpha, and UpdateTransition returns true once it has reached the end value.
 * TransitionManager holds two collections indexed by TransitionPlacement. PlayTransition copies
 * the chosen collection into the active list, resets the clock and stores the completion callback.
 * Update advances the clock with scaled or unscaled time, steps every active transition, drops
 * finished ones and, when none remain, clears the flag and runs the callback once. Playing again
 * replaces the active list and any pending callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Transition
{
    public Tweener.Type m_easing;
    public TransitionType m_type;
	
	public Vector2 m_startVec2;
	public Vector2 m_endVec2;
	public float m_startValue;
	public float m_endValue;
	public Color m_startColor;
	public Color m_endColor;
	public float m_time;
	public float m_delay = 0;

	public enum TransitionType {
		Translate,
		Scale,
		Fade,
	}

	private Vector3 currentVec3;

	/// <summary>
	/// time is the total elapsed since the transition set started. Example: with m_delay 0.5 and
	/// time 0.3 the remainder is -0.2, so nothing changes and false is returned.
	/// </summary>
	public bool UpdateTransition(RectTransform transform, CanvasGroup canvasGroup, float time) {
		switch(m_type) {
		 case TransitionType.Translate:
			time -= m_delay;
			if (time >= 0) {  
				if(time >= m_time) {
					time = m_time;
					transform.localPosition = m_endVec2;
					return true;
				} else {
					// Tweening the range 0 to 1 gives an eased fraction used to interpolate; a
					// fraction of 0.5 puts the position halfway.
					float t = Tweener.Tween(m_easing, time, 0, 1, m_time, 0, 0);
					transform.localPosition = m_startVec2 + (m_endVec2 - m_startVec2) *t;
					return false;
				}
			} else {
				return false;
			}
		 case TransitionType.Scale:
			time -= m_delay;
			if (time >= 0) {  
				if(time > m_time) {
					time = m_time;
					transform.localScale = m_endVec2;
					return true;
				} else {
					float t = Tweener.Tween(m_easing, time, 0, 1, m_time, 0, 0);
					transform.localScale = m_startVec2 + (m_endVec2 - m_startVec2) *t;
					return false;
				}
			} else {
				return false;
			}
		 case TransitionType.Fade:
			time -= m_delay;
			if (time >= 0) {  
				if(time > m_time) {
					time = m_time;
					canvasGroup.alpha = m_endValue;
					return true;
				} else {
					float t = Tweener.Tween(m_easing, time, 0, 1, m_time, 0, 0);
					canvasGroup.alpha = m_startValue + (m_endValue - m_startValue) *t;
					return false;
				}
			} else {
				return false;
			}
		}
		// A type not handled above counts as finished.
		return true;
	}
		
}

[RequireComponent (typeof(CanvasGroup))]
public class TransitionManager : MonoBehaviour {

    [Serializable]
    public class TransitionCollection
    {
        public List<Transition> transitions = new List<Transition>();
    }
    
    [HideInInspector]
	public TransitionCollection[] m_transitions = new TransitionCollection[2];

	public bool m_unscaledTime = false;
	bool m_bIsTransitioning = false;
	public bool IsTransitioning() { return m_bIsTransitioning; }
	float m_activeTime = 0;
    
	List<Transition> m_activeTransitions = new List<Transition>();

	RectTransform m_transform;
	CanvasGroup m_canvasGroup;

	void Awake() {
		m_transform = GetComponent<RectTransform>();
		m_canvasGroup = GetComponent<CanvasGroup>();
	}

	public void PlayTransition(TransitionPlacement placement, System.Action TransitionComplete) {
		if(m_transitions[(int)placement].transitions.Count > 0 ){
			// A copy, so removing finished entries leaves the configured collection intact for
			// later plays.
			m_activeTransitions = new List<Transition>(m_transitions[(int)placement].transitions);
			m_bIsTransitioning = true;
			m_activeTime = 0;
			TransitionCompleteEvent = TransitionComplete;
		} else {
			// With no transitions configured, the callback runs immediately and the transitioning
			// flag is left unchanged.
			if(TransitionComplete != null)
				TransitionComplete();
			Debug.LogWarning("No Transition exists on panel: " + gameObject.name + " for placement: ");
		}
	}

	private System.Action TransitionCompleteEvent;
	// Update is called once per frame
	void Update () {
        if (m_bIsTransitioning) {
			if(m_unscaledTime) {
				m_activeTime += Time.unscaledDeltaTime;
			} else {
				m_activeTime += Time.deltaTime;
			}
			for(int i = 0; i < m_activeTransitions.Count; i++) {
                if (m_activeTransitions[i].UpdateTransition(m_transform, m_canvasGroup, m_activeTime))
                {
                    m_activeTransitions.RemoveAt(i);
					// Steps back after RemoveAt so the element that moved into slot i is not
					// skipped.
					i--;
                }
            }
            if(m_activeTransitions.Count == 0) {
                m_bIsTransitioning = false;
                if(TransitionCompleteEvent != null) {
					TransitionCompleteEvent();
					// Cleared so the callback runs only once per play.
					TransitionCompleteEvent = null;
				}
            }
		}
	}
}
