/*
 * Counts nested input locks: the CanvasGroup stays non-interactable while any lock is held, and
 * extra unlocks clamp the count at zero instead of going negative.
 */
using UnityEngine;

[RequireComponent (typeof(CanvasGroup))]
public class UIManager : MonoBehaviour {

	public static UIManager Instance;

	private CanvasGroup m_canvasGroup;

	void Awake() {
		Instance = this;
		m_canvasGroup = GetComponent<CanvasGroup>();
	}

	void OnDestroy() {
		if(Instance == this)
			Instance = null;
	}

	int m_inputLockCount = 0;
	public bool InputLocked() { return m_inputLockCount > 0; }

	public void LockInput() {
		m_inputLockCount++;
		if(m_inputLockCount > 0 && m_canvasGroup.interactable) {
			m_canvasGroup.interactable = false;
		}
	}
	public void UnlockInput() {
		m_inputLockCount--;
		if(m_inputLockCount <= 0) {
			m_inputLockCount = 0;
			m_canvasGroup.interactable = true;
		}
	}

}
