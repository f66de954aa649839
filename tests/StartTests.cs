/*
 * Checks the journey start: a countdown from 3 to GO, one step per second while paused, then play
 * without the loading canvas, with the bike moving.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void JourneyCountsDownThenPlaysAndShowsTheDistance()
    {
        Scene.Load(GameMode.journey);
        var shown = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            Assert.True(GameManager.isPause);
            shown.Add(Scene.Text("CountDown"));
            Engine.Run(1);
        }
        Assert.Equal(new[] { "3", "2", "1", "GO" }, shown);
        Assert.False(GameManager.isPause);
        Assert.Null(GameObject.Find("CanvasLoading"));
        Engine.Run(3);
        Assert.True(Scene.Bike.transform.position.z > 0);
        // Text field 0 shows the distance.
        Assert.Equal(GameManager.Instance.distance.ToString(), Scene.Texts[0].text);
    }
}
