/*
 * Sets up one level button on the map: number text, trophy, path piece fill and interactability
 * per LevelState. A current level with TempMapController.newLevel set animates its path piece
 * instead, then plays particles and a sound, enables the button and clears m_buttonPathing on the
 * map controller. Pressed passes the level number to SelectLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static MelriLio_Enums;
using System.Collections.Generic;

public class MapButton : MonoBehaviour
{
    public enum LevelState
    {
        Completed, //Need to draw on the path
        Current, //Fire particles where we are currently
        Locked //don't draw on the path here
    }

    public Image m_trophyGraphic;

    private int m_level;
    public Text m_levelText;

    public Sprite[] m_trophySprites;

    public Button m_button;

    public Image m_pathPiece;
    public ParticleSystem m_unlockParticles;

    public void SetLevelNumber(int num, LevelState state)
    {
        m_level = num;

        m_levelText.text = num.ToString();

        switch (state)
        {
            case LevelState.Completed:
                m_button.interactable = true;

                m_trophyGraphic.enabled = true;
                // The trophy earned for this level indexes m_trophySprites.
                m_trophyGraphic.sprite = m_trophySprites[GameStatistics.GetTrophyForLevel(num)];

                // The path piece is optional, so each fill is guarded by a null check.
                if (m_pathPiece != null)
                    m_pathPiece.fillAmount = 1;

                break;
            case LevelState.Current:

                if (!TempMapController.newLevel)
                {
                    if (m_pathPiece != null)
                        m_pathPiece.fillAmount = 1;
                    m_button.interactable = true;
                }
                else
                {
                    m_button.interactable = false;
                    StartCoroutine(NewPathFill());
                }

                m_trophyGraphic.enabled = false;

                break;

            case LevelState.Locked:

                if (m_pathPiece != null)
                    m_pathPiece.fillAmount = 0;

                m_trophyGraphic.enabled = false;
                m_button.interactable = false;
                break;
        }
    }

    private IEnumerator NewPathFill()
    {
        // Fills 250 units of the piece's width per second; a 500-wide piece takes 2 seconds.
        float fillRate = (250.0f / this.m_pathPiece.rectTransform.sizeDelta.x);

        while (m_pathPiece.fillAmount < 1)
        {
            m_pathPiece.fillAmount += fillRate * Time.deltaTime;
            // Clamped so the loop ends exactly at 1.
            if (m_pathPiece.fillAmount > 1.0f)
            {
                m_pathPiece.fillAmount = 1.0f;
            }
            yield return null;
        }

        m_unlockParticles.Play();
        m_button.interactable = true;
        SoundManager.Get().PlaySoundEffect(SFX.LEVELUNLOCKSTARS, false);

        TempMapController.Instance.m_buttonPathing = false;
    }

    public void Pressed()
    {
        TempMapController.Instance.SelectLevel(m_level, true);
    }
}
