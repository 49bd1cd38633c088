/*
 * Counts lives, keeps them in PlayerPrefs and regenerates them through a timer queue. UseLives
 * spends one and, while below MAX_LIVES, calls AddLivesTimer, which queues one more life and
 * pushes m_fullRegenTime back one period. Update grants a life each time m_nextRegenTime passes
 * and refills to MAX_LIVES once m_fullRegenTime passes. Each queue change reschedules one local
 * notification at m_fullRegenTime. Infinite lives skip both spending and regeneration.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class LivesManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static LivesManager Instance;
	
    private int m_lives;
	
	public Action<int> LivesUpdated;
	
	[HideInInspector]
    public int MAX_LIVES = 25;
    private float m_livesRegenSpeed = 3;		//3 Minutes to regen a lives
	/// <summary>
	/// m_nextRegenTime is when the next queued life arrives and m_fullRegenTime when the last one
	/// does.
	/// </summary>
	public int m_livesQueued; 					//0 = No Queue
    public DateTime m_nextRegenTime;
    public DateTime m_fullRegenTime;
	/// <summary>
	/// Starts at -1 and is passed back into every CreateNotification call and into
	/// CancelNotification.
	/// </summary>
	int m_livesRefilledNotif = -1;
	

    public bool m_infiniteLives;

    public int GetLives()
    {
        return m_lives;
    }
	
	public bool HasLives()
	{
		return m_lives > 0 || m_infiniteLives;
	}
	
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void Start()
    {
		Load ();
    }
		
    private void OnEnable()
    {
        GameDataManager.GameConfigUpdated += GameConfigUpdated;
    }
    private void OnDisable()
    {
        GameDataManager.GameConfigUpdated -= GameConfigUpdated;
    }

    private void GameConfigUpdated()
    {
        
    }
    //Used for Debug & iAPs
    public void AddLives(int amount)
    {
        // There is no upper clamp, so 24 lives plus 5 gives 29; reaching MAX_LIVES clears the
        // queue.
        m_lives += amount;
		if(LivesUpdated != null)
			LivesUpdated(m_lives);
		
		if(m_lives >= MAX_LIVES)
			ClearLivesTimers();
		Save();
    }
	
	public bool IsFull()
	{
		return m_lives >= MAX_LIVES;
	}

    public bool UseLives()
    {
        // Returns true without spending a life, raising LivesUpdated or saving.
        if (m_infiniteLives)
            return true;
		
		if (HasLives())
        {		
            // This decrements the stored count and queues a regen timer while it stays under
            // MAX_LIVES.
            m_lives--;
			
			// For example 25 lives drop to 24, which queues one regen timer.
			if(m_lives < MAX_LIVES) 
				AddLivesTimer();
			
			
			if(LivesUpdated != null)
				LivesUpdated(m_lives);
			
			Save();
			
			return true;
        }
        return false;
    }
	
	
	public void Refill()
	{
		ClearLivesTimers();
		m_lives = MAX_LIVES;
		
		if(LivesUpdated != null)
				LivesUpdated(m_lives);
			
		Save();
	}

    /// <summary>
    /// Only the count and infinite flag are stored here; the timer methods store the dates and
    /// queue size.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("Lives", m_lives);
        PlayerPrefs.SetInt("iLives", Convert.ToInt32(m_infiniteLives));

        PlayerPrefs.Save();
    }
    public void Load()
    {
		// Missing dates default to now and missing lives to MAX_LIVES.
		string nextReStr = PlayerPrefs.GetString("nextRegenDate", System.DateTime.Now.ToString());
        m_nextRegenTime = DateTime.Parse(nextReStr);
		
		string fullReStr = PlayerPrefs.GetString("fullRegenDate", System.DateTime.Now.ToString());
        m_fullRegenTime = DateTime.Parse(fullReStr);
		
        m_livesQueued = PlayerPrefs.GetInt("livesQueued", 0);

        m_lives = PlayerPrefs.GetInt("Lives", MAX_LIVES);
		
		// Raised before m_infiniteLives is loaded.
		if(LivesUpdated != null)
			LivesUpdated(m_lives);
		
        m_infiniteLives = Convert.ToBoolean(PlayerPrefs.GetInt("iLives", 0));
		
		if(m_livesQueued > 0)
		{
			m_livesRefilledNotif = NotificationManager.Instance.CreateNotification("Your Lives have refilled and Super Jump boy is waiting!", m_fullRegenTime, m_livesRefilledNotif);
		}
		

        Debugger.Print("Next regen time = " + m_nextRegenTime);
        Debugger.Print("Full regen time = " + m_fullRegenTime);
    }

    void Update()
    {
        if (m_infiniteLives)
            return;

        if (m_livesQueued > 0)
        {
            // Once the full time passes, the whole queue is dropped and Refill sets MAX_LIVES in
            // one step.
            if (DateTime.Now > m_fullRegenTime)
            {
                m_livesQueued = 0;
                PlayerPrefs.SetInt("livesQueued", m_livesQueued);

                Instance.Refill();
            }
            else
            {
                TimeSpan timespan = DateTime.Now.Subtract(m_nextRegenTime);

                if (timespan.TotalMinutes > 0)
                {
                    m_livesQueued -= 1;

                    if (m_livesQueued >= 1)
                    {
                        // Carries overdue time forward: with 3-minute periods and 1 minute overdue
                        // the next life is due 1 minute from now; at 5 minutes overdue, nextWait
                        // stays 3 and the new time is still past, so the next frame grants
                        // another.
                        float nextWait = m_livesRegenSpeed;
                        if (nextWait > timespan.TotalMinutes)
                        {
                            nextWait -= (float)timespan.TotalMinutes;
                        }

                        m_nextRegenTime = m_nextRegenTime.AddMinutes(nextWait);
                        PlayerPrefs.SetString("nextRegenDate", m_nextRegenTime.ToString());
                    }

                    PlayerPrefs.SetInt("livesQueued", m_livesQueued);

                    // AddLives saves and clears the timers if this life reaches MAX_LIVES.
                    Instance.AddLives(1);

                    Debugger.Print("Next regen time = " + m_nextRegenTime);
                    Debugger.Print("Full regen time = " + m_fullRegenTime);
                }
            }
        }
    }
	
	public void AddLivesTimer()
	{
		// The first queued life starts a fresh period from now; later ones extend only the full
		// regen time.
		if(m_livesQueued <= 0)
		{
            m_livesQueued += 1;
            m_nextRegenTime = DateTime.Now.AddMinutes(m_livesRegenSpeed);
			m_fullRegenTime = m_nextRegenTime;
		} else
		{
			m_livesQueued += 1;
			m_fullRegenTime = m_fullRegenTime.AddMinutes(m_livesRegenSpeed);
		}
		
		PlayerPrefs.SetString("nextRegenDate", m_nextRegenTime.ToString());
        PlayerPrefs.SetString("fullRegenDate", m_fullRegenTime.ToString());
		
		PlayerPrefs.SetInt("livesQueued", m_livesQueued);
		
        PlayerPrefs.Save();
		
		m_livesRefilledNotif = NotificationManager.Instance.CreateNotification("Your Lives have refilled and Super Jump boy is waiting!", m_fullRegenTime, m_livesRefilledNotif);
		
		Debugger.Print("Next regen time = " + m_nextRegenTime);
        Debugger.Print("Full regen time = " + m_fullRegenTime);
	}
	
	public void RemoveLivesTimer()
	{
		// With more than one life queued the full time is pulled back one period; otherwise the
		// queue is cleared without rewriting the stored dates.
		if(m_livesQueued > 1)
		{
			m_livesQueued -= 1;
			m_fullRegenTime = m_fullRegenTime.AddMinutes(-m_livesRegenSpeed);
		} else
		{
			m_livesQueued = 0;
			ClearLivesTimers();
			
			return;
		}
		
		PlayerPrefs.SetString("nextRegenDate", m_nextRegenTime.ToString());
        PlayerPrefs.SetString("fullRegenDate", m_fullRegenTime.ToString());
		
		PlayerPrefs.SetInt("livesQueued", m_livesQueued);
		
        PlayerPrefs.Save();
		
		m_livesRefilledNotif = NotificationManager.Instance.CreateNotification("Your Lives have refilled and Super Jump boy is waiting!", m_fullRegenTime, m_livesRefilledNotif);
		
		Debugger.Print("Next regen time = " + m_nextRegenTime);
        Debugger.Print("Full regen time = " + m_fullRegenTime);
	}
	
	public TimeSpan GetNextRegenTime()
	{
		// Goes negative once the next regen time has passed.
		return m_nextRegenTime.Subtract(System.DateTime.Now);
	}
	
	public void ClearLivesTimers()
	{
		// Only the queue size is reset; the stored dates keep their values.
		m_livesQueued = 0;
		
		NotificationManager.Instance.CancelNotification(m_livesRefilledNotif);
		
		PlayerPrefs.SetInt("livesQueued", m_livesQueued);
		
        PlayerPrefs.Save();
	}
}
