/*
 * Shows completed achievements one at a time as a toast. The completion event appends each
 * achievement to a queue. Whenever the panel is inactive, Update takes the oldest entry into the
 * icon and name and brings the panel in. Once the bring-in finishes, a coroutine waits m_showTime
 * seconds and then dismisses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievementToast : BasePanel {
    List<AchievementManager.AchievementInfo> m_achQueue;

    public Image m_achiIcon;
    public Text m_achiName;

    public float m_showTime = 2.0f;

    void OnEnable()
    {
        AchievementManager.Instance.AchievementCompletedEvent += QueueAchievement;
    }

    void OnDisable()
    {
        AchievementManager.Instance.AchievementCompletedEvent -= QueueAchievement;
    }

    public override void Awake()
    {
        base.Awake();

        m_achQueue = new List<AchievementManager.AchievementInfo>();
    }

    void QueueAchievement(AchievementManager.AchievementInfo achi)
    {
        m_achQueue.Add(achi);
    }

    void Update()
    {
        // BasePanel keeps m_bActive true until the dismiss transition finishes, so a queued
        // achievement waits until the previous toast has fully left.
        if(m_bActive == false)
        {
            if(m_achQueue.Count > 0)
            {
                m_achiIcon.sprite = m_achQueue[0].icon;
                m_achiName.text = m_achQueue[0].Name.ToUpper();

                BringIn();
                m_achQueue.RemoveAt(0);
            }
        }
    }

    public override void BringInCompleteEvent()
    {
        base.BringInCompleteEvent();

        StartCoroutine(DelayedDismiss());
    }

    IEnumerator DelayedDismiss()
    {
        yield return new WaitForSeconds(m_showTime);

        Dismiss();
    }
}
