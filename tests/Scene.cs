using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scene as a fresh start would, with the tutorial already seen unless help is asked for.</summary>
static class Scene
{
    public static BikeControl Bike => GameObject.Find("Bike_Main").GetComponent<BikeControl>();
    public static Text[] Texts => UIHandler.Instance.textfields;

    public static void Load(GameMode mode, float seconds = 0)
    {
        PlayerPrefs.DeleteAll();
        if (mode != GameMode.help)
            PlayerPrefs.SetInt(GameEnums.helpShowed, 1);
        Random.InitState(1);
        GameManager.HelpActive = false;
        GameManager.trainsMovable = true;
        GameManager._mode = mode;
        GameScene.Load();
        Engine.Frame();
        Engine.Run(seconds);
    }

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>The copies of a prefab that are in the scene.</summary>
    public static Transform[] Placed(string prefab) =>
        Object.FindObjectsOfType<Transform>().Where(t => t.name == prefab + "(Clone)").ToArray();

    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
