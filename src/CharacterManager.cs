/*
 * Keeps the character list and the selected index for the game's lifetime, restoring the index
 * from PlayerPrefs and saving it on each selection. Map animator controllers are loaded from
 * Resources on demand and released together, so calls to LoadMapControllers are paired with
 * UnloadMapControllers.
 */
using System;
using UnityEngine;

/// <summary>
/// The characters and the selected one, whose index is kept in PlayerPrefs. PurchaseHandler
/// unlocks characters by their index in m_characters.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    public static CharacterManager Instance;

    public Character[] m_characters;

    int m_currentCharacter;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            // With no saved key the first character is selected; the stored index is used as is by
            // GetCurrentCharacter.
            m_currentCharacter = PlayerPrefs.GetInt("SelectedCharacter", 0);
        }
    }

    public void SelectCharacter(int index)
    {
        m_currentCharacter = index;

        PlayerPrefs.SetInt("SelectedCharacter", index);
        PlayerPrefs.Save();

        Debugger.Print("Selected character " + m_characters[index].m_charName);
    }

    public void SelectCharacter(Character character)
    {
        SelectCharacter(Array.IndexOf(m_characters, character));
    }

    public Character GetCurrentCharacter()
    {
        return m_characters[m_currentCharacter];
    }

    public void LoadMapControllers()
    {
        foreach (Character character in m_characters)
        {
            // Gives null when the path finds nothing or the asset is not a
            // RuntimeAnimatorController.
            character.m_mapAnimator = Resources.Load(character.m_mapAnimatorPath) as RuntimeAnimatorController;
        }
    }

    public void UnloadMapControllers()
    {
        foreach (Character character in m_characters)
        {
            character.m_mapAnimator = null;
        }

        // References are cleared first so the controllers count as unused and can be freed.
        Resources.UnloadUnusedAssets();
    }
}
