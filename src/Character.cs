using System;
using UnityEngine;
using static MelriLio_Enums;

/// <summary>
/// A playable character. Unlocks are kept in PlayerPrefs under the character's name; the map
/// animator is loaded from the resource at m_mapAnimatorPath while the map is open.
/// </summary>
[Serializable]
public class Character
{
    public string m_charName;
    public Sprite m_defaultSprite;
    public string m_mapAnimatorPath;
    public RuntimeAnimatorController m_mapAnimator;

    public UnlockMethod m_unlockMethod;
    public Achievement m_unlockAchievement;
    public PRODUCT_ID m_productID;
    public bool m_unlockedByDefault = false;

    public bool IsLocked()
    {
        return !m_unlockedByDefault && PlayerPrefs.GetInt(UnlockKey(), 0) == 0;
    }

    /// <summary>
    /// The unlock is always stored; it is written to disk only when save is true.
    /// </summary>
    public void Unlock(bool save)
    {
        PlayerPrefs.SetInt(UnlockKey(), 1);

        if (save)
        {
            PlayerPrefs.Save();
        }

        Debugger.Print("Unlocked character " + m_charName);
    }

    string UnlockKey()
    {
        return "CharUnlocked_" + m_charName;
    }
}
