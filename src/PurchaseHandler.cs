/*
 * Grants the reward for a completed purchase by product ID, either unlocking a character or adding
 * lives; IDs not listed in the switch grant nothing.
 */
using UnityEngine;

using static MelriLio_Enums;

public static class PurchaseHandler
{
    /// <summary>
    /// Holds no state of its own, but reaches CharacterManager and LivesManager through their
    /// Instance fields, which must already exist when it is called.
    /// </summary>
    public static void ProcessPurchase(PRODUCT_ID pID)
    {
        switch (pID)
        {
            case PRODUCT_ID.CHAR_ACTRESS:
                // Characters are unlocked by fixed slot in CharacterManager's array, so reordering
                // that array changes which character each product grants.
                CharacterManager.Instance.m_characters[8].Unlock(true);
            break;
            case PRODUCT_ID.CHAR_CHICKENMAN:
                CharacterManager.Instance.m_characters[9].Unlock(true);
            break;
            case PRODUCT_ID.CHAR_DRACULA:
                CharacterManager.Instance.m_characters[4].Unlock(true);
            break;
            case PRODUCT_ID.CHAR_DRAGONMAN:
                CharacterManager.Instance.m_characters[10].Unlock(true);
            break;
            case PRODUCT_ID.CHAR_ELSIE:
                CharacterManager.Instance.m_characters[6].Unlock(true);
            break;
            case PRODUCT_ID.CHAR_MRPOTATO:
                CharacterManager.Instance.m_characters[7].Unlock(true);
            break;
            case PRODUCT_ID.CHAR_OGRE:
                CharacterManager.Instance.m_characters[2].Unlock(true);
            break;
            case PRODUCT_ID.CHAR_POPSTAR:
                CharacterManager.Instance.m_characters[5].Unlock(true);
            break;
            case PRODUCT_ID.CHAR_WILLY:
                CharacterManager.Instance.m_characters[3].Unlock(true);
            break;
            case PRODUCT_ID.LIVES_20:
                // Lives amounts are literals in each case, so changing what a lives product grants
                // means editing the count here.
                LivesManager.Instance.AddLives(15);
            break;
            case PRODUCT_ID.LIVES_50:
                LivesManager.Instance.AddLives(30);
            break;
            case PRODUCT_ID.LIVES_100:
                LivesManager.Instance.AddLives(60);
            break;
            case PRODUCT_ID.LIVES_150:
                LivesManager.Instance.AddLives(150);
            break;
            case PRODUCT_ID.LIVES_200:
                LivesManager.Instance.AddLives(400);
            break;
        }
    }
}
