/*
 * Covers three UI pieces: UIManager's counted input lock with its CanvasGroup, a PanelManager
 * group stepping through its panels, and TransitionManager playing timed transitions with a
 * completion callback. Each test builds its objects with Make, then drives the engine by frames or
 * seconds and checks the resulting state.
 */
using System;
using UnityEngine;
using Xunit;

public class PanelTests : TestWorld
{
    [Fact]
    public void UIManagerCountsLocks()
    {
        UIManager ui = Make<UIManager>("UI");
        CanvasGroup group = ui.GetComponent<CanvasGroup>();
        ui.LockInput();
        ui.LockInput();
        ui.UnlockInput();
        // Locks are counted, so two locks and one unlock still leave input locked, and the
        // CanvasGroup stays non-interactable until the count reaches zero.
        Assert.True(ui.InputLocked());
        Assert.False(group.interactable);
        ui.UnlockInput();
        Assert.False(ui.InputLocked());
        Assert.True(group.interactable);
        // An unlock with no lock held is expected not to carry over, so the next single lock locks
        // again.
        ui.UnlockInput();
        ui.LockInput();
        Assert.True(ui.InputLocked());
        Assert.False(group.interactable);
    }

    [Fact]
    public void PanelGroupMovesOnAndIgnoresAnotherGroupsPanel()
    {
        BasePanel[] panels = new BasePanel[3];
        PanelGroup other = new PanelGroup { m_groupID = "other" };
        EngineDriver.Build(() =>
        {
            Make<UIManager>("UI");
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i] = Make<BasePanel>("Panel " + i, typeof(RectTransform));
            }
            other.m_panels = new[] { Make<BasePanel>("Elsewhere", typeof(RectTransform)) };
            Make<PanelManager>("Panels").m_panelGroups = new[] { new PanelGroup { m_groupID = "menu", m_panels = panels }, other };
        });
        EngineDriver.RunFrames(1);
        PanelGroup menu = PanelManager.Instance.GetPanelGroup("menu");
        // A panel counts as shown only when it is active and its Canvas is enabled.
        bool[] Shown() => Array.ConvertAll(panels, p => p.IsActive() && p.GetComponent<Canvas>().enabled);

        // A panel from the other group is expected to be ignored by the menu group.
        menu.TogglePanel(other.m_panels[0]);
        Assert.Equal(new[] { false, false, false }, Shown());
        panels[2].Toggle();
        // From panel 2, the last of three, moving on is expected to wrap round to panel 0.
        PanelManager.Instance.MoveToNextPanel("menu");
        Assert.Equal(new[] { true, false, false }, Shown());
        menu.NextPanel();
        Assert.Equal(new[] { false, true, false }, Shown());
        panels[1].Dismiss();
        Assert.Equal(new[] { false, false, false }, Shown());
    }

    [Fact]
    public void TransitionsFinishAndCallBackOnce()
    {
        TransitionManager manager = Make<TransitionManager>("Panel", typeof(RectTransform));
        manager.m_transitions[0].transitions.Add(new Transition { m_type = Transition.TransitionType.Translate, m_endVec2 = new Vector2(100f, 0f), m_time = 1f });
        manager.m_transitions[0].transitions.Add(new Transition { m_type = Transition.TransitionType.Fade, m_endValue = 1f, m_time = 0.5f, m_delay = 0.25f });
        CanvasGroup group = manager.GetComponent<CanvasGroup>();
        int calls = 0;

        manager.PlayTransition(TransitionPlacement.BringIn, () => calls++);
        EngineDriver.RunSeconds(0.5f);
        Assert.True(manager.IsTransitioning());
        // Halfway through the 1 s translate, x is near 50. The fade is delayed 0.25 s, so it is
        // 0.25 s into its 0.5 s and alpha is near 0.5.
        Assert.Equal(50f, manager.transform.localPosition.x, 1f);
        Assert.Equal(0.5f, group.alpha, 0.05f);
        Assert.Equal(0, calls);
        EngineDriver.RunSeconds(0.6f);
        Assert.False(manager.IsTransitioning());
        Assert.Equal(new Vector3(100f, 0f, 0f), manager.transform.localPosition);
        Assert.Equal(1f, group.alpha);
        EngineDriver.RunSeconds(0.5f);
        Assert.Equal(1, calls);

        // Only the first transition list was filled, and Dismiss is expected to call back at once
        // without transitioning.
        manager.PlayTransition(TransitionPlacement.Dismiss, () => calls++);
        Assert.Equal(2, calls);
        Assert.False(manager.IsTransitioning());

        // m_unscaledTime is set so that the transition still runs while the time scale is 0,
        // finishing within 1.1 s.
        manager.m_unscaledTime = true;
        Time.timeScale = 0f;
        group.alpha = 0f;
        manager.PlayTransition(TransitionPlacement.BringIn, () => calls++);
        EngineDriver.RunSeconds(1.1f);
        Assert.Equal(3, calls);
        Assert.Equal(1f, group.alpha);
    }
}
