/*
 * Reference-counts requests for a shared background: the first Show plays its bring-in transition,
 * and only the Hide that drops the count to zero or below plays the dismiss transition.
 */
using UnityEngine;

[RequireComponent (typeof(TransitionManager))]
public class PanelBackground : MonoBehaviour {

	TransitionManager m_transMan;
	int m_showCount = 0;
	bool m_active = false;

	void Awake() {
		m_transMan = GetComponent<TransitionManager>();
	}

	public void Show() {
		m_showCount++;
		if(!m_active) {
			m_transMan.PlayTransition(TransitionPlacement.BringIn,()=>{});
			m_active = true;
		}
	}

	public void Hide() {
		m_showCount--;
		if(m_active && m_showCount <= 0) {
			m_transMan.PlayTransition(TransitionPlacement.Dismiss,()=>{});
			m_active = false;
		}
	}


}
