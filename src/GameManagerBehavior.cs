/*
 * Runs the game's state machine and each run of the player. The gameState setter does exit work
 * for the old state, then entry work for the new one, switching UI, music and saving. Entering
 * Game schedules SetupGame to take a player from the pool, and Update adds survival time while the
 * player is alive and times out the game-over screen. PlayerKilled records the death and best
 * time, plays the vanish effect and schedules GameOver. GameOver raises onGameEnds so pooled
 * enemies and coins return, pools the player, counts the death, and passes results to the ads and
 * achievement managers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameManagerBehavior : MonoBehaviour
{
    public delegate void GameEnds();

    public enum GameState
    {
        MainMenu = 0,
        Game = 1,
        GameOver = 2
    };

    //VARIABLES
    private GameState _gameState;
    public GameObject gameZoneCenter;
    public Vector2 verticalScreenLimits;
    public Vector2 horizontalScreenLimits;

    //STATS
    public int playerCurrency;

    public Vector2 playerStartPos;
    public int playerDeaths;

    [HideInInspector]
    public GameObject player;

    /// <summary>
    /// Counts hundredths of a second, since Update adds deltaTime times 100.
    /// </summary>
    public float survivalTime;           //Current survival time
    public float bestSurvivalTime;       //Best survival time

    [HideInInspector]
    public TypeOfPooledObject murderer;
    /// <summary>
    /// PlayerKilled indexes this by the murderer's enum value minus 2, so its length must cover
    /// every enum value that reaches it.
    /// </summary>
    public int[] deathCountByMob;

    [HideInInspector]public bool isPlayerDead;

    //PLAYER SKIN STUFF
    private Vector3 playerScaleBackup;
    public int currentPlayerSKin = 0;

    //GAMEOVER STUFF
    private float timeOnGameOverScreen;
    public float timeOnGameOverScreenMax;

    public bool isNewBestScore;

    public event GameEnds onGameEnds;

    private static GameManagerBehavior _instance;

    //PROPERTIES
    
    public GameState gameState
    {
        get
        {
            return _gameState;
        }
        set
        {
            // Exit actions run on the old value before it is replaced, so assigning the current
            // state again runs both its exit and entry actions. At startup _gameState defaults to
            // MainMenu, so the first assignment in Start hides the main menu and then shows it.
            switch (_gameState)
            {
                //LEAVING MENU
                case GameState.MainMenu:
                    UserInterfaceManagerBehavior_Menu.instance.DisplayMainMenu(false);
                    break;

                //LEAVING GAMESTATE
                case GameState.Game:
                    // Leaving Game saves the data. GameOver increments playerDeaths before making
                    // this state change, so the count is already updated when SaveData runs.
                    PlayerPrefsBehavior.instance.SaveData();
                    UserInterfaceManagerBehavior_IngameUI.instance.DisableHUD();
                    break;

                //LEAVING GAMEOVER
                case GameState.GameOver:
                    UserInterfaceManagerBehavior_Menu.instance.DisplayGameOverScreen(false);
                    break;           
            }

            _gameState = value;

            switch (_gameState)
            {
                //ENTERING MENU
                case GameState.MainMenu:
                    UserInterfaceManagerBehavior_Menu.instance.DisplayMainMenu(true);

                    SoundManagerBehavior.instance.PlayBGM(SoundManagerBehavior.BGMTrack.entrance);
                    break;

                //ENTERING GAME
                case GameState.Game:
                    // Runs 0.1 seconds later. Until SetupGame runs, player stays null, which
                    // InputManagerBehavior checks before moving it.
                    Invoke("SetupGame", 0.1f);
                    UserInterfaceManagerBehavior_IngameUI.instance.EnableHUD();

                    survivalTime = 0f;

                    SoundManagerBehavior.instance.PlayBGM(SoundManagerBehavior.BGMTrack.mainLoop);
                    break;

                //ENTERING GAME OVER
                case GameState.GameOver:
                    timeOnGameOverScreen = 0f;

                    UserInterfaceManagerBehavior_Menu.instance.DisplayGameOverScreen(true);
                    SoundManagerBehavior.instance.PlayBGM(SoundManagerBehavior.BGMTrack.mid);
                    break;
            }
        }
    }
    public static GameManagerBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManagerBehavior>();
                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    //METHODS
    #region MONOBEHAVIOUR
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != instance)
            {
                Destroy(gameObject);
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        PlayerPrefsBehavior.instance.LoadData();

        gameState = GameState.MainMenu;
    }
    #endregion


    #region GAMESTATE CHANGING
    public void GoToMainMenu()
    {
        gameState = GameState.MainMenu;
    }

    public void RestartGame()
    {
        isPlayerDead = false;
        gameState = GameState.Game;
    }

    //Setting up game 'in action'
    private void SetupGame()
    {
        //Getting Player
        player = PoolManagerBehavior.instance.GetPooledObject(TypeOfPooledObject.player, Vector2.zero, Quaternion.identity);
        playerScaleBackup = player.transform.localScale;

        //SKIN SETUP
        player.GetComponent<PlayerSkinManager>().SetPlayerSkin(currentPlayerSKin);

        //Setting variables for PlayerController
        PlayerControllerBehavior.instance.SetVariables();

        //Setting survival time
        survivalTime = 0f;
    }    
    #endregion

    #region GAME 'IN ACTION' METHODS
    // Update is called once per frame
    private void Update()
    {
        switch (gameState)
        {
            case GameState.MainMenu:

                break;
            case GameState.Game:
                // Scaled by 100 so the value reads as hundredths of a second. The run's time stops at
                // the death, so it matches the best time it may have set.
                if (!isPlayerDead)
                {
                    survivalTime += Time.deltaTime * 100;
                }
                break;
            case GameState.GameOver:
                timeOnGameOverScreen += Time.deltaTime;

                // Returns to the menu after timeOnGameOverScreenMax seconds, unless a double tap
                // handled by InputManagerBehavior restarted the game first.
                if (timeOnGameOverScreen > timeOnGameOverScreenMax)
                {
                    GoToMainMenu();
                }
                break;
        }
    }

    //Notifies listeners that the game has ended
    private void StopGame()
    {
        // Raising an event that has no subscribers throws a NullReferenceException, hence the
        // check.
        if (onGameEnds != null)
        {
            onGameEnds();
        }
    }

    public void PlayerKilled(TypeOfPooledObject newMurderer)
    {
        // Several enemy colliders can report the same death. Only the first is counted until
        // RestartGame clears the flag.
        if (isPlayerDead){
            return;
        }

        isPlayerDead = true;

        murderer = newMurderer;
        deathCountByMob[(int)newMurderer-2]++;
        isNewBestScore = false;

        // The comparison is strictly greater, so tying the best leaves isNewBestScore false. The
        // leaderboard is updated only on a new best by a signed-in user.
        if (survivalTime > bestSurvivalTime)
        {
            bestSurvivalTime = survivalTime;
            isNewBestScore = true;

            if (Social.localUser.authenticated)
            {
                PlayServiceBehavior.instance.AddLeaderboardEntry(bestSurvivalTime);
            }
        }

        SoundManagerBehavior.instance.PlayPlayerDeathSFX();

        StartCoroutine("PlayerDeath");
        // GameOver runs half a second later and stops PlayerDeath, so the frame-counted animation
        // is cut short if it has not finished by then.
        Invoke("GameOver", .5f);
    }

    private IEnumerator PlayerDeath()
    {
        _2dxFX_Twist playerTwister = player.GetComponent<_2dxFX_Twist>();
        SpriteRenderer playerSR = player.GetComponent<SpriteRenderer>();

        bool isDoneVanishing = false;
        Color playerTmpColor = new Color(1f, 1f, 1f, 1f);
        Vector3 playerTmpScale = playerScaleBackup;

        float scaleSpeed = 1.15f;
        float counter = 0f;

        while (!isDoneVanishing)
        {
            if (counter < 50)
            {
                // Runs once per frame for counter 0 to 49. Distortion rises by 1/30 each frame,
                // and alpha reaches 0 at counter 30.
                playerTwister.Distortion = counter / 30;
                playerTmpColor.a = 1 - (counter / 30);
                playerSR.color = playerTmpColor;

                // Scale grows by 1.15 for 10 frames, about 4.05 times in total, then divides by
                // 1.15 until x drops to 0.05. A player at unit scale needs 32 shrink frames to get
                // there.
                if (counter < 10)
                {
                    playerTmpScale *= scaleSpeed;
                    player.transform.localScale = playerTmpScale;
                }
                else if (counter >= 10 && playerTmpScale.x > .05f)
                {
                    playerTmpScale /= scaleSpeed;
                    player.transform.localScale = playerTmpScale;
                }

                counter++;
                yield return null;
            }
            else
            {
                isDoneVanishing = true;
            }
        }
    }

    //Called shortly after the player has been killed
    private void GameOver()
    {  
        StopGame();
        StopCoroutine("PlayerDeath");

        //Remove player
        ResetPlayer();
        playerDeaths++;

        gameState = GameState.GameOver;        

        if (AdsBehavior.instance.isAdsEnable)
        {
            AdsBehavior.instance.playerDeathsAds--;            
        }

        // Passes the best time rather than this run's time, along with the running death totals.
        AchievementManagerBehavior.instance.GetEndgameResults(playerDeaths, bestSurvivalTime, deathCountByMob);
        UserInterfaceManagerBehavior_IngameUI.instance.UpdateStaticHUDInfo();
    } 

    //To reset the player and send it back to the pool
    private void ResetPlayer()
    {
        if (player != null)
        {
            // Visuals and scale are restored before pooling, so the next run gets an unaltered
            // player object.
            player.GetComponent<_2dxFX_Twist>().Distortion = 0f;
            player.GetComponent<SpriteRenderer>().color = Color.white;

            player.transform.localScale = playerScaleBackup;

            PoolManagerBehavior.instance.ReturnPooledObject(TypeOfPooledObject.player, player);
        }

        // Cleared even when already null, so later checks on player see no active player.
        player = null;
    }

    #endregion
}
