/*
 * Plays each game mode through Scene.Load, then steps frames with Engine.Run or Engine.Frame. Each
 * test checks state through GameManager's statics, the UI texts, the scene's objects and the
 * copies placed from templates. The tests share those statics and the file-backed PlayerPrefs, so
 * values such as helpShowed carry over from one load to the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests
{
    [Fact]
    public void TheFirstRunIsTheTutorialAndTheNextUsesTheChosenMode()
    {
        Scene.Load(GameMode.help, 1);
        Assert.True(GameManager.isPause);
        Assert.Equal("", Scene.Text("CountDown"));
        Assert.True(GameScene.helpUI.activeSelf);
        Assert.True(GameManager.HelpActive);
        Assert.False(Scene.Bike.turningAllowed);
        Assert.Equal(1, PlayerPrefs.GetInt(GameEnums.helpShowed));

        var train = Assert.Single(Scene.Placed("Train"));
        Assert.Equal(new Vector3(0, 2, 336), train.position);
        Assert.Equal(new[] { 136f, 246f }, Scene.Placed("Stoppage").Select(t => t.position.z).OrderBy(z => z));
        Assert.Equal(new[] { new Vector3(-6, -0.5f, 206), new Vector3(-6, -0.5f, 296) }, Scene.Placed("SlideStop").Select(t => t.position).OrderBy(p => p.z));
        Assert.Equal(new Vector3(4, 0.8f, 336), Scene.Placed("CoinHelp")[0].position);

        Engine.Run(1.1f);
        Assert.False(GameManager.isPause);
        // Right is held for ten seconds, yet the bike stays at x 0. Help mode switched
        // turningAllowed off, and BikeControl only steers while it is on.
        Scene.Bike.rightPressed = true;
        Engine.Run(10);
        Assert.Single(Scene.Placed("Train"));
        Assert.Equal(0, Scene.Bike.transform.position.x);

        // Engine.Clear leaves PlayerPrefs alone, so helpShowed is still 1 when this second run
        // loads.
        GameManager._mode = GameMode.journey;
        GameScene.Load();
        Engine.Frame();
        Assert.Equal(GameMode.journey, GameManager._mode);
        Assert.False(GameScene.helpUI.activeSelf);
    }

    [Fact]
    public void AChallengeWaitsForItsPanelThenBringsFuelEveryEighthTick()
    {
        Scene.Load(GameMode.challenge, 5);
        Assert.True(GameManager.isPause);
        Assert.True(GameScene.challengePanel.activeSelf);

        GameManager.Instance.ChallengeBegin();
        Assert.False(GameManager.isPause);
        Assert.False(GameScene.challengePanel.activeSelf);
        while (Scene.Placed("Train").Length < 8)
            Engine.Frame();
        Assert.Equal(40, Scene.Placed("Train")[0].GetComponent<TrainMovement>()._speed);
        Assert.Single(Scene.Placed("Fuel"));
    }

    /// <summary>
    /// Race lengths, indexed by GameManager.distanceIndex.
    /// </summary>
    static readonly int[] targets = { 500, 800, 1000 };

    [Fact]
    public void ARaceShowsTheOpponentAndEndsOnTheResultPage()
    {
        Scene.Load(GameMode.multiplay, 4.1f);
        Assert.Equal(1.8f, Camera.main.transform.position.x, 3);
        Assert.NotNull(GameObject.Find("Bike_Opponent"));
        Assert.NotNull(GameObject.Find("Map"));
        Assert.False(UIHandler.Instance.pauseButton.interactable);
        Assert.Equal("", Scene.Texts[7].text);

        int target = targets[GameManager.distanceIndex];
        // The test scales distance to z by 0.3. For a target of 500 this gives 250 / 0.3 ≈ 833.3,
        // which is half way. target / 2 is integer division, exact for all three targets.
        Scene.Bike.transform.position = Vector3.forward * (target / 2 / 0.3f);
        Engine.Frame();
        Assert.Equal(0, GameObject.Find("Point1").GetComponent<RectTransform>().localPosition.x, 0);
        Assert.True(GameObject.Find("Point2").GetComponent<RectTransform>().localPosition.x < -250);
        Assert.Same(Scene.Bike.transform, TrainsCreator.Instance._player);

        Scene.Bike.transform.position = Vector3.forward * (target / 0.3f);
        // The race pauses within half a second of the finish, but page 5 only comes up between 0.5
        // and 1.1 seconds after it.
        Engine.Run(0.5f);
        Assert.True(GameManager.isPause);
        Assert.False(GameScene.pages[5].activeSelf);
        Engine.Run(0.6f);
        Assert.True(GameScene.pages[5].activeSelf);
        Assert.Equal("YOU WON", Scene.Texts[7].text);
        Assert.Equal("Distance: " + target + " Meters", Scene.Texts[6].text);
        Assert.Equal("0", Scene.Texts[5].text);
    }

    [Fact]
    public void TheOpponentWinsWhenItGetsThereFirstAndLeadsTheSpawning()
    {
        Scene.Load(GameMode.multiplay, 4.1f);
        var opponent = GameObject.Find("Bike_Opponent").transform;
        opponent.position = Vector3.forward * 100;
        Engine.Frame();
        // Once the opponent leads, TrainsCreator follows it instead of the player.
        Assert.Same(opponent, TrainsCreator.Instance._player);

        opponent.position = Vector3.forward * (targets[GameManager.distanceIndex] / 0.3f);
        Engine.Run(1.1f);
        Assert.Equal("OPPONENT WON", Scene.Texts[7].text);
    }

    [Fact]
    public void ACrashedRacerIsStoppedAndResetFourSecondsLater()
    {
        Scene.Load(GameMode.multiplay, 4.1f);
        GameManager.Instance.Fail(Scene.Bike);
        // In a race a crash does not pause the game. The bike keeps its z through 3.9 seconds and
        // moves again by 4.1.
        Assert.False(GameManager.isPause);
        Assert.Equal("PLAYER RESETTING", Scene.Text("Reset"));
        float z = Scene.Bike.transform.position.z;
        Engine.Run(3.9f);
        Assert.Equal(z, Scene.Bike.transform.position.z);
        Engine.Run(0.2f);
        Assert.Equal("", Scene.Text("Reset"));
        Assert.True(Scene.Bike.transform.position.z > z);

        var opponent = GameObject.Find("Bike_Opponent").GetComponent<BikeControl>();
        GameManager.Instance.Fail(opponent);
        // The opponent's crash leaves the reset text empty; only the player's crash sets it.
        Assert.Equal("", Scene.Text("Reset"));
    }
}
