/*
 * Builds the achievements list once at start, creating one row per achievement and adding it to
 * the scroll list.
 */
using UnityEngine;

using static MelriLio_Enums;

public class AchievementsPanel : BasePanel {
    public ScrollList m_achievementList;

    public AchievementsList_Entry m_entryPrefab;

	// Use this for initialization
	void Start () {
        for (int i = 0; i < AchievementManager.Instance.m_achievements.Length; ++i)
        {
            AchievementsList_Entry entry = Instantiate(m_entryPrefab) as AchievementsList_Entry;

            // Index i is cast to the Achievement enum, so row order follows the enum's numeric
            // values.
            entry.SetAchievement(AchievementManager.Instance.GetAchievement((MelriLio_Enums.Achievement)i));

            m_achievementList.AddItem(entry.gameObject);
        }
	}
}
