using UnityEngine;

/// <summary>
/// The coin balance, kept in PlayerPrefs under "Coins".
/// </summary>
public class CurrencyManager : MonoBehaviour
{
    public static CurrencyManager Instance;

    int m_coins;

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

            m_coins = PlayerPrefs.GetInt("Coins", 0);
        }
    }

    public int GetCoins()
    {
        return m_coins;
    }

    /// <summary>
    /// The new balance is always stored; it is written to disk only when save is true.
    /// </summary>
    public void AddCoins(int amount, bool save)
    {
        m_coins += amount;
        PlayerPrefs.SetInt("Coins", m_coins);

        if (save)
        {
            PlayerPrefs.Save();
        }

        Debugger.Print("Coins = " + m_coins);
    }
}
