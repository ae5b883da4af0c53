/*
 * Keeps one persistent object that activates the Google Play Games platform and wraps sign-in,
 * achievement and leaderboard calls made through Unity's Social API. The static instance is found
 * or set lazily and kept across scene loads, and later copies destroy themselves in Awake. Reports
 * are skipped while the local user is not authenticated, and the platform is signed out on quit.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class PlayServiceBehavior : MonoBehaviour
{
    public enum PlayerLoginState
    {
        none,
        loginSuccessful,
        loginFailed
    }
    /// <summary>
    /// Static, so the last login outcome can be read without an instance; only the DoTheLogin
    /// callback changes it.
    /// </summary>
    public static PlayerLoginState currentPlayerLoginState = PlayerLoginState.none;

    private static PlayServiceBehavior _instance;

    public static PlayServiceBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayServiceBehavior>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
            Destroy(this.gameObject);
    }

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        DontDestroyOnLoad(this);
        PlayGamesPlatform.Activate();
    }

    public bool DoTheLogin()
    {
        bool isLoginSuccessful = false;
        // The method returns isLoginSuccessful as it stands when Authenticate returns. The
        // callback's result is also stored in currentPlayerLoginState whenever the callback runs.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success == true)
            {
                Debug.Log("You've successfully logged in");
                currentPlayerLoginState = PlayerLoginState.loginSuccessful;
                isLoginSuccessful = true;
            }
            else
            {
                Debug.Log("Login failed for some reason");
                currentPlayerLoginState = PlayerLoginState.loginFailed;
                isLoginSuccessful = false;
            }
        });
        return isLoginSuccessful;
    }

    public void UnlockNewAchievement(string newAchivement)
    {
        if (!Social.localUser.authenticated)
            return;
        // Reporting 100 percent progress unlocks the achievement with the given id; the result
        // callback does nothing.
        Social.ReportProgress(newAchivement, 100.0f, (bool success) =>
        {
        });
    }

    public void AddLeaderboardEntry(float score)
    {
        if (!Social.localUser.authenticated)
            return;
        // The float score is cast to long, which truncates it; for example, 12.9 becomes 12.
        Social.ReportScore((long)score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
        {
        });
    }

    void OnApplicationQuit()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
}
