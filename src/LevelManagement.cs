/*
 * Tracks the current level number in static fields that outlive scene loads, and builds the level
 * only when LoadingScene.s_nextLevel is "Game". The first Awake of a run reads the level from
 * GameStatistics and raises it to at least 1; later Awakes write it to PlayerPrefs instead.
 * NextLevel and PreviousLevel keep the number within 1..LevelCount and return to the map through
 * the "Loading" scene.
 */
using UnityEngine;

public class LevelManagement : MonoBehaviour
{
	public static LevelManagement	Instance;

    public static int 				LevelCount = 40;
    public static int 				currentLevel = 1;
    private static int              progressLevel;
    private static bool             Initialised;

	public GameObject 				m_playerObject;
    private GameObject				m_currentLevelObject;


	public LevelManagement()
	{

	}

	void Awake( )
	{			    
		if(Instance == null)
		{
			Instance = this;
		}

        // Initialised is static, so GameStatistics is read once per run; after that the in-memory
        // level is what gets saved.
        if (!Initialised)
        {
            currentLevel = GameStatistics.GetLevelReached(true);
            if(currentLevel<1)
            {
                currentLevel = 1;
            }
            GameStatistics.InitialiseScoreAndTrophyCount();
            Initialised = true;
        }
        else
        {
            PlayerPrefs.SetInt("CurrentLevel", currentLevel);
            PlayerPrefs.Save();
        }

        // load and play music
        if(LoadingScene.s_nextLevel == "Game")
        {
            GameStatistics.LevelLoaded();
            // The prefab path is built from the number, so level 7 loads "Levels/Level 7".
            m_currentLevelObject = Instantiate( Resources.Load( "Levels/Level " + currentLevel.ToString() ) ) as GameObject;        

            // Ten levels per world: level 25 gives (25-1)/10 = 2, the third world's music; any
            // other quotient matches no case and starts no music.
            switch((currentLevel-1)/10)
            {
                case 0: // first world
                    SoundManager.Get().PlayMusic(MelriLio_Enums.SFX.GAME_MUSIC); 
                    break;
                case 1: // second world
                    SoundManager.Get().PlayMusic(MelriLio_Enums.SFX.MUSICSTAGE2); 
                    break;
                case 2: // third world
                    SoundManager.Get().PlayMusic(MelriLio_Enums.SFX.MUSICSTAGE3); 
                    break;
                case 3: // fourth world
                    SoundManager.Get().PlayMusic(MelriLio_Enums.SFX.MUSICSTAGE4); 
                    break;                    
            }

            GameObject spawnObj = GameObject.FindGameObjectWithTag("PlayerSpawn");
            if (spawnObj != null)
            {
                // Only x and y come from the spawn point; z is forced to 0.
                m_playerObject.transform.position = new Vector3(spawnObj.transform.position.x, spawnObj.transform.position.y, 0.0f);
            }
        }
	}

    public GameObject GetLevelObject()
    {
        return m_currentLevelObject;
    }

	public void NextLevel( )
	{
		currentLevel++;
        if(currentLevel > LevelCount)
        {
            currentLevel = LevelCount;
        }

        LoadMapScene();
	}

    public void PreviousLevel()
    {
        currentLevel--;
        if (currentLevel < 1)
        {
            currentLevel = 1;
        }

        LoadMapScene();
    }

    public void LoadMapScene()
    {
        // Recorded in static state before switching to the "Loading" scene, the same field Awake
        // checks for "Game".
        LoadingScene.s_nextLevel = "Map";
        Application.LoadLevel("Loading");
    }

	// Use this for initialization
	void Start()
	{ 
	}

	void OnDestroy()
	{
		// Cleared only for the registered instance, so destroying another copy leaves Instance in
		// place.
		if( Instance == this )
		{
			Instance = null;
		}

		// unload current level
        DestroyObject(m_currentLevelObject);
        Resources.UnloadUnusedAssets();
	}

	
	// Update is called once per frame
	void Update()
	{
	}
}
