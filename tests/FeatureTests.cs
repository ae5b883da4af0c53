/*
 * Runs the game's feature tests in xUnit, each from a fresh launch driven through StandIn.
 * GameTest holds the shared steps: Launch resets saved prefs into a temp file, seeds Unity's
 * random generator and starts the game, and helpers then press buttons, tap, spawn pooled
 * monsters, kill the player and capture console output. FeatureTests calls them in a fixed order:
 * Launch, then usually Play, then actions, then waits through StandIn before asserting on the game
 * and menu singletons.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through its own start in a fresh stand-in world, and plays it as the host does.</summary>
public abstract class GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own temp file;
    /// SavedData_SurvivesARestart relaunches on the same instance to reuse it.
    /// </summary>
    protected string prefsFile = Path.GetTempFileName();

    protected static GameManagerBehavior Game { get { return GameManagerBehavior.instance; } }
    protected static UserInterfaceManagerBehavior_Menu Menu { get { return UserInterfaceManagerBehavior_Menu.instance; } }
    protected static PlayGamesPlatform GamesService { get { return PlayGamesPlatform.Instance; } }
    protected static Vector3 PlayerPosition { get { return Game.player.transform.position; } }

    /// <summary>Launches with the spawner off, so only the monsters a test places come in.</summary>
    protected void Launch(bool spawner = false)
    {
        StandIn.Reset(prefsFile);
        // A fixed seed makes random choices such as spawn points and ad countdowns repeat from run
        // to run.
        UnityEngine.Random.InitState(7);
        StandIn.Start(typeof(GameManagerBehavior).Assembly);
        // Turning the spawner off before the first frame keeps random monsters out of tests that
        // place their own.
        UnityEngine.Object.FindObjectOfType<SpawnManagerBehavior>().enabled = spawner;
        StandIn.Frame();
    }

    protected static void Press(string button)
    {
        // Single throws unless exactly one button has this name, so a renamed or duplicated button
        // fails the test here.
        UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.gameObject.name == button).onClick.Invoke();
        StandIn.Frame();
    }

    protected static void Play()
    {
        Press("Play");
        StandIn.Wait(0.2f);
    }

    protected static void Tap()
    {
        // Down, held for 0.1 s, then up: two calls in a row fall inside the double-tap window used
        // by the game-over and About screens.
        StandIn.Touch(new Vector2(270f, 480f));
        StandIn.Wait(0.1f);
        StandIn.Release();
        StandIn.Frame();
    }

    protected static GameObject Spawn(TypeOfPooledObject type, Vector3 position, float angle)
    {
        // The angle is a rotation about z in degrees; the pool may reuse an object or add one when
        // none is free.
        return PoolManagerBehavior.instance.GetPooledObject(type, position, Quaternion.Euler(0f, 0f, angle));
    }

    /// <summary>A monster placed on the player; the run is over 0.5 s later.</summary>
    protected static void Die(TypeOfPooledObject murderer = TypeOfPooledObject.asteroid)
    {
        Spawn(murderer, PlayerPosition, 0f);
        // 0.6 s waits past the 0.5 s death delay, so the game-over state is in place on return.
        StandIn.Wait(0.6f);
    }

    /// <summary>
    /// Returns everything written to Console.Out while the action runs; the finally restores the
    /// old writer even if the action throws, so later tests are not still captured.
    /// </summary>
    protected static string Console(Action action)
    {
        TextWriter output = System.Console.Out;
        StringWriter captured = new StringWriter();
        System.Console.SetOut(captured);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(output);
        }
        return captured.ToString();
    }
}

/// <summary>One test for each thing the game offers.</summary>
public class FeatureTests : GameTest
{
    [Fact]
    public void Launch_ShowsStoredValuesWithMusicAndMenuMonsters()
    {
        // Prefs are written before Launch, and the test expects Launch to read them back from the
        // same file.
        StandIn.Reset(prefsFile);
        PlayerPrefs.SetFloat("BestTime", 1234.5f);
        PlayerPrefs.SetInt("PlayerCurrency", 7);
        PlayerPrefs.SetInt("Death", 3);
        PlayerPrefs.Save();

        string output = Console(() => Launch());

        Assert.Equal(3, Game.playerDeaths);
        // 1234.5 is shown as "1234", so the best time is truncated for display.
        Assert.Equal("1234", Menu.mainMenuBestTimeText.text);
        Assert.Equal("7", Menu.mainMenuCurrencyText.text);
        Assert.Contains("[sound] Entrance", output);
        // Index 1 takes the second menu monster found; in 2 s it should rise by more than 0.5 and
        // turn.
        EnemyBehavior_MainMenu monster = UnityEngine.Object.FindObjectsOfType<EnemyBehavior_MainMenu>()[1];
        Vector3 start = monster.transform.localPosition;
        StandIn.Wait(2f);
        Assert.True(monster.transform.localPosition.y > start.y + 0.5f);
        Assert.NotEqual(0f, monster.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void Play_StartsARunWithTheResetPlayer()
    {
        Launch();
        Play();

        Assert.False(Menu.mainMenuPanel.activeSelf);
        Assert.True(UserInterfaceManagerBehavior_IngameUI.instance.hudPanel.activeSelf);
        Assert.Equal("MainLoop", SoundManagerBehavior.instance.bgmSource.clip.name);
        PlayerSkinManager skin = Game.player.GetComponent<PlayerSkinManager>();
        Assert.Same(skin.playerSkins[0].leftLeg, skin.bodyParts[3].sprite);
        Rigidbody2D token = Game.player.transform.FindChild("PhysicsToken").GetComponent<Rigidbody2D>();
        Assert.Equal(0f, token.velocity.x);
        float time = Game.survivalTime;
        StandIn.Wait(1f);
        // Survival time is expected to grow by about 100 per waited second, within 0.5.
        Assert.Equal(time + 100f, Game.survivalTime, 0.5f);
        Assert.Equal(((int)Game.survivalTime).ToString(), UserInterfaceManagerBehavior_IngameUI.instance.survivalTimeText.text);
    }

    [Fact]
    public void Move_DragsThePlayerAndPushesItsToken()
    {
        Launch();
        Play();
        StandIn.Touch(new Vector2(270f, 480f));
        StandIn.Frame();
        // A 96-pixel drag to the right after a first contact frame should carry the player to x =
        // 1 within 1 s, while the token moves the opposite way.
        StandIn.Touch(new Vector2(366f, 480f));
        StandIn.Wait(0.1f);

        Assert.InRange(PlayerPosition.x, 0.3f, 1f);
        Rigidbody2D token = Game.player.transform.FindChild("PhysicsToken").GetComponent<Rigidbody2D>();
        Assert.True(token.velocity.x < 0f);
        StandIn.Wait(1f);
        Assert.Equal(1f, PlayerPosition.x, 0.01f);
        // Once settled, the body is expected to move with the token.
        Assert.Equal(token.velocity.x, Game.player.transform.FindChild("Body").GetComponent<Rigidbody2D>().velocity.x, 0.01f);

        GameObject touchToken = InputManagerBehavior.instance.touchToken;
        StandIn.Release();
        StandIn.Frame();
        Assert.False(touchToken.activeSelf);
        // Releasing deactivates the touch token and clears the reference rather than leaving it
        // set.
        Assert.Null(InputManagerBehavior.instance.touchToken);
    }

    [Fact]
    public void Monsters_ComeInFromTheEdgesAndLeaveOffScreen()
    {
        Launch(spawner: true);
        Play();
        // Steps frame by frame until the spawner has placed its first monster.
        while (UnityEngine.Object.FindObjectsOfType<EnemyBehavior>().Length == 0)
            StandIn.Frame();

        Transform body = UnityEngine.Object.FindObjectOfType<EnemyBehavior>().transform;
        Vector3 position = body.position;
        Assert.True(Mathf.Abs(position.x) >= 2.59f || Mathf.Abs(position.y) >= 4.59f);
        // A dot product of 1 between the monster's up and the direction to the origin means it
        // faces the centre.
        Assert.Equal(1f, Vector3.Dot(body.up, Vector3.Normalize(new Vector3(-position.x, -position.y, 0f))), 0.01f);

        // y = 11 is outside the screen, and one frame is enough for the monster to be deactivated.
        body.position = new Vector3(0f, 11f, 0f);
        StandIn.Frame();
        Assert.False(body.gameObject.activeSelf);
    }

    [Fact]
    public void Coins_WanderAndAddCurrencyWhenTouched()
    {
        Launch();
        Play();
        // The player is moved to (2, 4) so the wandering coin at (-2, -3) does not reach it during
        // the 10 s wait.
        Game.player.transform.position = new Vector3(2f, 4f, 0f);
        Vector3 start = new Vector3(-2f, -3f, 0f);
        GameObject coin = Spawn(TypeOfPooledObject.coin, start, 0f);
        StandIn.Wait(10f);
        Vector3 offset = coin.transform.position - start;
        Assert.NotEqual(Vector3.zero, offset);
        // Wandering is bounded per axis: the larger of |dx| and |dy| stays within coinMaxDistance,
        // with 0.01 of slack.
        Assert.InRange(Math.Max(Math.Abs(offset.x), Math.Abs(offset.y)), 0f, coin.GetComponent<CoinBehavior>().coinMaxDistance + 0.01f);

        coin.transform.position = PlayerPosition;
        StandIn.Frame();

        Assert.Equal(1, Game.playerCurrency);
        Assert.False(coin.activeSelf);
    }

    [Fact]
    public void Death_EndsTheRunAndShowsTheGameOverScreen()
    {
        Launch();
        Play();
        GameObject player = Game.player;
        GameObject rocket = Spawn(TypeOfPooledObject.rocket, new Vector3(2f, 4f, 0f), 0f);
        // Output is captured from the spawn and from the first 0.2 s, which together hold the
        // death sound.
        string output = Console(() => Spawn(TypeOfPooledObject.UFO, PlayerPosition, 0f));
        output += Console(() => StandIn.Wait(0.2f));

        // Per-monster counts are indexed by the pooled type's value minus 2.
        Assert.Equal(1, Game.deathCountByMob[(int)TypeOfPooledObject.UFO - 2]);
        Assert.Equal(Game.survivalTime, Game.bestSurvivalTime);
        Assert.Contains("[sound] PlayerDeath", output);
        Assert.True(player.GetComponent<_2dxFX_Twist>().Distortion > 0f);
        Assert.True(player.GetComponent<SpriteRenderer>().color.a < 1f);

        // At 0.6 s after the hit the run has ended and the death effects have been undone.
        StandIn.Wait(0.4f);
        Assert.Equal(GameManagerBehavior.GameState.GameOver, Game.gameState);
        Assert.False(rocket.activeSelf);
        Assert.False(player.activeSelf);
        Assert.Equal(0f, player.GetComponent<_2dxFX_Twist>().Distortion);
        Assert.Equal(1f, player.transform.localScale.x);
        Assert.Equal(1, Game.playerDeaths);
        Assert.Equal(1, PlayerPrefs.GetInt("Death"));
        Assert.Equal(((int)Game.bestSurvivalTime).ToString(), UserInterfaceManagerBehavior_IngameUI.instance.bestTimeText.text);
        Assert.Equal(Menu.gameOverTimeText.text, Menu.gameOverBestTimeText.text);
        Assert.True(Menu.newBestScoreMark.activeSelf);
        Assert.Equal("UFO", Menu.murdererText.text);
    }

    [Fact]
    public void GameOverScreen_RestartsOnADoubleTapAndReturnsToTheMenuAlone()
    {
        Launch();
        Play();
        Die();
        // A single tap followed by a 0.6 s wait leaves the game-over screen up; two quick taps
        // restart.
        Tap();
        StandIn.Wait(0.6f);
        Assert.Equal(GameManagerBehavior.GameState.GameOver, Game.gameState);

        Tap();
        Tap();
        Assert.Equal(GameManagerBehavior.GameState.Game, Game.gameState);

        StandIn.Wait(0.2f);
        Die();
        // With no taps, the game-over screen falls back to the main menu within 5 s.
        StandIn.Wait(5f);
        Assert.Equal(GameManagerBehavior.GameState.MainMenu, Game.gameState);
    }

    [Fact]
    public void SavedData_SurvivesARestart()
    {
        Launch();
        Play();
        // The coin is placed at the origin, where the test expects the player to collect it.
        Spawn(TypeOfPooledObject.coin, Vector3.zero, 0f);
        StandIn.Wait(0.5f);
        Die(TypeOfPooledObject.laserDude);
        float best = Game.bestSurvivalTime;

        // Relaunching on the same prefs file simulates a restart; the values asserted below must
        // have been saved.
        Launch();

        Assert.Equal(1, Game.playerCurrency);
        Assert.Equal(best, Game.bestSurvivalTime);
        Assert.Equal(1, Game.playerDeaths);
        Assert.Equal(1, Game.deathCountByMob[(int)TypeOfPooledObject.laserDude - 2]);
        Assert.Equal(1, PlayerPrefs.GetInt("Deaths_laserDude"));
    }

    [Fact]
    public void Login_SignsInAndRecordsTheState()
    {
        Launch();
        Press("Login");

        Assert.True(GamesService.authenticated);
        Assert.Equal(PlayServiceBehavior.PlayerLoginState.loginSuccessful, PlayServiceBehavior.currentPlayerLoginState);
    }

    [Fact]
    public void Achievements_UnlockEveryTierReachedAtGameOver()
    {
        Launch();
        Press("Login");
        // Before the run ends: 5 deaths after this one, 10 deaths at index 1 and 1600 s survived;
        // the expected array fixes both the tiers unlocked and their order.
        Game.playerDeaths = 4;
        Game.deathCountByMob[1] = 10;
        Play();
        Game.survivalTime = 1600f;
        Die(TypeOfPooledObject.jumper);

        Assert.Equal(new[] { "YOUR_SURVIVAL_ACHIEVEMENT_ID_2", "YOUR_SURVIVAL_ACHIEVEMENT_ID_1", "YOUR_MOB_DEATH_ACHIEVEMENT_ID_2", "YOUR_PLAYER_DEATHS_ACHIEVEMENT_ID_1" },
            GamesService.achievements);
    }

    [Fact]
    public void Leaderboard_GetsANewBestAsAWholeNumber()
    {
        Launch();
        Press("Login");
        Play();
        // 1234.75 is sent as 1234, so the score is truncated, not rounded.
        Game.survivalTime = 1234.75f;
        Die();

        Assert.Equal(new long[] { 1234 }, GamesService.scores);
    }

    [Fact]
    public void Ads_ShowOneWhenTheCountdownRunsOut()
    {
        Launch();
        // With a countdown of 2, the first death shows no ad and the second shows one, after which
        // the countdown restarts somewhere from 10 to 19.
        AdsBehavior.instance.playerDeathsAds = 2;
        Play();
        Die();
        Assert.Equal(0, Advertisement.shown);

        Tap();
        Tap();
        StandIn.Wait(0.2f);
        Die();

        Assert.Equal(1, Advertisement.shown);
        Assert.InRange(AdsBehavior.instance.playerDeathsAds, 10, 19);
        Assert.True(AdsBehavior.isAdDoneDisplaying);
    }

    [Fact]
    public void AboutUs_OpensOnItsButtonAndClosesOnADoubleTap()
    {
        Launch();
        Press("About");
        Assert.True(Menu.aboutUsPanel.activeSelf);
        Assert.False(Menu.mainMenuPanel.activeSelf);

        Tap();
        Tap();

        Assert.False(Menu.aboutUsPanel.activeSelf);
        Assert.True(Menu.mainMenuPanel.activeSelf);
    }

    [Fact]
    public void Panels_GrowInWhenShown()
    {
        Launch();
        Press("About");
        // Right after opening, the panel is still small; 0.5 s later it has grown past 0.92 of its
        // scale.
        Assert.True(Menu.aboutUsPanel.transform.localScale.x < 0.7f);

        StandIn.Wait(0.5f);

        Assert.True(Menu.aboutUsPanel.transform.localScale.x > 0.92f);
    }

    [Fact]
    public void Quit_SignsOutOfTheGamesService()
    {
        Launch();
        Press("Login");

        StandIn.Quit();

        Assert.False(GamesService.authenticated);
    }
}
