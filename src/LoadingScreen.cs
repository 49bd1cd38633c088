/*
 * Static Show and Hide calls for one loading panel, backed by a shared counter, so nested loads
 * keep the panel and the input lock in place.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	public BasePanel m_panel;

	private static int m_loadingCount = 0;
	private static bool m_active = false;
	private static LoadingScreen Instance;

	void Awake ()
	{
		Instance = this;	
	}
	
	public static void Show()
	{
		if (Instance == null)
			return;

		m_loadingCount++;
		if (m_active == false)
		{
			UIManager.Instance.LockInput();
			Instance.m_panel.BringIn();
			m_active = true;
		}
	}
	
	public static void Hide()
	{
		if (Instance == null)
			return;

		// Example: two Show calls then one Hide leave the count at 1, so the panel stays; the
		// second Hide dismisses it and unlocks input.
		m_loadingCount--;
		if(m_active == true && m_loadingCount <= 0)
		{
			UIManager.Instance.UnlockInput();
			Instance.m_panel.Dismiss();
			m_active = false;
		}
	}
}
