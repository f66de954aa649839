// The host's part: takes a mode and a number of seconds, sets the mode as the menu would, loads the
// scene, runs the frames, prints one status line a second (and what was placed), then quits.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

if (args.Length != 2 || !Enum.TryParse(args[0], out GameMode mode) || !int.TryParse(args[1], out int seconds))
{
    Console.Error.WriteLine("usage: MODE SECONDS (MODE: journey, challenge, help, multiplay)");
    return 2;
}
GameManager._mode = mode;
GameScene.Load();
var placed = new HashSet<Transform>();
for (int second = 1; second <= seconds; second++)
{
    Engine.Run(1);
    // A challenge waits for its panel's button; the player taps it after two seconds.
    if (second == 2 && mode == GameMode.challenge)
        GameManager.Instance.ChallengeBegin();
    var ui = UIHandler.Instance;
    var bike = GameObject.Find("Bike_Main").transform;
    Console.WriteLine($"{second,3}s {GameManager._mode} paused={GameManager.isPause} help={GameManager.HelpActive} " +
        $"turning={GameManager.Instance._bikeControl.turningAllowed} countdown='{GameObject.Find("CountDown").GetComponent<Text>().text}' " +
        $"distance={GameManager.Instance.distance} score='{ui.textfields[0].text}' bike={bike.position} track={TrackCreator.Instance.count} " +
        $"page={Array.FindIndex(GameScene.pages, p => p.activeSelf)} challengePanel={GameScene.challengePanel.activeSelf} " +
        $"opponent={GameObject.Find("Bike_Opponent") != null} map={GameObject.Find("Map") != null} '{ui.textfields[7].text}' '{ui.textfields[6].text}'");
    foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name.EndsWith("(Clone)") && placed.Add(t)))
        Console.WriteLine($"      placed {t.name.Replace("(Clone)", "")} at {t.position}" +
            (t.GetComponent<TrainMovement>() is TrainMovement train ? $" speed {train._speed} carriages {t.GetComponent<SnakeControler>().totalShells}" : ""));
}
Application.Quit();
return 0;
