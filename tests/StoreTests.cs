using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MelriLio_Enums;

public class StoreTests : TestWorld
{
    /// <summary>
    /// The managers object as the Loading scene holds it, with the alert dialog; characters 0 to 10
    /// (0 unlocked) as PurchaseHandler names them.
    /// </summary>
    static void BuildManagers(Action<GameObject> more)
    {
        EngineDriver.Build(() =>
        {
            GameObject managers = new GameObject("Managers", typeof(SoundManager), typeof(IAPManager), typeof(NotificationManager), typeof(CurrencyManager), typeof(AppManager));
            managers.AddComponent<CharacterManager>().m_characters = Enumerable.Range(0, 11).Select(i => new Character { m_charName = "Char " + i, m_unlockedByDefault = i == 0 }).ToArray();
            AlertManager alert = managers.AddComponent<AlertManager>();
            alert.m_dialog = new GameObject("Alert", typeof(RectTransform), typeof(Canvas));
            alert.m_titleText = Make<Text>("Title", typeof(RectTransform));
            alert.m_messageText = Make<Text>("Message", typeof(RectTransform));
            alert.m_buttonTemplate = Make<Button>("Button", typeof(RectTransform));
            Make<Text>("Label", typeof(RectTransform)).transform.SetParent(alert.m_buttonTemplate.transform);
            foreach (Component part in new Component[] { alert.m_titleText, alert.m_messageText, alert.m_buttonTemplate })
            {
                part.transform.SetParent(alert.m_dialog.transform);
            }
            more(managers);
        });
        EngineDriver.RunFrames(1);
    }

    static bool AlertShown()
    {
        return AlertManager.Instance.m_dialog.activeInHierarchy;
    }

    static void Press(string label)
    {
        AlertManager.Instance.m_dialog.GetComponentsInChildren<Button>().Single(b => b.name == label).onClick.Invoke();
    }

    [Fact]
    public void UnpaidPurchaseFailsWithAnAlertAndAPaidOneUnlocksAndAddsLives()
    {
        PlayerPrefs.SetInt("Lives", 5);
        BuildManagers(managers => managers.AddComponent<LivesManager>());
        List<string> results = new List<string>();
        Action<bool, PRODUCT_ID> result = (ok, id) => results.Add(ok + " " + id);
        Character ogre = CharacterManager.Instance.m_characters[2];

        IAPManager.Instance.Purchase((int)PRODUCT_ID.CHAR_OGRE, result);
        Assert.Equal(new[] { "False CHAR_OGRE" }, results);
        Assert.True(AlertShown());
        Assert.Equal("Purchase Failed", AlertManager.Instance.m_titleText.text);
        Assert.True(ogre.IsLocked());
        Assert.False(IAPManager.Instance.IsProcessingTransaction());
        Press("Ok");
        Assert.False(AlertShown());

        Unibill.Unibiller.TestPays = true;
        IAPManager.Instance.Purchase((int)PRODUCT_ID.CHAR_OGRE, result);
        IAPManager.Instance.Purchase((int)PRODUCT_ID.LIVES_20, result);
        Assert.Equal(new[] { "False CHAR_OGRE", "True CHAR_OGRE", "True LIVES_20" }, results);
        Assert.False(AlertShown());
        Assert.False(ogre.IsLocked());
        Assert.Equal(20, LivesManager.Instance.GetLives());
        Assert.True(IAPManager.Instance.HasPlayerMadePurchase());
    }

    [Fact]
    public void ComeBackCoinsMatchTheDaysAwayAndAreCollectedOnce()
    {
        PlayerPrefs.SetString("LastDayPlayed", DateTime.Now.Date.AddDays(-3).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        BuildManagers(managers => managers.GetComponent<NotificationManager>().m_comeBackNotifications = new[]
        {
            new NotificationManager.ComeBackNotification { m_numberOfDays = 1, m_coinsGranted = 10 },
            new NotificationManager.ComeBackNotification { m_numberOfDays = 3, m_coinsGranted = 50 },
            new NotificationManager.ComeBackNotification { m_numberOfDays = 7, m_coinsGranted = 200 }
        });

        NotificationManager.Instance.CollectCoins();
        Assert.Contains("50", AlertManager.Instance.m_messageText.text);
        Press("Not Now");
        Assert.Equal(0, CurrencyManager.Instance.GetCoins());
        NotificationManager.Instance.CollectCoins();
        Press("Collect!");
        Assert.Equal(50, CurrencyManager.Instance.GetCoins());
        NotificationManager.Instance.CollectCoins();
        Assert.False(AlertShown());
    }

    [Fact]
    public void CoinsAddedWithSaveAreOnDiskAndOthersAreNot()
    {
        EngineDriver.Build(() => Make<CurrencyManager>("Currency"));
        CurrencyManager.Instance.AddCoins(50, true);
        CurrencyManager.Instance.AddCoins(20, false);
        Assert.Equal(70, CurrencyManager.Instance.GetCoins());

        Restart();
        EngineDriver.Build(() => Make<CurrencyManager>("Currency"));
        Assert.Equal(50, CurrencyManager.Instance.GetCoins());
    }
}
