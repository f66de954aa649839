/*
 * Drives a loaded journey scene through frames and simulated touches, and checks the play rules
 * from outside: distance and its banner, swipes and when they are ignored, failing and continuing,
 * pickups, the night and day light fades, the world-curve shader offset and the reward video. Each
 * test starts with Scene.Load, which clears saved preferences and resets the shared static flags,
 * so tests do not depend on each other's state. The assertions treat one frame as a sixtieth of a
 * second, as the 45 / 60 step shows.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void DistanceIsTheBikesZScaledWithTheBannerAtMultiplesOf500()
    {
        Scene.Load(GameMode.journey, 4.1f);
        Scene.Bike.StopBike();
        Scene.Bike.transform.position = Vector3.forward * 1000;
        Engine.Frame();
        // At z = 1000 the distance reads 300, so distance is z times 0.3. The banner still shows
        // "0" because no multiple of 500 has been reached yet.
        Assert.Equal(300, GameManager.Instance.distance);
        Assert.Equal("0", Scene.Text("Banner"));

        // 500 / 0.3 puts the bike exactly where the scaled distance becomes 500, the first banner
        // milestone; one second gives the banner animation time to start.
        Scene.Bike.transform.position = Vector3.forward * (500 / 0.3f);
        Engine.Run(1);
        Assert.True(GameObject.Find("Banner").GetComponent<Animator>().enabled);
        Assert.Equal("500", Scene.Text("Banner"));
        Assert.Equal("500", Scene.Texts[0].text);
    }

    /// <summary>
    /// Presses at fromY and holds for one frame, then releases at toY for another frame, so each
    /// gesture spans two frames; a toY above fromY is an upward swipe.
    /// </summary>
    static void Swipe(float x, float fromY, float toY)
    {
        Input.Feed(new Vector3(x, fromY, 0), true);
        Engine.Frame();
        Input.Feed(new Vector3(x, toY, 0), false);
        Engine.Frame();
    }

    [Fact]
    public void SwipingUpJumpsAndDownSlides()
    {
        Scene.Load(GameMode.journey, 4.1f);
        // A 30-unit upward move counts as a jump, and the jump counter goes to 1.
        Swipe(540, 500, 530);
        Assert.True(Scene.Bike.isJumping);
        Assert.Equal(1, GameManager.Instance.jumps);
        // The same distance downward ends the jump and starts a slide.
        Swipe(540, 500, 470);
        Assert.False(Scene.Bike.isJumping);
        Assert.True(Scene.Bike.isSliding);
    }

    [Fact]
    public void SwipesFollowTheEdgeTravelPauseAndHelpRules()
    {
        Scene.Load(GameMode.journey, 4.1f);
        Scene.Bike.rightPressed = true;
        Engine.Run(0.1f);
        Assert.True(Scene.Bike.isTurning);
        Assert.True(Scene.Bike.transform.position.x > 0);
        // A 29-unit upward move starts nothing, and after it the bike is no longer turning and the
        // held right press is cleared.
        Swipe(540, 500, 529);
        Assert.False(Scene.Bike.isJumping || Scene.Bike.isSliding || Scene.Bike.isTurning || Scene.Bike.rightPressed);

        // Each of the next five swipes should be ignored: one near the left edge, one near the
        // right edge, one with jumpSlideAllowed off, one while paused and one while help is shown.
        // The jump count staying at 0 checks all five.
        Swipe(50, 500, 600);
        Swipe(1030, 500, 600);
        JumpSliderControl.Instance.jumpSlideAllowed = false;
        Swipe(540, 500, 600);
        JumpSliderControl.Instance.jumpSlideAllowed = true;
        GameManager.isPause = true;
        Swipe(540, 500, 600);
        GameManager.isPause = false;
        GameManager.HelpActive = true;
        Scene.Bike.LeftPressed = true;
        Swipe(540, 500, 600);
        // With help active, the swipe also leaves the left press as it was.
        Assert.True(Scene.Bike.LeftPressed);
        Assert.Equal(0, GameManager.Instance.jumps);
    }

    [Fact]
    public void FailShowsTheFailPageAndContinuePlaysOnWithFullFuel()
    {
        Scene.Load(GameMode.journey, 4.1f);
        // Failing with a reason pauses the game, swaps page 0 for page 1 and puts the reason in
        // text field 2.
        GameManager.Instance.Fail(null, "OUT OF FUEL");
        Assert.True(GameManager.isPause);
        Assert.True(GameScene.pages[1].activeSelf && !GameScene.pages[0].activeSelf);
        Assert.Equal("OUT OF FUEL", Scene.Texts[2].text);
        GameManager.Instance.fuelLevel = 10;
        // Continuing refills the fuel from 10 to 100 and resumes play, so the bike moves again on
        // the next frame.
        GameManager.Contiue();
        Assert.True(GameScene.pages[0].activeSelf && !GameScene.pages[1].activeSelf);
        Assert.False(GameManager.isPause);
        Assert.Equal(100, GameManager.Instance.fuelLevel);
        float z = Scene.Bike.transform.position.z;
        Engine.Frame();
        Assert.True(Scene.Bike.transform.position.z > z);

        // Without a reason, the fail page shows "TRY AGAIN".
        GameManager.Instance.Fail();
        Assert.Equal("TRY AGAIN", Scene.Texts[2].text);
        GameManager.Instance.fuelLevel = 0;
        GameManager.Contiue();
        Engine.Frame();
        // Measured from z, which was read before the earlier frame, the bike ends 45 / 60 ahead.
        // Fuel is refilled to 100 from 0 as well.
        Assert.Equal(z + 45 / 60f, Scene.Bike.transform.position.z, 3);
        Assert.Equal(100, GameManager.Instance.fuelLevel);
    }

    [Fact]
    public void PickupsCountAndPlayTheirEffects()
    {
        Scene.Load(GameMode.journey, 4.1f);
        GameManager.Instance.AddCoin();
        GameManager.Instance.AddCoin();
        GameManager.Instance.CollectEffect();
        Assert.Equal("2", Scene.Texts[1].text);
        Assert.True(GameManager.Instance.collectEffect.isPlaying);

        GameManager.Instance.fuelLevel = 90;
        // 90 + 25 is capped at 100, then 100 - 150 is floored at 0. Both calls count as collected
        // fuel.
        GameManager.Instance.AddFuel(25);
        Assert.Equal(100, GameManager.Instance.fuelLevel);
        GameManager.Instance.AddFuel(-150);
        Assert.Equal(0, GameManager.Instance.fuelLevel);
        Assert.Equal(2, GameManager.Instance.fuelsCollected);
        Assert.True(GameManager.Instance.fuelEffect.isPlaying);
    }

    [Fact]
    public void NightFadesToAThemeColourAndDayBackToWhite()
    {
        Scene.Load(GameMode.journey, 4.1f);
        var light = Object.FindObjectOfType<Light>();
        var themes = Scene.Field<Color[]>(GameManager.Instance, "themeColors");
        GameManager.Instance.SetNightMode();
        Engine.Frame();
        Color first = light.color;
        // One frame into the fade the light is between colours, so it is neither white nor any
        // theme colour.
        Assert.True(first != Color.white && !System.Array.Exists(themes, c => c == first));
        Engine.Run(10);
        // After ten seconds the fade has settled on a theme colour, and the fog and the skybox
        // tint show the same colour.
        Assert.Contains(light.color, themes);
        Assert.Equal(light.color, RenderSettings.fogColor);
        Assert.Equal(light.color, RenderSettings.skybox.GetColor("_Tint"));

        // Switching to day for a single frame and then back to night still ends on a theme colour.
        GameManager.Instance.SetDayMode();
        Engine.Frame();
        GameManager.Instance.SetNightMode();
        Engine.Run(10);
        Assert.Contains(light.color, themes);

        GameManager.Instance.SetDayMode();
        Engine.Run(10);
        Assert.True(light.color == Color.white && RenderSettings.fogColor == Color.white);
    }

    [Fact]
    public void TheWorldCurveIsSetOnEveryMaterialEasedOrAtOnce()
    {
        Scene.Load(GameMode.journey);
        var materials = GameObject.Find("Set").GetComponent<MeshRenderer>().materials;
        var other = Scene.Field<Material[]>(GameManager.Instance, "otherMaterials")[0];
        // Both materials on Set and the first of the other materials start with the offset (3, 0,
        // 0, 0).
        foreach (var material in new[] { materials[0], materials[1], other })
            Assert.Equal(new Vector4(3, 0, 0, 0), material.GetVector("_QOffset"));

        GameManager.Instance.targetVector = new Vector4(0, 1, 0, 0);
        // An eased call moves one 120th of the way. From (3, 0) toward (0, 1) that gives x = 3 -
        // 3/120 = 2.975 and y = 1/120.
        GameManager.Instance.ChangeWorldCurve(true);
        foreach (var material in new[] { materials[0], materials[1], other })
            Assert.Equal(new Vector4(3 - 3 / 120f, 1 / 120f, 0, 0), material.GetVector("_QOffset"));
        // Without easing, the offset goes straight to the target.
        GameManager.Instance.ChangeWorldCurve(false);
        Assert.Equal(new Vector4(0, 1, 0, 0), other.GetVector("_QOffset"));
    }

    [Fact]
    public void AWatchedRewardVideoAdds500CoinsToTheSavedWallet()
    {
        Scene.Load(GameMode.journey);
        GameManager.Instance.WatchVideoClick();
        // The 500 coins are stored in PlayerPrefs and also written to prefs.txt beside the test
        // binaries.
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));
        Assert.Contains("coins=500", File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "prefs.txt")));
    }
}
