/*
 * Runs purchases and the come-back coins offer against the managers that the Loading scene
 * creates, answering alert dialogs by pressing their buttons by name. StartManagers registers the
 * scenes, loads Loading and runs one frame, and AlertShown and Press reach the AlertManager's
 * dialog.
 */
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
    /// The persistent managers and the alert dialog, as the host's first Loading scene makes them.
    /// </summary>
    static void StartManagers()
    {
        Scenes.Register();
        EngineDriver.LoadFirstScene("Loading");
        EngineDriver.RunFrames(1);
    }

    static bool AlertShown()
    {
        return AlertManager.Instance.m_dialog.activeInHierarchy;
    }

    static void Press(string label)
    {
        // Single throws unless exactly one button in the dialog has that name.
        AlertManager.Instance.m_dialog.GetComponentsInChildren<Button>().Single(b => b.name == label).onClick.Invoke();
    }

    [Fact]
    public void APaidPurchaseUnlocksTheCharacterAndAddsLives()
    {
        PlayerPrefs.SetInt("Lives", 10);
        StartManagers();
        List<string> results = new List<string>();
        Action<bool, PRODUCT_ID> result = (ok, id) => results.Add(ok + " " + id);
        Character ogre = CharacterManager.Instance.m_characters[2];

        Unibill.Unibiller.TestPays = true;
        IAPManager.Instance.Purchase((int)PRODUCT_ID.CHAR_OGRE, result);
        IAPManager.Instance.Purchase((int)PRODUCT_ID.LIVES_20, result);
        // Both purchases are expected to report success, in order, with no alert shown.
        Assert.Equal(new[] { "True CHAR_OGRE", "True LIVES_20" }, results);
        Assert.False(AlertShown());
        Assert.False(ogre.IsLocked());
        // Starting from 10 lives, adding 20 is expected to leave 25, both in the manager and in
        // PlayerPrefs.
        Assert.Equal(25, LivesManager.Instance.GetLives());
        Assert.Equal(25, PlayerPrefs.GetInt("Lives"));
        Assert.True(IAPManager.Instance.HasPlayerMadePurchase());
    }

    [Fact]
    public void DeclinedComeBackCoinsStayOnOffer()
    {
        // The last day played is set to three days ago, written as yyyy-MM-dd in the invariant
        // culture.
        PlayerPrefs.SetString("LastDayPlayed", DateTime.Now.Date.AddDays(-3).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        StartManagers();

        NotificationManager.Instance.CollectCoins();
        Press("Not Now");
        Assert.False(AlertShown());
        // Declining closes the dialog without giving coins, and the next CollectCoins offers them
        // again.
        Assert.Equal(0, CurrencyManager.Instance.GetCoins());
        NotificationManager.Instance.CollectCoins();
        Press("Collect!");
        Assert.Equal(150, CurrencyManager.Instance.GetCoins());
    }
}
