/*
 * Keeps at most one panel visible per group, tracked by its array index. Showing a panel first
 * hides the group's active one, plays the optional in or out sound, and pairs each panel show or
 * hide with one background Show or Hide so the background's count stays balanced. PanelManager is
 * a static-instance registry. At Start it passes every panel its group and array position, and it
 * looks groups up by ID or by member panel.
 */
using UnityEngine;

[System.Serializable]
public class PanelGroup
{
	public string m_groupID;
	public BasePanel[] m_panels;
	public PanelBackground m_background;
	public bool m_playTransitionSound;
	public MelriLio_Enums.SFX m_inSound;
	public MelriLio_Enums.SFX m_outSound;
	
	[HideInInspector]
	public int m_activePanelIndex = -1;

	public bool IsPanelActive() { return m_activePanelIndex >= 0; }

	/// <summary>
	/// Wraps to the first panel after the last. With nothing active (-1) it shows panel 0; with
	/// three panels and index 2 active it shows panel 0.
	/// </summary>
	public void NextPanel() {
		int index = m_activePanelIndex + 1;
		if(index >= m_panels.Length) {
			index = 0;
		}
		ShowPanel(m_panels[index]);
	}
	public void TogglePanel(BasePanel panel) {
		// Panels from another group are ignored, so one group never hides or shows another group's
		// panels.
		if(panel.GetParentGroup() != this)
			return;

		Debugger.Print("Toggling Panel " + panel.gameObject.name);
		if(panel.GetGroupIndex() == m_activePanelIndex) {					
			HidePanel(panel);
		} else {
			ShowPanel(panel);
		}
	}
	public void ShowPanel(BasePanel panel) {
		Debugger.Print(m_activePanelIndex);
		if(m_activePanelIndex >= 0) {
			if(m_activePanelIndex != panel.GetGroupIndex()) {
				HidePanel(m_panels[m_activePanelIndex]);
			} else {	
				// Showing the panel that is already active does nothing, so the background is not
				// asked to Show twice.
				return;
			}
		}
		if(m_playTransitionSound) {
			SoundManager.Get().PlaySoundEffect(m_inSound, false);
		}
		panel.BringIn(true);
		if(m_background != null) {
			m_background.Show();	
		}
		m_activePanelIndex = panel.GetGroupIndex();
		
	}
	public void HidePanel(BasePanel panel) {
		
		// Only the active panel is hidden; any other panel is ignored, which keeps background Hide
		// calls matched to earlier Shows.
		if(m_activePanelIndex == panel.GetGroupIndex()) {	
			if(m_playTransitionSound) {
				SoundManager.Get().PlaySoundEffect(m_outSound, false);
			}
			panel.Dismiss(true);
			if(m_background != null) {
				m_background.Hide();
			}
			m_activePanelIndex = -1;
		}
	}
}

public class PanelManager : MonoBehaviour {

	public static PanelManager Instance;

	public PanelGroup[] m_panelGroups;

	void Awake(){
		Instance = this;
	}

	void Start() {
		foreach(PanelGroup group in m_panelGroups) {
			group.m_activePanelIndex = -1;
			for(int i = 0; i < group.m_panels.Length; i++) {
				// Each panel learns its group and array position, which the index checks in
				// PanelGroup compare against m_activePanelIndex.
				group.m_panels[i].SetParentGroup(group, i);
			}
			if(group.m_background != null && group.m_activePanelIndex >= 0) {
				group.m_background.Show();
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
	}
	public void MoveToNextPanel(string groupID) {
		PanelGroup group = GetPanelGroup(groupID);
		group.NextPanel();
	}
	public PanelGroup GetPanelGroup(string id) {
		foreach(PanelGroup group in m_panelGroups) {
			// Returns the first group in array order with this ID, or null if none matches.
			if(group.m_groupID == id) {
				return group;	
			}	
		}
		return null;
	}
	public PanelGroup GetGroupContainingPanel(BasePanel panel) {
		foreach(PanelGroup group in m_panelGroups) {
			foreach(BasePanel gPanel in group.m_panels) {
				if(gPanel == panel) {
					return group;
				}
			}
		}
		return null;
	}
}
