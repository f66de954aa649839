/*
 * Runs one round of the bike game. Awake picks the startup path from the static _mode (forced to
 * help while the saved help flag is 0) and starts a countdown that clears the shared isPause flag.
 * Start gathers every material under allSets so ChangeWorldCurve can write the bend offset.
 * Update, while unpaused, blends skybox, fog and light tint toward a theme colour or white and
 * derives distance from player z. In multiplay it also ends the race at a randomly chosen target,
 * moves the map markers and picks which bike the spawners follow. Other scripts call Fail,
 * AddFuel, AddCoin and Contiue through Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoBehaviour {

    public static bool trainsMovable = true;
    /// <summary>
    /// Read by Update here and by JumpSliderControl and PlayerBooster; Awake sets it true and a
    /// countdown or ChallengeBegin clears it.
    /// </summary>
    public static bool isPause = false;

    [SerializeField]
    private Transform _player;
    [SerializeField]
    private Transform _oppPlayer;
    [SerializeField]
    private Transform _map;
    /// <summary>
    /// Multiplay race goals; distanceIndex picks one, e.g. index 2 means the first to reach 1000
    /// wins.
    /// </summary>
    int[] targetDistances = { 500,800,1000 };
    public static int Score = 0;

    public int distance = 0;
    public int jumps = 0;
    public int fuelsCollected = 0;
    int bonusDistance = 0;

    int oppDistance = 0;
    /// <summary>
    /// Static, so without a multiplay reassignment it keeps its last value; the default 1 selects
    /// 800.
    /// </summary>
    public static int distanceIndex = 1;

   public static GameManager Instance;
    /// <summary>
    /// Read in Awake to choose the startup path; this class only ever sets it to help.
    /// </summary>
    public static GameMode _mode;

    #region Play Object 

    /// <summary>
    /// Set in help mode; JumpSliderControl ignores mouse release while it is true.
    /// </summary>
    public static  bool HelpActive = false;
    [SerializeField]
    public ParticleSystem collectEffect;
    [SerializeField]
    public ParticleSystem fuelEffect;
    [SerializeField]
    public ParticleSystem boosterEffect;
    [SerializeField]
    public ParticleSystem blastEffect;
    [SerializeField]
    private Light _light;
    [SerializeField]
    public GameObject helpUI;
    [SerializeField]
    public BikeControl _bikeControl;
    [SerializeField]
    private Text _countDownTxt;
    [SerializeField]
    private Text resetTxt;
    /// <summary>
    /// One-shot blend flags consumed by Update; each clears itself once the tint exactly equals its
    /// target.
    /// </summary>
    bool changeToNight = false;
    bool changeToDay = false;


    #endregion

    #region ChangeTheme
    /// <summary>
    /// Kept within 0..100 by AddFuel; Contiue refills it to 100.
    /// </summary>
    public float fuelLevel = 100;
    bool changeTheme = false;
    int randomTheme = 0;
    /// <summary>
    /// Built in Start from every MeshRenderer under allSets; allMaterials[0] also serves as the
    /// reference for the current curve offset.
    /// </summary>
    List<Material> allMaterials;
    public Material sampleMat;

    MeshRenderer[] allRenderers;
    [SerializeField]
    GameObject allSets;
    [SerializeField]
    Material[] otherMaterials;

    #endregion

    #region Text Animation
    [SerializeField]
    Animator textAnimation;
    #endregion

    [SerializeField]
    private Color nightColor;

    [SerializeField]
    private Color[] themeColors;
    public static int coinsCollected = 0;
    // navigation
    [SerializeField]
    RectTransform _point1, _point2;

  

    /// <summary>
    /// Instance is assigned before anything else so other scripts can reach it from their Start;
    /// the round stays paused until a countdown or ChallengeBegin clears isPause.
    /// </summary>
    private void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
        isPause = true;
        helpUI.gameObject.SetActive(false);
        _countDownTxt.text = string.Empty;
        // Setting the flag further down makes help appear only on the first run.
        if (PlayerPrefs.GetInt(GameEnums.helpShowed, 0) == 0)
        {
            _mode = GameMode.help;
        }
        // Challenge mode starts no countdown here, so it stays paused until ChallengeBegin.
        if (_mode == GameMode.challenge)
        { }
        else if (_mode == GameMode.journey)
        {
            StartCoroutine(countDown());

        }
        else if (_mode == GameMode.help)
        {
            StartCoroutine(countDownSmall());
            helpUI.gameObject.SetActive(true);
            HelpActive = true;
            PlayerPrefs.SetInt(GameEnums.helpShowed, 1);
            _bikeControl.turningAllowed = false;
        }
        else if(_mode == GameMode.multiplay)
        {
            StartCoroutine(countDown());
            Camera.main.transform.position += Vector3.right * 1.8f;
            // Random.Range with ints excludes the upper bound, giving an index from 0 to 2.
            distanceIndex = Random.Range(0, targetDistances.Length);
        }

        // Resets the skybox tint to white so each round starts from the day colour that SetDayMode
        // blends back to.
        RenderSettings.skybox.SetColor("_Tint", Color.white);
        HideTextAnim();

        _oppPlayer.gameObject.SetActive(_mode == GameMode.multiplay);
        _map.gameObject.SetActive(_mode == GameMode.multiplay);
    }

    /// <summary>
    /// Shows 3, 2, 1 and GO one second apart, each popping in from zero scale over 0.7 s via
    /// DOTween From(), then unpauses after about four seconds.
    /// </summary>
    IEnumerator countDown()
    {
        _countDownTxt.text = "3";
         _countDownTxt.transform.DOScale(Vector3.zero, 0.7f).From();
        yield return new WaitForSeconds(1);
        _countDownTxt.text = "2";
        _countDownTxt.transform.DOScale(Vector3.zero, 0.7f).From();
        yield return new WaitForSeconds(1);
        _countDownTxt.text = "1";
        _countDownTxt.transform.DOScale(Vector3.zero, 0.7f).From();
        yield return new WaitForSeconds(1);
        _countDownTxt.text = "GO";
        _countDownTxt.transform.DOScale(Vector3.zero, 0.7f).From();
        yield return new WaitForSeconds(1);
        isPause = false;
        _countDownTxt.text = string.Empty;
    }

    /// <summary>
    /// Help-mode start: a two-second wait before unpausing, with no numbers shown.
    /// </summary>
    IEnumerator countDownSmall()
    {
        yield return new WaitForSeconds(1);
        _countDownTxt.transform.DOScale(Vector3.zero, 0.7f).From();
        yield return new WaitForSeconds(1);
        isPause = false;
        _countDownTxt.text = string.Empty;
    }
    public void ChangeTheme()
    {
        randomTheme = Random.Range(0, themeColors.Length); // only if you want random 

    }

    /// <summary>
    /// Clears changeToDay so the two blends never run together, and picks the themeColors entry
    /// Update blends toward.
    /// </summary>
    public void SetNightMode()
    {
        changeToNight = true;
        changeToDay = false;
        randomTheme = Random.Range(0, themeColors.Length); // only if you want random 
    }
    public void SetDayMode()
    {
        changeToNight = false;
        changeToDay = true;
    }

    /// <summary>
    /// Requires at least one renderer with a material under allSets, because allMaterials[0] is
    /// read at once. The curve is snapped to (3,0,0,0) without lerping.
    /// </summary>
    private void Start()
    {
        allRenderers = allSets.GetComponentsInChildren<MeshRenderer>();
        allMaterials = new List<Material>();
        for (int i = 0; i < allRenderers.Length; i++)
        {
            for (int j = 0; j < allRenderers[i].materials.Length; j++)
                allMaterials.Add(allRenderers[i].materials[j]);
        }
        sampleMat = allMaterials[0];
        targetVector = new Vector4(3, 0, 0, 0);
        ChangeWorldCurve(false);

        coinsCollected = 0;
        // Pushes distance to the in-game score text once per second, starting after one second.
        InvokeRepeating("PlayerDistanceCalc", 1, 1);
        UIHandler.Instance.ShowIGChallengeUI(_mode == GameMode.challenge);
        if(_mode == GameMode.multiplay)
        {
            UIHandler.Instance.pauseButton.interactable = false;
        }
        if (GameObject.Find("CanvasLoading"))
            Destroy(GameObject.Find("CanvasLoading").gameObject);
    }
    public void CollectEffect()
    {
        collectEffect.Play();
    }
    public void FuelEffect()
    {
        fuelEffect.Play();
    }

    private void PlayerDistanceCalc()
    {
        UIHandler.Instance.ShowScoreIngame(distance + string.Empty);
    }

    Vector4 curveVal = new Vector4();

    public Vector4 targetVector = new Vector4(0,0,0,0);

    /// <summary>
    /// With needLerp it moves every material from the first material's offset toward targetVector
    /// by deltaTime*0.5 (about 0.8% of the gap at 60 fps), so it must be called every frame to
    /// converge. Without it, the offset snaps to targetVector.
    /// </summary>
    public void ChangeWorldCurve(bool needLerp)
    {
        Vector4 curveVal = allMaterials[0].GetVector("_QOffset");
        if (needLerp)
        {
            foreach(Material mat in allMaterials)
            {
                mat.SetVector("_QOffset", Vector4.Lerp(curveVal, targetVector, Time.deltaTime * 0.5f));
            }
            foreach (Material mat in otherMaterials)
            {
                mat.SetVector("_QOffset", Vector4.Lerp(curveVal, targetVector, Time.deltaTime * 0.5f));
            }
        }
        else
        {
            foreach (Material mat in allMaterials)
            {
                mat.SetVector("_QOffset", targetVector);
            }
            foreach (Material mat in otherMaterials)
            {
                mat.SetVector("_QOffset", targetVector);
            }
        }
    }
    private void Update()
    {
        if (isPause)
            return;
        if (changeToNight)
        {
            // t = deltaTime*2 closes about 3.3% of the remaining gap per frame at 60 fps.
            Color color = Color.Lerp(RenderSettings.skybox.GetColor("_Tint"), themeColors[randomTheme], Time.deltaTime * 2);
            RenderSettings.skybox.SetColor("_Tint", color);
            RenderSettings.fogColor = color;
            _light.color = color;
            if (color == themeColors[randomTheme])
                changeToNight = false;
        }
        if (changeToDay)
        {
            Color color = Color.Lerp(RenderSettings.skybox.GetColor("_Tint"), Color.white, Time.deltaTime * 2);
            RenderSettings.skybox.SetColor("_Tint", color);
            RenderSettings.fogColor = color;
            _light.color = color;
            if (color == Color.white)
                changeToDay = false;
        }
        // Distance is world z scaled by 0.3 plus bonusDistance, e.g. z 1000 gives 300 before any
        // bonus.
        distance = Mathf.RoundToInt(_player.transform.position.z * 0.3f) + bonusDistance;
        // Milestone text appears whenever distance is an exact multiple of 500, e.g. 500 or 1000.
        if (distance % 500 == 0)
        {
            textAnimation.enabled = true;
            textAnimation.GetComponent<Text>().text = distance.ToString();
        }
        if(_mode == GameMode.multiplay)
        {
            // Uses the same 0.3 scale as the player but adds no bonus.
            oppDistance = Mathf.RoundToInt(_oppPlayer.transform.position.z * 0.3f);
            // Setting isPause stops later Updates. If both bikes reach the target in the same
            // frame, the opponent block runs last and its text is what remains.
            if (distance >= targetDistances[distanceIndex])
            {
                isPause = true;
                UIHandler.Instance.ShowPage(5, 1);
                UIHandler.Instance.ShowScores();
                UIHandler.Instance.textfields[7].text = "YOU WON";
                UIHandler.Instance.textfields[6].text = "Distance: "+ distance+ " Meters";
            }
            if (oppDistance >= targetDistances[distanceIndex])
            {
                isPause = true;
                UIHandler.Instance.ShowPage(5, 1);
                UIHandler.Instance.ShowScores();
                UIHandler.Instance.textfields[7].text = "OPPONENT WON";
                UIHandler.Instance.textfields[6].text = "Distance: " + distance + " Meters";
            }

            Vector3 playerPoint = _point1.localPosition;
            Vector3 oppPoint = _point2.localPosition;

            // Integer arithmetic maps progress onto -300..300, e.g. distance 400 of 800 gives
            // 600*400/800-300 = 0, the midpoint.
            playerPoint.x = 600 * distance / targetDistances[distanceIndex] - 300;
            oppPoint.x = 600 * oppDistance / targetDistances[distanceIndex] - 300;

            _point1.localPosition = playerPoint;
            _point2.localPosition = oppPoint;

            // Train spawning follows whichever bike is further ahead; TrackCreator's bike is set
            // only when the player leads.
            if(_player.transform.position.z > _oppPlayer.transform.position.z)
            {
                TrackCreator.Instance.bike = _player.transform;
                TrainsCreator.Instance._player = _player.transform;
            }
            else
            {
                TrainsCreator.Instance._player = _oppPlayer.transform;
            }
        }
    }

    public void HideTextAnim()
    {
        textAnimation.GetComponent<Text>().text = string.Empty;
        textAnimation.enabled = false;
    }

    /// <summary>
    /// Clamped, e.g. 90 plus 25 gives 100; each call counts as one collected fuel.
    /// </summary>
    public void AddFuel(int val)
    {
        fuelLevel += val;
        fuelLevel = Mathf.Clamp(fuelLevel, 0, 100);
        FuelEffect();
        fuelsCollected++;
    }

    /// <summary>
    /// In multiplay the game is not paused: the given bike, which must be non-null there, stops and
    /// resets after four seconds. Otherwise the round pauses, str goes to the fail screen and the
    /// main bike stops, whatever bike was passed.
    /// </summary>
    public void Fail(BikeControl _bike =null, string str = "TRY AGAIN")
    {
        if(_mode == GameMode.multiplay)
        {
            _bike.StopBike();
            StartCoroutine(MultiPlayerReset(_bike));
            return;
        }
        isPause = true;
        UIHandler.Instance.ShowFail(str);
        Instance._bikeControl.StopBike();
        
    }
    /// <summary>
    /// The reset message is shown only for a bike named with Bike_Main, but it is cleared after
    /// every reset.
    /// </summary>
    IEnumerator MultiPlayerReset(BikeControl bike)
    {
        Debug.LogError("MultiPlayerReset" + bike.name);
        if(bike.name.Contains("Bike_Main"))
        {
            resetTxt.text = "PLAYER RESETTING";
        }
        yield return new WaitForSeconds(4);
        bike.ResetBike();
        resetTxt.text = string.Empty;
    }

    public void AddCoin()
    {
        coinsCollected++;
        UIHandler.Instance.AddCoin();
    }

    /// <summary>
    /// Checks fuel before refilling, so the bike is reset only if fuel remained. It then unpauses
    /// and restores fuel to 100.
    /// </summary>
    public static void Contiue()
    {
       UIHandler.Instance.ShowPage(0);
        if (Instance.fuelLevel > 0)
        {
            Instance._bikeControl.ResetBike();
        }
        isPause = false;

        Instance.fuelLevel = 100;
    }

    public void ChallengeBegin()
    {
        isPause = false;
        UIHandler.Instance.ShowIGChallengeUI(false);
    }
    #region RewardVideos
    /// <summary>
    /// Grants 500 coins only when the ad callback reports true.
    /// </summary>
    public void WatchVideoClick()
    {
        AdManager.instance.ShowRewardVideoWithCallback(delegate (bool result)
        {
            if (result)
            {
                StoreManager.AddCoins(500, true);
            }
        });
    }

    private static AdManager.RewardVideoCallback rewardVideoCallback;

    #endregion
}
