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
        GameManager._mode = mode;
        GameScene.Load();
        Engine.Frame();
        Engine.Run(seconds);
    }

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
}
