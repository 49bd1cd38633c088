/*
 * Persistent singleton that owns the local player's SocialUser and the friends list and gates the
 * Facebook login flow. Start creates the player, calls SetAsPlayer on it and tries to log in if a
 * saved session exists. Login refuses while loading and asks about logging out when already logged
 * in. Otherwise it shows the loading panel and starts the login coroutine, but only if the device
 * reports a network route.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class SocialManager : MonoBehaviour
{	
	static public SocialManager Instance = null;

	static public event Action ConnectionLost;
	static public event Action LoggedOut;
	static public event Action LoggedIn;
	
	[HideInInspector()]
	public bool m_bIsLoading = false;
	public Texture2D defaultProfileImage;
	
	private List<SocialUser> m_friends;
	private bool m_loggingIn = false;
	private bool m_authorizing = false;
	private bool m_retrievingFriends;
	private int playerDataRequest = -1;
	private bool m_bIsLoggedIn = false;
	private SocialUser m_player;
	private string m_accessToken;
	public BasePanel m_loadingScreen;
	bool firstFail;

	public List<SocialUser> GetFriends()
	{
		return m_friends;
	}
	
	public SocialUser GetPlayer()
	{
		return m_player;
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		
		if(Instance != null && Instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
		}
	}
	
	void Start()
	{	
		m_player = new SocialUser();
		m_player.SetAsPlayer();
		
		m_friends = new List<SocialUser>();
		
		// Auto-login needs a stored session and nothing already loading; Login repeats the loading
		// and logged-in checks itself.
		if(FacebookPlaceholder.isSessionValid() && !m_bIsLoggedIn)
		{
			if(!m_bIsLoading)
			{
				Login();
			}
		}
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	void Handler_FBSessionStarted()
	{
		m_loggingIn = false;
	}
	
	void Handler_FBLoginFailed( P31Error error )
	{
		Debugger.Print( "Login failed with error: " + error );
		m_loggingIn = false;
	}
	
	void Handler_FBReauthorizationSucceeded()
	{
		m_authorizing = false;
	}
	
	void Handler_FBReauthorizationFailed( P31Error error )
	{
		m_authorizing = false;
	}

	public void Login()
	{
		Login(false);
	}

	public void Login(bool isRetry)
	{
		// True for an attempt that isn't a retry, false for a retry.
		firstFail = !isRetry;
		
		if (!m_bIsLoading)
		{
			if(m_bIsLoggedIn != true)
			{
				// Reachability only shows that a network route exists, not that Facebook will
				// answer.
				if(Application.internetReachability != NetworkReachability.NotReachable)
				{
					if(m_loadingScreen != null)
						m_loadingScreen.BringIn();
					
					StartCoroutine(cLogin());
				}
				else
				{
					AlertManager.Instance.ShowAlert("Facebook login error!", "No internet connection detected", new string[]{"Ok"});
				}
			}
			else 
			{
				// Only the Logout button acts, ending the Facebook session; any other button
				// leaves the login as it is.
				AlertManager.Instance.ShowAlert("Already Logged In!", "You are already logged into Facebook, would you like to logout? (If you choose to logout your scores will not be saved to your online account)", new string[]{"Logout", "Continue"}, (string buttonName) => {
					if(buttonName == "Logout")
					{
						Logout(true);
					}
				});
			}
		}
	}

	private IEnumerator cLogin()
	{
		yield break;
	}
	
	public void Logout(bool endFacebookSession)
	{
	}
	
	public bool IsLoggedIn()
	{
		return false;
	}

	IEnumerator cGetUserGraph()
	{
		yield break;
	}
	
	public void RefreshScores()
	{
		// Returns early when not logged in, while loading, or while a friends fetch is already
		// marked in progress, so fetches don't overlap.
		if(!IsLoggedIn() || m_bIsLoading || m_retrievingFriends)
		{
			return;
		}
		m_retrievingFriends = true;
	}
	
	public IEnumerator ScoreUpdate(SocialUser user)
	{
		yield break;
	}
	
	public IEnumerator cLoadPhoto(SocialUser user)
	{
		yield break;
	}
}
