/*
 * Reads input according to GameManagerBehavior.gameState. On the main menu while the about-us
 * screen shows, a double tap calls DisplayAboutUsScreen; on the game-over screen, a double tap
 * calls RestartGame. Both cases use the shared hasTapped and doubleTouchTimer fields. In Game, the
 * first touch takes a token object from the pool, the token eases toward the finger, and the
 * player moves by the token's displacement each frame. Lifting the finger returns the token to the
 * pool.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputManagerBehavior : MonoBehaviour 
{
    //VARIABLES
    private static InputManagerBehavior _instance;

    [HideInInspector]public GameObject touchToken;

    public float touchSmooth;

    /// <summary>
    /// Index 0 holds the token's smoothed position this frame and index 1 its position the frame
    /// before. Their difference is the step applied to the player.
    /// </summary>
    private Vector2[] tokenPos = new Vector2[] { new Vector2(0, 0), new Vector2(0, 0) };

    private bool hasTapped;
    private float doubleTouchTimer;
    public float triggeringThreshold;
    public float doubleTouchMaxDelay;

    public static bool isTouchOn;

    //Properties
    public static InputManagerBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InputManagerBehavior>();
                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    //METHODS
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

    // Update is called once per frame
    private void Update () 
    {
        switch (GameManagerBehavior.instance.gameState)
        {
            case GameManagerBehavior.GameState.MainMenu:
                if (UserInterfaceManagerBehavior_Menu.instance.isAboutUsDisplayed)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        // A second press counts only when the time since the first lies strictly
                        // between triggeringThreshold and doubleTouchMaxDelay. For example, with
                        // 0.05 and 0.4, a tap 0.2 seconds after the first triggers. A press that
                        // comes too early changes nothing, and the timer keeps running.
                        if (doubleTouchTimer > triggeringThreshold && doubleTouchTimer < doubleTouchMaxDelay && hasTapped)
                        {
                            hasTapped = false;
                            doubleTouchTimer = 0f;

                            UserInterfaceManagerBehavior_Menu.instance.DisplayAboutUsScreen();
                        }
                        else if (!hasTapped)
                        {
                            hasTapped = true;
                        }
                    }
                    else
                    {
                        if (doubleTouchTimer > doubleTouchMaxDelay)
                        {
                            doubleTouchTimer = 0f;
                            hasTapped = false;
                        }
                        else if (hasTapped)
                        {
                            // The timer runs only on frames without a press while a first tap is
                            // pending. Once it passes doubleTouchMaxDelay, the pending tap is
                            // dropped.
                            doubleTouchTimer += Time.deltaTime;
                        }
                    }
                }
                break;

            case GameManagerBehavior.GameState.Game:
                if (!GameManagerBehavior.instance.isPlayerDead)
                {
                    //Touch detection
                    if (Input.touchCount > 0)
                    {
                        if (touchToken == null)
                        {
                            // GetNewTouchToken sets tokenPos[0] to the touch. The update right
                            // after copies it to index 1 and lerps toward the same point, so the
                            // first step is zero and the player does not jump.
                            GetNewTouchToken(TouchToVector2(Input.GetTouch(0)));
                        }

                        UpdateTokenPosValues(TouchToVector2(Input.GetTouch(0)));

                        if (GameManagerBehavior.instance.player != null)
                        {
                            // Moves the player by the token's displacement rather than to the
                            // finger, so the player follows the finger's motion relative to where
                            // it started. Translate moves in the player's local space.
                            GameManagerBehavior.instance.player.transform.Translate(tokenPos[0] - tokenPos[1]);
                        }
                    }
                    else
                    {
                        if (touchToken != null)
                        {
                            RemoveTouchToken();
                        }
                    }
                }
                break;

            case GameManagerBehavior.GameState.GameOver:
                if(Input.GetMouseButtonDown(0))
                {
                    if (doubleTouchTimer > triggeringThreshold && doubleTouchTimer < doubleTouchMaxDelay && hasTapped)
                    {
                        hasTapped = false;
                        doubleTouchTimer = 0f;

                        GameManagerBehavior.instance.RestartGame();
                        return;
                    }
                    else if (!hasTapped)
                    {
                        hasTapped = true;
                    }
                }
                else
                {
                    if (doubleTouchTimer > doubleTouchMaxDelay)
                    {
                        doubleTouchTimer = 0f;
                        hasTapped = false;
                    }
                    else if (hasTapped)
                    {
                        doubleTouchTimer += Time.deltaTime;
                    }
                }
                break;
        }
    }
    
    //Gets a touch token
    private void GetNewTouchToken(Vector2 newTouch)
    {
        touchToken = PoolManagerBehavior.instance.GetPooledObject(TypeOfPooledObject.touchToken, Vector3.zero, Quaternion.identity);
        tokenPos[0] = newTouch;
    }

    //Removes current TouchToken
    private void RemoveTouchToken()
    {
        PoolManagerBehavior.instance.ReturnPooledObject(TypeOfPooledObject.touchToken, touchToken);
        touchToken = null;
    }

    //Updates touch token's position
    private void UpdateTokenPosValues(Vector2 newPos)
    {
        tokenPos[1] = tokenPos[0];
        // Moves a fraction of deltaTime times touchSmooth of the way each frame. Lerp clamps that
        // fraction, so a product of 1 or more snaps straight to the finger.
        tokenPos[0] = Vector2.Lerp(tokenPos[0], newPos, Time.deltaTime * touchSmooth);
        touchToken.transform.position = tokenPos[0];
    }

    #region HELPER METHODS
    //Transforms a Touch object to a Vector2
    private Vector2 TouchToVector2(Touch inputTouch)
    {
        // Converts pixel coordinates to world space through the main camera; the Vector2
        // conversion drops the z of the result.
        return Camera.main.ScreenToWorldPoint(inputTouch.position);
    }
    //Transforms a Vector3 object to a Vector2
    private Vector2 TouchToVector2(Vector3 inputMouse)
    {
        return Camera.main.ScreenToWorldPoint(inputMouse);
    }
    #endregion
}
