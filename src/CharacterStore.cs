/*
 * Builds a carousel store of characters and keeps the name label, action button, info text and
 * achievement progress bar in step with whichever entry has focus. Start clones one entry per
 * character and subscribes to the carousel's focus event. BringIn refreshes every entry's lock
 * state and redraws the focused details, while Dismiss disables the list and hides the info panel.
 * Select_Pressed either selects an unlocked character or, for a locked purchasable one, locks UI
 * input and starts a purchase whose callback restores the screen and, on success, redraws.
 * ListFocusChanged is the only writer of m_focusedChar, which Select_Pressed reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterStore : BasePanel
{
    /// <summary>
    /// Prefab cloned once per character in Start; each clone stores the index of the character it
    /// shows.
    /// </summary>
    public CharacterStore_Entry m_characterEntry;
    public CarouselList m_characterList;

    public InfoPanel m_infoPanel;

    public Slider m_achiProgressBar;
    public Text m_achiProgressText;

    /// <summary>
    /// Index into CharacterManager.Instance.m_characters of the focused entry.
    /// </summary>
    int m_focusedChar;

    public Text m_nameText;
    public Button m_actionButton;
    public Text m_buttonText;

    /// <summary>
    /// This and m_loadingIcon are swapped while a purchase is pending, and swapped back by the
    /// purchase callback and by BringIn.
    /// </summary>
    public GameObject m_purchaseScreen;
    public GameObject m_loadingIcon;

    private void Start()
    {
        // Entries are added in character-array order, so carousel item i shows character i.
        for (int i = 0; i < CharacterManager.Instance.m_characters.Length; i++)
        {
            CharacterStore_Entry charEntry = Instantiate(m_characterEntry) as CharacterStore_Entry;
            charEntry.SetCharacter(i);
            m_characterList.AddItem(charEntry.gameObject);
        }

        m_characterList.FocusChanged += ListFocusChanged;

        // The list stays non-interactable until a manager-driven BringIn enables it.
        m_characterList.SetInteractable(false);
    }

    public override void BringIn(bool calledByManager)
    {
        base.BringIn(calledByManager);

        if (calledByManager)
        {
            m_purchaseScreen.SetActive(true);
            m_loadingIcon.SetActive(false);

            m_characterList.SetInteractable(true);

            // Each entry re-reads IsLocked from its character, so unlocks made while the panel was
            // away show up here.
            for (int i = 0; i < m_characterList.GetItemCount(); i++)
            {
                m_characterList.GetItem(i).GetComponent<CharacterStore_Entry>().UpdateEntryState();
            }

            // Called directly because opening the panel need not raise a focus change.
            ListFocusChanged();
        }
    }

    public override void Dismiss(bool calledByManager)
    {
        base.Dismiss(calledByManager);

        if (calledByManager)
        {
            m_characterList.SetInteractable(false);

            m_infoPanel.Dismiss();
        }
    }

    public override void BringInCompleteEvent()
    {
        base.BringInCompleteEvent();

        // The info panel only appears once the store's own bring-in has finished.
        m_infoPanel.BringIn();
    }

    public void Select_Pressed()
    {
        if (!CharacterManager.Instance.m_characters[m_focusedChar].IsLocked())
        {
            CharacterManager.Instance.SelectCharacter(m_focusedChar);
            if (TempMapController.Instance != null)
                TempMapController.Instance.CharacterChanged();
        } else
        {
            // Only Purchase characters go to the store; Achievement and AchievementOrPurchase
            // characters do nothing here, and ListFocusChanged also disables the button for them.
            if (CharacterManager.Instance.m_characters[m_focusedChar].m_unlockMethod == UnlockMethod.Purchase)
            {
                // Input stays locked until the callback runs, which unlocks it whether or not the
                // purchase succeeded.
                UIManager.Instance.LockInput();
                m_purchaseScreen.SetActive(false);
                m_loadingIcon.SetActive(true);

                IAPManager.Instance.Purchase((int)CharacterManager.Instance.m_characters[m_focusedChar].m_productID, (result, productID) =>
                    {
                        m_purchaseScreen.SetActive(true);
                        m_loadingIcon.SetActive(false);

                        UIManager.Instance.UnlockInput();

                        if (result)
                        {
                            // Refreshes the entry the carousel has focused when the callback runs,
                            // then redraws the details so an unlocked character shows Select.
                            m_characterList.GetFocusedItem().GetComponent<CharacterStore_Entry>().UpdateEntryState();

                            ListFocusChanged();
                        }
                    });
            }
        }
    }

    private void ListFocusChanged()
    {
        // Reads the character index from the focused carousel item rather than its position in the
        // list.
        m_focusedChar = m_characterList.GetFocusedItem().GetComponent<CharacterStore_Entry>().GetCharIndex();

        Character focusedChar = CharacterManager.Instance.m_characters[m_focusedChar];

        if (focusedChar.IsLocked())
        {
            switch (focusedChar.m_unlockMethod)
            {
                // Locked achievement characters hide their name as "???" and show the pre-award
                // description instead.
                case UnlockMethod.Achievement:
                    m_actionButton.interactable = false;
                    m_buttonText.text = "Achievement";
                    m_infoPanel.m_infoText.text = AchievementManager.Instance.GetAchievement(focusedChar.m_unlockAchievement).preAwardDesc;

                    AchievementManager.AchievementProgress progress = AchievementManager.Instance.GetAchievementProgress(focusedChar.m_unlockAchievement);
                    // The bar only appears when the achievement has a numeric target; for example
                    // current 3 and target 10 shows "3/10" with the slider at progress.percent.
                    if (progress.targetValue > 0)
                    {
                        m_achiProgressBar.gameObject.SetActive(true);
                        m_achiProgressBar.value = progress.percent;
                        m_achiProgressText.text = progress.currentValue.ToString() + "/" + progress.targetValue.ToString();
                    }
                    else
                    {
                        m_achiProgressBar.gameObject.SetActive(false);
                    }

                    m_nameText.text = "???";
                    break;

                case UnlockMethod.Purchase:
                m_actionButton.interactable = true;

                // The button text becomes the store's localized price for the character's product.
                m_buttonText.text = IAPManager.Instance.GetProduct((int)focusedChar.m_productID).localizedPriceString;
                m_infoPanel.m_infoText.text = string.Empty;

                m_nameText.text = CharacterManager.Instance.m_characters[m_focusedChar].m_charName;

                m_achiProgressBar.gameObject.SetActive(false);
                break;

                case UnlockMethod.AchievementOrPurchase:
                m_actionButton.interactable = false;
                m_buttonText.text = string.Empty;
                m_infoPanel.m_infoText.text = string.Empty;

                m_nameText.text = CharacterManager.Instance.m_characters[m_focusedChar].m_charName;

                m_achiProgressBar.gameObject.SetActive(false);
                break;

            }
        }
        else
        {
            // The button is disabled for the character already in use, so it cannot be reselected.
            if (CharacterManager.Instance.GetCurrentCharacter() == focusedChar)
            {
                m_actionButton.interactable = false;
            }
            else
            {
                m_actionButton.interactable = true;
            }

            // Only achievement-unlocked characters show their post-award description; others show
            // no info text.
            if (focusedChar.m_unlockMethod == UnlockMethod.Achievement)
            {
                m_infoPanel.m_infoText.text = AchievementManager.Instance.GetAchievement(focusedChar.m_unlockAchievement).postAwardDesc;
            }
            else
            {
                m_infoPanel.m_infoText.text = string.Empty;
            }

            m_achiProgressBar.gameObject.SetActive(false);

            m_buttonText.text = "Select";

            m_nameText.text = CharacterManager.Instance.m_characters[m_focusedChar].m_charName;
        }
    }

    private void Update()
    {

    }
}
