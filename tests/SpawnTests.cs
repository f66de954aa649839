/*
 * Checks how the journey lays out track, trains and pickups ahead of the bike. Some tests let a
 * loaded scene run. Others hold the bike and the trains still with Hold, then step frames with
 * RunTicks until a given number of trains exists. Each new train marks one spawn tick, whose items
 * are counted and measured against that train's z. BoosterTests sends trigger messages to the bike
 * by hand to check when a touched train is blasted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnTests
{
    [Fact]
    public void TrackIsLaidAheadAndTrainsComeTowardsTheBike()
    {
        Scene.Load(GameMode.journey, 30);
        float bikeZ = Scene.Bike.transform.position.z;
        var pieces = Scene.Placed("Track").Concat(Scene.Placed("Station")).Select(t => t.position.z).OrderBy(z => z).ToArray();
        // Track pieces and the single station together match the creator's count and sit at z = 0,
        // 336, 672 and so on.
        Assert.Equal(TrackCreator.Instance.count, pieces.Length);
        Assert.Equal(Enumerable.Range(0, pieces.Length).Select(i => i * 336f), pieces);
        Assert.True(pieces.Last() > bikeZ);
        Assert.Single(Scene.Placed("Station"));

        var train = Scene.Placed("Train").OrderBy(t => t.position.z).Last();
        Assert.True(train.position.z > bikeZ);
        // Trains run in one of three lanes, x = -4, 0 or 4.
        Assert.Contains(train.position.x, new[] { -4f, 0f, 4f });
        // A train has one more collider than its shell count.
        Assert.Equal(train.GetComponent<SnakeControler>().totalShells, train.gameObject.GetComponentsInChildren<Collider>().Length - 1);
        float z = train.position.z;
        Engine.Frame();
        // One frame moves the train _speed / 60 toward the bike, that is, to a lower z.
        Assert.Equal(z - train.GetComponent<TrainMovement>()._speed / 60, train.position.z, 3);
        // Coins are placed in groups of five.
        Assert.Equal(0, Scene.Placed("Coin").Length % 5);
        Assert.NotEmpty(Scene.Placed("Coin"));
    }

    /// <summary>Holds the bike and the trains still, so that each tick's items can be counted and measured.</summary>
    static void Hold(int trackCount)
    {
        Scene.Load(GameMode.journey, 4.1f);
        Scene.Bike.StopBike();
        GameManager.trainsMovable = false;
        // Setting count after the load decides whether new trains are short-track or long-track
        // ones.
        TrackCreator.Instance.count = trackCount;
    }

    static void RunTicks(int ticks)
    {
        // Steps frames until the scene holds at least the given number of trains, one train per
        // tick.
        while (Scene.Placed("Train").Length < ticks)
            Engine.Frame();
    }

    [Fact]
    public void EachTickPlacesItsItemsOnTheirSchedule30ApartBehindTheTrain()
    {
        Hold(10);
        RunTicks(16);
        // Sixteen ticks give five groups of five coins, one booster, three ramps, four stoppages
        // and no fuel.
        Assert.Equal(5 * 5, Scene.Placed("Coin").Length);
        Assert.Single(Scene.Placed("Booster"));
        Assert.Equal(3, Scene.Placed("Ramp").Length);
        Assert.Equal(4, Scene.Placed("Stoppage").Length);
        Assert.Empty(Scene.Placed("Fuel"));

        // Tick 16: the train, then the booster and the stoppage behind it, 30 apart.
        float trainZ = Scene.Placed("Train").Max(t => t.position.z);
        Assert.Equal(trainZ + 30, Scene.Placed("Booster")[0].position.z);
        Assert.Equal(trainZ + 60, Scene.Placed("Stoppage").Max(t => t.position.z));
    }

    [Fact]
    public void ShortTrackTrainsAreSlowWithOneCarriageAndLongTrackTrainsTakeTheRisingSpeed()
    {
        Hold(2);
        RunTicks(1);
        var first = Scene.Placed("Train")[0];
        Assert.Equal(10, first.GetComponent<TrainMovement>()._speed);
        Assert.Equal(1, first.GetComponent<SnakeControler>().totalShells);
        // The first train appears 168 ahead of the bike, half of one 336-long track piece.
        Assert.Equal(Scene.Bike.transform.position.z + 168, first.position.z, 3);

        TrackCreator.Instance.count = 10;
        // Thirty speed increases before the next ticks make each later train run at 70.
        for (int i = 0; i < 30; i++)
            TrainsCreator.Instance.InCreaseTrainsSpeed();
        RunTicks(4);
        foreach (var train in Scene.Placed("Train").Where(t => t != first))
        {
            Assert.Equal(70, train.GetComponent<TrainMovement>()._speed);
            // Long-track trains carry between 2 and 9 shells.
            Assert.InRange(train.GetComponent<SnakeControler>().totalShells, 2, 9);
        }
    }

    [Theory]
    [InlineData(0, -4, 4)]
    [InlineData(1, 0, 4)]
    [InlineData(2, -4, 0)]
    public void AtAStationTrainsAndItemsKeepToTheFreeLanesAndNoStoppageIsPlaced(int kind, float lane1, float lane2)
    {
        Hold(10);
        TrackCreator.Instance.IsStation = true;
        // trainPlaced picks the blocked lane, as the data rows give: 0 leaves lanes -4 and 4, 1
        // leaves 0 and 4, and 2 leaves -4 and 0.
        TrackCreator.Instance.trainPlaced = kind;
        RunTicks(12);
        Assert.Empty(Scene.Placed("Stoppage"));
        foreach (var item in new[] { "Train", "Coin", "Ramp" }.SelectMany(Scene.Placed))
            Assert.Contains(item.position.x, new[] { lane1, lane2 });
        float trainZ = Scene.Placed("Train").Max(t => t.position.z);
        // The farthest coin lies 16 beyond the +30 slot, which is 46 past the last train.
        Assert.Equal(trainZ + 30, Scene.Placed("Coin").Max(t => t.position.z) - 16);
    }
}

public class BoosterTests
{
    static Transform FirstTrain()
    {
        // Seven seconds of play are enough for a first train to exist.
        Scene.Load(GameMode.journey, 7);
        return Scene.Placed("Train")[0];
    }

    [Fact]
    public void ABoostedBikeBlastsATrainItTouches()
    {
        var train = FirstTrain();
        Scene.Bike.boosterOn = true;
        // The last child collider is a carriage, so touching a carriage, and not only the train's
        // root, counts as touching the train.
        var carriage = train.gameObject.GetComponentsInChildren<Collider>().Last();
        Scene.Bike.gameObject.SendMessage("OnTriggerEnter", carriage);

        // The blast removes the train, stops it at speed 0 and leaves one effect at its position,
        // which is gone after 2.1 seconds.
        Assert.Empty(Scene.Placed("Train"));
        Assert.Equal(0, train.GetComponent<TrainMovement>()._speed);
        var blast = Assert.Single(Scene.Placed("BlastEffect"));
        Assert.Equal(train.position, blast.position);
        Engine.Run(2.1f);
        Assert.Empty(Scene.Placed("BlastEffect"));
    }

    [Fact]
    public void NothingIsBlastedWithoutTheBoosterWhilePausedOrByASafeCollider()
    {
        var train = FirstTrain();
        var danger = train.GetComponent<Collider>();
        // The three touches try no booster, an untagged train and a paused game; none of them
        // blasts the train.
        Scene.Bike.gameObject.SendMessage("OnTriggerEnter", danger);

        Scene.Bike.boosterOn = true;
        train.gameObject.tag = "Untagged";
        Scene.Bike.gameObject.SendMessage("OnTriggerEnter", danger);

        train.gameObject.tag = "Danger";
        GameManager.isPause = true;
        Scene.Bike.gameObject.SendMessage("OnTriggerEnter", danger);

        Assert.Single(Scene.Placed("Train"));
        Assert.Empty(Scene.Placed("BlastEffect"));
    }
}
