/*
 * Fills one achievement row from an achievement's data, switching its text, colors, background and
 * progress bar between the awarded and not-awarded looks.
 */
using UnityEngine;

using UnityEngine.UI;

public class AchievementsList_Entry : MonoBehaviour {
    public Image m_progressBar;
    public Text m_achiName;
    public Text m_achiState;
    public Image m_background;
    public Text m_percentText;

    public Image [] m_achiIconImages;

    Color m_notAwardedTextColor = new Color(0.251f, 0.102f, 0.094f);
    Color m_awardedTextColor = new Color(0.588f, 0.424f, 0.231f);

    public void SetAchievement(AchievementManager.AchievementInfo achi)
    {
        foreach (Image image in m_achiIconImages)
        {
            image.sprite = achi.icon;
        }

        if(achi.awarded)
        {
            m_progressBar.fillAmount = 1.0f;
            m_percentText.text = string.Empty;

            m_achiName.text = achi.Name.ToUpper();
            m_achiState.text = achi.postAwardDesc.ToUpper();

            m_achiName.color = m_awardedTextColor;
            m_achiState.color = m_awardedTextColor;

            // The white versus grey background, together with the two text colors, is what
            // visually separates awarded rows from pending ones.
            m_background.color = Color.white;
        }
        else
        {
            // Progress arrives from the manager as a 0 to 1 fraction and the label floors it, so
            // 0.456 fills 45.6% of the bar but reads 45%.
            m_progressBar.fillAmount = AchievementManager.Instance.GetAchievementProgress(achi.ID).percent;
            m_percentText.text = Mathf.Floor(m_progressBar.fillAmount * 100).ToString() + "%";

            m_achiName.text = achi.Name.ToUpper();
            m_achiState.text = achi.preAwardDesc.ToUpper();

            m_achiName.color = m_notAwardedTextColor;
            m_achiState.color = m_notAwardedTextColor;

            m_background.color = Color.grey;
        }
    }
}
