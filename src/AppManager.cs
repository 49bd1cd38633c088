using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The app's clock and day tracking. At start it compares today with the last day of play stored
/// in PlayerPrefs and raises DayHasChanged when that day is earlier.
/// </summary>
public class AppManager : MonoBehaviour
{
    public static AppManager Instance;

    public static event Action<DateTime, int> DayHasChanged;

    const string LAST_DAY_KEY = "LastDayPlayed";
    const string DAY_FORMAT = "yyyy-MM-dd";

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
        }
    }

    void Start()
    {
        DateTime today = GetSyncTime().Date;
        string lastDayText = PlayerPrefs.GetString(LAST_DAY_KEY, string.Empty);

        PlayerPrefs.SetString(LAST_DAY_KEY, today.ToString(DAY_FORMAT, CultureInfo.InvariantCulture));
        PlayerPrefs.Save();

        DateTime lastDay;
        if (DateTime.TryParseExact(lastDayText, DAY_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastDay) && lastDay < today)
        {
            int daysPassed = (today - lastDay).Days;
            Debugger.Print("Days since last play = " + daysPassed);

            if (DayHasChanged != null)
            {
                DayHasChanged(today, daysPassed);
            }
        }
    }

    public DateTime GetSyncTime()
    {
        return DateTime.Now;
    }
}
