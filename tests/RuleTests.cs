/*
 * Checks the game's rules through the GameTest helpers: the tap window, one counted death per run,
 * ties with the best time, service calls when signed out, screen limits, how each monster moves
 * and kills, and pool growth. Each test launches fresh, plays and drives input or spawns through
 * StandIn, then asserts on the game state.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on: taps, deaths, best times, services, monsters and the pool.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Advances exactly one frame with the finger down or up, with no wait, to test tap timing
    /// frame by frame.
    /// </summary>
    static void FingerFrame(bool down)
    {
        if (down)
            StandIn.Touch(new Vector2(270f, 480f));
        else
            StandIn.Release();
        StandIn.Frame();
    }

    [Fact]
    public void DoubleTap_CountsOnlyInsideItsWindowAndOnItsScreens()
    {
        Launch();
        // Two taps on the main menu must not open About, since the double tap only acts on its own
        // screens.
        Tap();
        Tap();
        Assert.False(Menu.isAboutUsDisplayed);

        Play();
        Die();
        // Down, up, down in consecutive frames does not yet restart the run.
        FingerFrame(true);
        FingerFrame(false);
        FingerFrame(true);
        Assert.Equal(GameManagerBehavior.GameState.GameOver, Game.gameState);

        FingerFrame(false);
        // Taps 0.6 s apart fall outside the window, so neither counts as a double tap; the tap
        // right after the second one does.
        StandIn.Wait(0.6f);
        Tap();
        StandIn.Wait(0.6f);
        Tap();
        Assert.Equal(GameManagerBehavior.GameState.GameOver, Game.gameState);

        Tap();
        Assert.Equal(GameManagerBehavior.GameState.Game, Game.gameState);
    }

    [Fact]
    public void PlayerKilled_CountsOneDeathHoweverManyHits()
    {
        Launch();
        Play();
        GameObject coin = Spawn(TypeOfPooledObject.coin, new Vector3(2f, 4f, 0f), 0f);
        // Rocket and asteroid both hit the player, but only one death is counted, under either
        // monster; the coin is cleared on death.
        Spawn(TypeOfPooledObject.rocket, PlayerPosition, 0f);
        Die(TypeOfPooledObject.asteroid);

        Assert.Equal(1, Game.deathCountByMob[(int)TypeOfPooledObject.rocket - 2] + Game.deathCountByMob[(int)TypeOfPooledObject.asteroid - 2]);
        Assert.Equal(1, Game.playerDeaths);
        Assert.False(coin.activeSelf);
    }

    [Fact]
    public void TyingTheBest_IsNotANewBestAndIsNotSent()
    {
        Launch();
        Press("Login");
        // A run equal to the best, 500 against 500, is neither marked as new nor sent.
        Game.bestSurvivalTime = 500f;
        Play();
        Game.survivalTime = 500f;
        Die();

        Assert.False(Game.isNewBestScore);
        Assert.False(Menu.newBestScoreMark.activeSelf);
        Assert.Empty(GamesService.scores);
    }

    [Fact]
    public void Achievements_AreNotSentWhenSignedOut()
    {
        Launch();
        // Without Login, even very high values send no achievements.
        Game.playerDeaths = 999;
        Play();
        Game.survivalTime = 3000f;
        Die();

        Assert.Empty(GamesService.achievements);
    }

    [Fact]
    public void Player_StaysInsideTheScreenLimits()
    {
        Launch();
        Play();
        StandIn.Touch(new Vector2(270f, 480f));
        StandIn.Frame();
        // Dragging toward the screen corner should clamp the player at the upper horizontal and
        // vertical limits.
        StandIn.Touch(new Vector2(Screen.width, Screen.height));
        StandIn.Wait(1f);

        Assert.Equal(Game.horizontalScreenLimits.y, PlayerPosition.x, 0.001f);
        Assert.Equal(Game.verticalScreenLimits.y, PlayerPosition.y, 0.001f);
    }

    [Theory]
    [InlineData(10f, 100f)]
    [InlineData(350f, 260f)]
    public void Jumper_TurnsAQuarterOnceWhenSlowed(float facing, float turned)
    {
        Launch();
        Play();
        GameObject jumper = Spawn(TypeOfPooledObject.jumper, new Vector3(0f, -3f, 0f), facing);
        StandIn.Wait(1f);
        Assert.Equal(facing, jumper.transform.rotation.eulerAngles.z, 0.1f);

        StandIn.Wait(2f);

        Assert.Equal(turned, jumper.transform.rotation.eulerAngles.z, 0.1f);
    }

    [Fact]
    public void Monsters_MoveEachTheirOwnWay()
    {
        Launch();
        Play();
        // The player is set at (2.6, 4.6), away from the monsters spawned below.
        Game.player.transform.position = new Vector3(2.6f, 4.6f, 0f);
        GameObject asteroid = Spawn(TypeOfPooledObject.asteroid, new Vector3(-2f, -3f, 0f), 0f);
        GameObject rocket = Spawn(TypeOfPooledObject.rocket, new Vector3(-2.6f, -1f, 0f), -90f);
        MON_SmashDude smashDude = Spawn(TypeOfPooledObject.smashDude, new Vector3(-2.6f, 2f, 0f), -90f).GetComponent<MON_SmashDude>();
        MON_LaserDude laserDude = Spawn(TypeOfPooledObject.laserDude, new Vector3(0f, -4.6f, 0f), 0f).GetComponent<MON_LaserDude>();
        laserDude.laserMaxScaleX = 1f;
        StandIn.Wait(0.5f);

        // In 0.5 s the asteroid at angle 0 rises from y = -3 to -2 with x unchanged, while the
        // rocket is expected to have left y = -1.
        Assert.Equal(-2f, asteroid.transform.position.x, 0.001f);
        Assert.Equal(-2f, asteroid.transform.position.y, 0.01f);
        Assert.NotEqual(-1f, rocket.transform.position.y, 0.05f);
        Assert.True(smashDude.littleSmashDude.transform.localPosition.y > 1f);

        // At 2.2 s the laser is firing and the big smash dude is out; by 5.2 s the smash dude is
        // gone and the laser dude is off, unrotated and above y = -2.5.
        StandIn.Wait(1.7f);
        Assert.True(laserDude.laserBeam.activeSelf);
        Assert.True(smashDude.bigSmashDude.transform.localPosition.y > 2f);
        StandIn.Wait(3f);
        Assert.False(smashDude.gameObject.activeSelf);
        Assert.False(laserDude.laserBeam.activeSelf);
        Assert.Equal(0f, laserDude.transform.rotation.eulerAngles.z, 0.1f);
        Assert.True(laserDude.transform.position.y > -2.5f);
    }

    [Fact]
    public void LaserBeam_ReachesThePlayerAndCountsForTheLaserDude()
    {
        Launch();
        Play();
        Game.player.transform.position = new Vector3(1.5f, 1f, 0f);
        Spawn(TypeOfPooledObject.laserDude, new Vector3(-2f, -3f, 0f), -30f);

        StandIn.Wait(3f);

        Assert.Equal(TypeOfPooledObject.laserDude, Game.murderer);
    }

    [Fact]
    public void SmashDudeParts_CountForTheSmashDude()
    {
        Launch();
        Play();
        // The player sits in the smash dude's path, and a hit from one of its parts still counts
        // for the smash dude.
        Game.player.transform.position = new Vector3(0f, 2f, 0f);
        Spawn(TypeOfPooledObject.smashDude, new Vector3(-2.6f, 2f, 0f), -90f);

        StandIn.Wait(2f);

        Assert.Equal(TypeOfPooledObject.smashDude, Game.murderer);
        Assert.Equal(1, Game.deathCountByMob[(int)TypeOfPooledObject.smashDude - 2]);
    }

    [Fact]
    public void Pool_MakesAnotherCopyWhenAllAreOut()
    {
        Launch();
        GameObject[] asteroids = new GameObject[4];
        // Four asteroids are taken at once, and each must be a separate object at its own
        // position.
        for (int i = 0; i < asteroids.Length; i++)
            asteroids[i] = Spawn(TypeOfPooledObject.asteroid, new Vector3(i, 0f, 0f), 0f);

        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<MON_Asteroid>().Length);
        Assert.Equal(3f, asteroids[3].transform.position.x);
    }
}
