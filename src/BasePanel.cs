/*
 * Base for UI panels that belong to a PanelGroup and animate in and out through a
 * TransitionManager. Calls with calledByManager false are handed to the group. The true path locks
 * UI input, plays the transition, and on completion unlocks input, raises the BringInComplete or
 * DismissComplete callback, and updates m_bActive and the canvas. SetParentGroup relies on the
 * canvas cached in Awake, so Awake must run first.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(TransitionManager))]
[RequireComponent(typeof(Canvas))]

public class BasePanel : MonoBehaviour {
    //id of the queue
    protected int m_queueID;

    static protected int     PanelsQueued = 0;

    //Disable unused panels, group handler sets sort, BasePanel sets other properties
    public bool m_hideInactive = true; 
	
	protected PanelGroup     m_parentGroup;
    protected int            m_panelIndex;

    public bool m_startActive;

    protected bool m_bActive;

	public System.Action BringInComplete;
	public System.Action DismissComplete;

    [HideInInspector]
    public Canvas m_canvas;

    TransitionManager m_transitionManager;

    public virtual void Awake()
	{
        m_transitionManager = GetComponent<TransitionManager>();
        m_canvas = GetComponent<Canvas>();
	}

    public virtual PanelGroup GetParentGroup()
    {
        if(m_parentGroup != null)
        {
            return m_parentGroup;
        }

        Debug.LogError(name + " has not been assigned to a panel group");

        return null;
    }

    public virtual int GetGroupIndex()
    {
        return m_panelIndex;
    }

    public virtual void SetParentGroup(PanelGroup parent, int index)
    {
        m_parentGroup = parent;
        m_panelIndex = index;

        


        //set start active and inactive states
        if (m_startActive)
        {
            //count active panels & set as current if we're the only panel in there
            if (m_parentGroup.m_activePanelIndex >= 0)
            {
                // Reached when an earlier panel already claimed the group's active index, since a
                // non-negative value marks it taken; this panel's canvas is left as it was.
                Debug.LogWarning("Multiple panels in same group set to start active, Group ID: " + m_parentGroup.m_groupID);
            }
            else
            {
                m_parentGroup.m_activePanelIndex = index;

                if (m_hideInactive)
                {
                    m_canvas.enabled = true;
                }
            }
        }
        else if (m_hideInactive)
        {
            // Panels that don't start active are hidden at registration and stay invisible until
            // brought in.
            m_canvas.enabled = false;
        }
    }

    //Bring a panel into view
    public void BringIn()
    {
        m_parentGroup.ShowPanel(this);
    }

    public virtual void BringIn(bool calledByManager)
	{
        //we want to be the only panel in the group who's enabled
        if (!calledByManager)
        {
            m_parentGroup.ShowPanel(this);
            return;
        }

        if (m_hideInactive)
        {
            m_canvas.enabled = true;
        }

        // m_bActive turns true at the start of the bring-in, not when it ends, so IsActive reports
        // true throughout the transition.
        m_bActive = true;

        // Input stays locked from here until BringInCompleteEvent runs at the end of the
        // transition.
        UIManager.Instance.LockInput();

        m_transitionManager.PlayTransition(TransitionPlacement.BringIn, () => { BringInCompleteEvent(); });
    }

    /// <summary>
    /// Overrides must call the base so input is unlocked and the BringInComplete callback fires.
    /// </summary>
    public virtual void BringInCompleteEvent()
    {
        UIManager.Instance.UnlockInput();
        if(BringInComplete != null)
		{
			BringInComplete();
		}
    }

    public virtual void Dismiss(bool calledByManager)
	{
		if(!calledByManager)
		{
            m_parentGroup.HidePanel(this);
            return;
		}

        UIManager.Instance.LockInput();

        // m_bActive and the canvas change only in DismissCompleteEvent, so the panel still counts
        // as active and visible while the dismiss transition plays.
        m_transitionManager.PlayTransition(TransitionPlacement.Dismiss, () => { DismissCompleteEvent(); });
	}

    public virtual void DismissCompleteEvent()
    {
        UIManager.Instance.UnlockInput();

        if (DismissComplete != null)
        {
            DismissComplete();
        }

        m_bActive = false;

        if (m_hideInactive)
        {
            m_canvas.enabled = false;
        }
    }

    public virtual void Dismiss()
    {
        Dismiss(false);
    }
	
    public void Toggle()
    {
        if(m_parentGroup != null)
        {
            m_parentGroup.TogglePanel(this);
        }
        else
        {
            Debug.LogWarning("Panel has no parent group " + name);
        }
    }

    public bool IsTransitioning()
    {
        return m_transitionManager.IsTransitioning();
    }

    public bool IsActive()
    {
        return m_bActive;
    }
}
