// The host's part: builds what the game's scene file would hold. Objects and components are made,
// serialized fields are set by reflection as the engine's loader does, prefabs are templates, and
// all art is blank.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds as statics the three UI objects that Program and ModeTests read after Load. Each Load
/// replaces them with fresh objects.
/// </summary>
public static class GameScene
{
    public static GameObject helpUI, challengePanel;
    public static GameObject[] pages;

    public static void Load()
    {
        // Empties the object list, the pending and live behaviours and the coroutines, and resets
        // the clock, so a second Load in the same process starts from an empty scene. Game statics
        // and PlayerPrefs are left as they are.
        Engine.Clear();
        new GameObject("CanvasLoading");
        new GameObject("Main Camera").AddComponent<Camera>();
        RenderSettings.skybox = new Material();

        var bike = new GameObject("Bike_Main").AddComponent<BikeControl>();
        Add<PlayerBooster>(bike.gameObject, "_player", bike);
        Add<JumpSliderControl>(new GameObject("SwipeArea"), "_bike", bike);
        // The opponent has its own speed of 43 against the player's default of 45. With both
        // running, the player gains 2 units a second, or 20 over ten seconds.
        var opponent = Add<BikeControl>(new GameObject("Bike_Opponent"), "_speed", 43f);
        var map = new GameObject("Map");
        // Each point gets a RectTransform as a second component beside the Transform its
        // GameObject was made with. The parenting below goes through that first Transform, while
        // the RectTransform is what _point1 and _point2 receive.
        var points = new[] { "Point1", "Point2" }.Select(n => new GameObject(n).AddComponent<RectTransform>()).ToArray();
        foreach (var point in points)
            point.transform.parent = map.transform;

        var texts = Enumerable.Range(0, 8).Select(i => Text("Text" + i)).ToArray();
        pages = Enumerable.Range(0, 6).Select(i => new GameObject("Page" + i)).ToArray();
        foreach (var page in pages.Skip(1))
            page.SetActive(false);
        challengePanel = new GameObject("ChallengePanel");
        Add<UIHandler>(new GameObject("UI"), "pauseButton", new GameObject("PauseButton").AddComponent<Button>(),
            "textfields", texts, "pages", pages, "_igChallengeUI", challengePanel);

        var sets = new GameObject("Sets");
        var set = new GameObject("Set").AddComponent<MeshRenderer>();
        set.transform.parent = sets.transform;
        set.materials = new[] { new Material(), new Material() };
        var banner = Text("Banner").gameObject.AddComponent<Animator>();
        helpUI = new GameObject("HelpUI");

        Add<GameManager>(new GameObject("GameManager"), "_player", bike.transform, "_oppPlayer", opponent.transform, "_map", map.transform,
            "collectEffect", Effect("CollectEffect"), "fuelEffect", Effect("FuelEffect"), "boosterEffect", Effect("BoosterEffect"),
            "blastEffect", Engine.Template(Effect("BlastEffect").gameObject).GetComponent<ParticleSystem>(), "_light", new GameObject("Light").AddComponent<Light>(),
            "helpUI", helpUI, "_bikeControl", bike, "_countDownTxt", Text("CountDown"), "resetTxt", Text("Reset"),
            "allSets", sets, "otherMaterials", new[] { new Material() }, "textAnimation", banner,
            "nightColor", new Color(0.1f, 0.1f, 0.3f), "themeColors", new[] { new Color(0.2f, 0.2f, 0.5f), new Color(0.6f, 0.3f, 0.2f) },
            "_point1", points[0], "_point2", points[1]);

        // Prefab has already taken the train out of the scene. The behaviours added here are
        // therefore dropped from the pending list at the next frame, and only the placed copies
        // wake and move.
        var train = Add<TrainMovement>(Prefab("Train", "Danger")).gameObject;
        // With the default shell length of 20, each placed copy of the train gets two carriages,
        // 20 and 40 ahead of its head, as its children.
        Add<SnakeControler>(train, "_shell", Prefab("Shell", "Danger"), "totalShells", 2);
        Add<TrackCreator>(new GameObject("TrackCreator"), "bike", bike.transform, "_track", Prefab("Track"), "_station", Prefab("Station"));
        Add<TrainsCreator>(new GameObject("TrainsCreator"), "trainObject", train, "trainObjects", new[] { train },
            "_coin", Prefab("Coin"), "_coinHelp", Prefab("CoinHelp"), "_ramp", Prefab("Ramp"), "_fuel", Prefab("Fuel"),
            "_booster", Prefab("Booster"), "_challengeBooster", Prefab("ChallengeBooster"),
            "_stoppages", new[] { Prefab("Stoppage") }, "_slideStops", new[] { Prefab("SlideStop") }, "_player", bike.transform);
    }

    /// <summary>
    /// Takes name and value pairs and writes each value into a public or private instance field of
    /// T by reflection. A name that T does not declare makes GetField return null, and SetValue
    /// then throws. The values land before the next frame runs Awake, so the component starts with
    /// them.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    static Text Text(string name) => new GameObject(name).AddComponent<Text>();

    static ParticleSystem Effect(string name) => new GameObject(name).AddComponent<ParticleSystem>();

    /// <summary>A blank prefab template with a collider.</summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        // The tag is set before the object becomes a template, and Engine.Copy carries it to every
        // copy.
        var go = Engine.Template(new GameObject(name) { tag = tag });
        go.AddComponent<Collider>();
        return go;
    }
}
