/*
 * Spawns trains, coins, boosters, fuel, ramps and barriers ahead of the player on a timer, or
 * places one fixed layout at start in help mode. Each tick of the timer in Update calls
 * AddNewTrain, which sets distanceToAdd and picks the wait before the next tick. The item methods
 * then run in a fixed order, and each one pushes distanceToAdd 30 further, so items that fire on
 * the same tick stand in a row behind the train. Lane choice reads TrackCreator.Instance.IsStation
 * and trainPlaced, and the first four tracks get shorter spawn distances and slower trains.
 */
using UnityEngine;

public class TrainsCreator : MonoBehaviour
{
    [SerializeField]
    private GameObject trainObject;

    [SerializeField]
    private GameObject _coin;
    [SerializeField]
    private GameObject _coinHelp;
    [SerializeField]
    private GameObject _ramp;
    [SerializeField]
    private GameObject _fuel;
    [SerializeField]
    private GameObject _booster;
    [SerializeField]
    private GameObject _challengeBooster;
    [SerializeField]
    private GameObject[] _stoppages;
    [SerializeField]
    private GameObject[] _slideStops;

    /// <summary>
    /// Train prefabs; each spawn picks one of them at random with an equal chance.
    /// </summary>
    [SerializeField] private GameObject[] trainObjects;

    [SerializeField]
    private TrackCreator _trackGenerator;

    /// <summary>
    /// Static handle set in Awake; if several instances wake, the last one to run Awake holds it.
    /// </summary>
    public static TrainsCreator Instance;

    /// <summary>
    /// Seconds between spawns. AddNewTrain sets it again after every train, so the 1.5 only covers
    /// the first spawn.
    /// </summary>
    private float _interval = 1.5f;
    private bool fuelAdded, rampAdded, coinsAdded;
    private float _delay;
    /// <summary>
    /// Halved to 168 and every 2nd spawn while TrackCreator.Instance.count is below 4; otherwise
    /// restored to realLength and every 5th spawn.
    /// </summary>
    private int rampsFrequency = 5;
    private float trackLength = 336;
    private float realLength = 336;

    /// <summary>
    /// Spawn tick counter that drives the modulo schedule in Update. It still counts up when
    /// trainsCreationEnabled is false.
    /// </summary>
    private int created;

    private int trackIndex = 2;

    /// <summary>
    /// Z position of the next object. AddNewTrain resets it to player z plus trackLength, and each
    /// later item adds 30 before it spawns.
    /// </summary>
    private float distanceToAdd;

    /// <summary>
    /// Lane x offsets. At a station the trainPlaced value selects a two-lane set instead: 0 drops
    /// lane 0, 1 drops -4, 2 drops 4.
    /// </summary>
    private float[] xPoses = new float[] { -4, 0, 4 };
    private float[] xPosesStationsCenter = new float[] { -4, 4 };
    private float[] xPosesStationsLeft = new float[] { 0, 4 };
    private float[] xPosesStationsRight = new float[] { 0, -4 };

    [SerializeField]
    public Transform _player;

    /// <summary>
    /// When false, every spawn method returns at once, but Update still resets _delay and counts
    /// ticks.
    /// </summary>
    [HideInInspector]
    public bool trainsCreationEnabled = true;


    /// <summary>
    /// Speed given to newly spawned trains once count reaches 4; it also sets the spawn interval
    /// while below 60.
    /// </summary>
    private int trainsSpeed = 30;


    void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Help mode places its layout once here. Update never spawns in help mode, though _delay
        // still grows.
        if(GameManager._mode == GameMode.help)
        {
            HelpModeCreation();
        }
    }



    private void Update()
    {
        // While paused, _delay stops growing, so the wait resumes where it left off.
        if (GameManager.isPause)
        {
            return;
        }

        _delay += Time.deltaTime;
        // _delay is set back to 0 rather than reduced by the interval, so any overshoot past
        // _interval is dropped.
        if (_delay > _interval && GameManager._mode != GameMode.help)
        {
            if (TrackCreator.Instance.count < 4) {
                trackLength = realLength / 2;

                rampsFrequency = 2;
            } else
            {
                trackLength = realLength;

                rampsFrequency = 5;
            }

            // Example for created = 12 in multiplay with count of 4 or more: train at player z +
            // 336, coins at +366 (12 % 3), booster at +396 (12 % 6), stoppage at +426 (12 % 4).
            // There is no fuel (12 % 8) and no ramp (12 % 5).
            _delay = 0;
            AddNewTrain();
            created++;
            if (created % 3 == 0)
            {
                CreateCoins();
            }
            // Boosters come every 6th spawn in multiplay and every 16th in other modes.
            if (created % (GameManager._mode == GameMode.multiplay ? 6 : 16) == 0)
            {
                AddBooster();
            }
            if (created % 8 == 0 && GameManager._mode == GameMode.challenge)
            {
                AddFuel();
            }
            if (created % rampsFrequency == 0)
            {
                AddRamp();
            }
            // The stoppage is called last, so it lands furthest along on ticks where several items
            // fire.
            if(created % 4 == 0)
            {
                AddStopage();
            }

            fuelAdded = false;
            rampAdded = false;
            coinsAdded = false;
        }
    }

    private void HelpModeCreation()
    {
        

        AddHelpObstacles();
    }

    private void AddNewTrain()
    {
        if (!trainsCreationEnabled)
            return;

        // Recomputed from the player's current z each time, which anchors the whole row of items
        // for this tick.
        distanceToAdd = _player.position.z + trackLength;
        var train = Instantiate(trainObjects[Random.Range(0, trainObjects.Length)], Vector3.forward * distanceToAdd, Quaternion.identity);


        train.transform.position += Vector3.up * 2;

        int xPosIndex = 0;

        // At a station, a trainPlaced value outside 0 to 2 matches no branch, so the train stays
        // at x 0. The item methods below share this.
        if (!TrackCreator.Instance.IsStation)
        {
            xPosIndex = Random.Range(0, xPoses.Length);
            train.transform.position += Vector3.right * xPoses[xPosIndex];
        
        }
        else if (TrackCreator.Instance.trainPlaced == 0)
        {

            xPosIndex = Random.Range(0, xPosesStationsCenter.Length);
            train.transform.position += Vector3.right * xPosesStationsCenter[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 1)
        {
            xPosIndex = Random.Range(0, xPosesStationsLeft.Length);
            train.transform.position += Vector3.right * xPosesStationsLeft[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 2)
        {
            xPosIndex = Random.Range(0, xPosesStationsRight.Length);
            train.transform.position += Vector3.right * xPosesStationsRight[xPosIndex];
        }


        int shells;

        // On the first four tracks speed is fixed: 40 in challenge mode, 10 in other modes.
        // trainsSpeed is ignored there.
        if (TrackCreator.Instance.count < 4)
        {
            if(GameManager._mode == GameMode.challenge)
            train.GetComponent<TrainMovement>()._speed = 40;
            else
                train.GetComponent<TrainMovement>()._speed = 10;

            // Unity's integer Random.Range excludes the max, so this always gives 1 shell.
            shells = Random.Range(1, 2);

            train.GetComponent<SnakeControler>().totalShells = shells;

        }
        else
        {

            train.GetComponent<TrainMovement>()._speed = trainsSpeed;

            // Gives 2 to 9 shells.
            shells = Random.Range(2, 10);
            train.GetComponent<SnakeControler>().totalShells = shells;

        }

        // Longer trains get longer waits: above 7 shells, 2.8 to 3.2 s; 6 or 7 shells, 2.0 to 2.5
        // s; 3 to 5 shells, 1.5 to 2 s; 1 or 2 shells, 0.7 to 1.2 s.
        if (shells > 7)
        {
            _interval = Random.Range(2.8f, 3.2f);
        }
        else if (shells > 5)
        {
            _interval = Random.Range(2.0f, 2.5f);
        }
        else if (shells >= 3)
        {
            _interval = Random.Range(1.5f, 2f);
        }
        else
        {
            _interval = Random.Range(.7f, 1.2f);
        }

        // This is integer division, so the value is whole seconds. With trainsSpeed 30 it gives
        // 150 / 30 = 5.
        if (TrackCreator.Instance.count < 4)
        {
            _interval = 150 / trainsSpeed;
        }

        // This runs after the count check and wins whenever speed is below 60. At 30 it gives 100
        // / 30 = 3, and at 58 it gives 1. So the shell-based interval only survives at speed 60 or
        // above with count of 4 or more. With count below 4 at speed 60 the interval is 150 / 60 =
        // 2.
        if (trainsSpeed < 60)
        {
            _interval = 100 / trainsSpeed;
        }
    }

    public void InCreaseTrainsSpeed()
    {
        // Each call adds 2 up to a cap of 70. Trains already spawned keep their speed, because
        // speed is only set at spawn.
        trainsSpeed += 2;
        trainsSpeed = Mathf.Clamp(trainsSpeed, 0, 70);
    }


    void AddRamp()
    {
        if (!trainsCreationEnabled)
            return;

        int xPosIndex;
        // Ramps stand 30 past the previous item of this tick, not past the train itself.
        distanceToAdd += 30;
        var ramp = Instantiate(_ramp, Vector3.forward * distanceToAdd, _ramp.transform.rotation);
        ramp.transform.position += Vector3.up * 1.47f;
        if (!TrackCreator.Instance.IsStation)
        {
            xPosIndex = Random.Range(0, xPoses.Length);
            ramp.transform.position += Vector3.right * xPoses[xPosIndex];

        }
        else if (TrackCreator.Instance.trainPlaced == 0)
        {

            xPosIndex = Random.Range(0, xPosesStationsCenter.Length);
            ramp.transform.position += Vector3.right * xPosesStationsCenter[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 1)
        {
            xPosIndex = Random.Range(0, xPosesStationsLeft.Length);
            ramp.transform.position += Vector3.right * xPosesStationsLeft[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 2)
        {
            xPosIndex = Random.Range(0, xPosesStationsRight.Length);
            ramp.transform.position += Vector3.right * xPosesStationsRight[xPosIndex];
        }
        rampAdded = true;
    }

    void AddFuel()
    {
        if (!trainsCreationEnabled)
            return;

        int xPosIndex;

        distanceToAdd += 30;
        var fuel = Instantiate(_fuel, Vector3.forward * distanceToAdd, _fuel.transform.rotation);
        fuel.transform.position += Vector3.up * .8f;
        if (!TrackCreator.Instance.IsStation)
        {
            xPosIndex = Random.Range(0, xPoses.Length);
            fuel.transform.position += Vector3.right * xPoses[xPosIndex];

        }
        else if (TrackCreator.Instance.trainPlaced == 0)
        {

            xPosIndex = Random.Range(0, xPosesStationsCenter.Length);
            fuel.transform.position += Vector3.right * xPosesStationsCenter[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 1)
        {
            xPosIndex = Random.Range(0, xPosesStationsLeft.Length);
            fuel.transform.position += Vector3.right * xPosesStationsLeft[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 2)
        {
            xPosIndex = Random.Range(0, xPosesStationsRight.Length);
            fuel.transform.position += Vector3.right * xPosesStationsRight[xPosIndex];
        }
        fuelAdded = true;
    }

    void AddBooster()
    {
        if (!trainsCreationEnabled)
            return;

        int xPosIndex;

        // The lane is drawn on its own, so a booster can share the train's lane or another one.
        distanceToAdd += 30;
        var booster = Instantiate(_booster, Vector3.forward * distanceToAdd, _booster.transform.rotation);
        booster.transform.position += Vector3.up * .8f;
        if (!TrackCreator.Instance.IsStation)
        {
            xPosIndex = Random.Range(0, xPoses.Length);
            booster.transform.position += Vector3.right * xPoses[xPosIndex];

        }
        else if (TrackCreator.Instance.trainPlaced == 0)
        {

            xPosIndex = Random.Range(0, xPosesStationsCenter.Length);
            booster.transform.position += Vector3.right * xPosesStationsCenter[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 1)
        {
            xPosIndex = Random.Range(0, xPosesStationsLeft.Length);
            booster.transform.position += Vector3.right * xPosesStationsLeft[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 2)
        {
            xPosIndex = Random.Range(0, xPosesStationsRight.Length);
            booster.transform.position += Vector3.right * xPosesStationsRight[xPosIndex];
        }
        fuelAdded = true;
    }

    void AddChBooster()
    {
        if (!trainsCreationEnabled)
            return;

        int xPosIndex;

        distanceToAdd += 30;
        var booster = Instantiate(_challengeBooster, Vector3.forward * distanceToAdd, _challengeBooster.transform.rotation);
        booster.transform.position += Vector3.up * .8f;
        if (!TrackCreator.Instance.IsStation)
        {
            xPosIndex = Random.Range(0, xPoses.Length);
            booster.transform.position += Vector3.right * xPoses[xPosIndex];

        }
        else if (TrackCreator.Instance.trainPlaced == 0)
        {

            xPosIndex = Random.Range(0, xPosesStationsCenter.Length);
            booster.transform.position += Vector3.right * xPosesStationsCenter[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 1)
        {
            xPosIndex = Random.Range(0, xPosesStationsLeft.Length);
            booster.transform.position += Vector3.right * xPosesStationsLeft[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 2)
        {
            xPosIndex = Random.Range(0, xPosesStationsRight.Length);
            booster.transform.position += Vector3.right * xPosesStationsRight[xPosIndex];
        }
        fuelAdded = true;
    }

    private void AddStopage()
    {
        if (!trainsCreationEnabled)
            return;
        int xPosIndex;
        // Picks a stoppage prefab at random; an empty _stoppages array makes the index access
        // throw.
        int rand = Random.Range(0, _stoppages.Length);
      
            // distanceToAdd advances even when a station destroys the object below, so later items
            // keep the gap.
            distanceToAdd += 30;
        var stoppage = Instantiate(_stoppages[rand], Vector3.forward * distanceToAdd, _stoppages[rand].transform.rotation);
        stoppage.transform.position += Vector3.up * .8f;
        if (!TrackCreator.Instance.IsStation)
        {
            xPosIndex = Random.Range(0, xPoses.Length);

        }
        else
        {
            // At a station the stoppage is spawned and then removed right away.
            Destroy(stoppage);
            return;
        }
    }

    private void AddSlideStop()
    {
        if (!trainsCreationEnabled)
            return;
        int xPosIndex;
        int rand = Random.Range(0, _slideStops.Length);

        // Same placement rules as the items above; nothing in Update calls it on a schedule.
        distanceToAdd += 30;
        var slideStop = Instantiate(_slideStops[rand], Vector3.forward * distanceToAdd, _slideStops[rand].transform.rotation);
        slideStop.transform.position += Vector3.up * .8f;
        if (!TrackCreator.Instance.IsStation)
        {
            xPosIndex = Random.Range(0, xPoses.Length);
            slideStop.transform.position += Vector3.right * xPoses[xPosIndex];

        }
        else if (TrackCreator.Instance.trainPlaced == 0)
        {

            xPosIndex = Random.Range(0, xPosesStationsCenter.Length);
            slideStop.transform.position += Vector3.right * xPosesStationsCenter[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 1)
        {
            xPosIndex = Random.Range(0, xPosesStationsLeft.Length);
            slideStop.transform.position += Vector3.right * xPosesStationsLeft[xPosIndex];
        }
        else if (TrackCreator.Instance.trainPlaced == 2)
        {
            xPosIndex = Random.Range(0, xPosesStationsRight.Length);
            slideStop.transform.position += Vector3.right * xPosesStationsRight[xPosIndex];
        }
    }
    void CreateCoins()
    {
        if (!trainsCreationEnabled)
            return;

        GameObject coin;
        int xPosIndex;

        // This shift happens before the station check, so it applies even when trainPlaced matches
        // no branch and no coins spawn.
        distanceToAdd += 30;




        // The coin row starts at the advanced distanceToAdd, 30 beyond the train, at a station too.
        if (!TrackCreator.Instance.IsStation)
        {
            xPosIndex = Random.Range(0, xPoses.Length);

            // Five coins spaced 4 apart in one lane, covering 16 units from distanceToAdd.
            for (int i = 0; i < 5; i++)
            {
                coin = Instantiate(_coin, Vector3.forward * distanceToAdd, Quaternion.identity);
                coin.transform.position += Vector3.up * .8f;

                coin.transform.position += Vector3.forward * (i * 4);

                coin.transform.position += Vector3.right * xPoses[xPosIndex];
            }
        }
        else if (TrackCreator.Instance.trainPlaced == 0)
        {

            xPosIndex = Random.Range(0, xPosesStationsCenter.Length);

            for (int i = 0; i < 5; i++)
            {
                coin = Instantiate(_coin, Vector3.forward * distanceToAdd, Quaternion.identity);
                coin.transform.position += Vector3.up * .8f;

                coin.transform.position += Vector3.forward * (i * 4);

                coin.transform.position += Vector3.right * xPosesStationsCenter[xPosIndex];
            }
        }
        else if (TrackCreator.Instance.trainPlaced == 1)
        {
            xPosIndex = Random.Range(0, xPosesStationsLeft.Length);

            for (int i = 0; i < 5; i++)
            {
                coin = Instantiate(_coin, Vector3.forward * distanceToAdd, Quaternion.identity);
                coin.transform.position += Vector3.up * .8f;

                coin.transform.position += Vector3.forward * (i * 4);

                coin.transform.position += Vector3.right * xPosesStationsLeft[xPosIndex];
            }
        }
        else if (TrackCreator.Instance.trainPlaced == 2)
        {
            xPosIndex = Random.Range(0, xPosesStationsRight.Length);

            for (int i = 0; i < 5; i++)
            {
                coin = Instantiate(_coin, Vector3.forward * distanceToAdd, Quaternion.identity);
                coin.transform.position += Vector3.up * .8f;

                    coin.transform.position += Vector3.forward * (i * 4);

                coin.transform.position += Vector3.right * xPosesStationsRight[xPosIndex];
            }
        }

        coinsAdded = true;
    }


    void AddHelpObstacles()
    {

        // Start runs before any Update changes trackLength, so the help train sits 336 ahead of
        // the player.
        distanceToAdd = _player.transform.position.z + trackLength;


        var train = Instantiate(trainObjects[Random.Range(0, trainObjects.Length)], Vector3.forward * distanceToAdd, Quaternion.identity);
        train.transform.position += Vector3.up * 2;

        // Help obstacles are placed back toward the player from the train, at 200, 130, 90 and 40
        // short of it. They alternate between the first stoppage and the first slide stop.
        var item = Instantiate(_stoppages[0], Vector3.forward * (distanceToAdd-200), _stoppages[0].transform.rotation);
        item.transform.position += Vector3.up * .8f;

         // Slide stops are lowered by 0.5 and shifted 6 to the left, unlike the centred stoppages.
         item = Instantiate(_slideStops[0], Vector3.forward * (distanceToAdd-130), _slideStops[0].transform.rotation);
        item.transform.position += Vector3.up * -.5f;
        item.transform.position += Vector3.right * -6;

         item = Instantiate(_stoppages[0], Vector3.forward * (distanceToAdd-90), _stoppages[0].transform.rotation);
        item.transform.position += Vector3.up * .8f;

         item = Instantiate(_slideStops[0], Vector3.forward * (distanceToAdd-40), _slideStops[0].transform.rotation);
        item.transform.position += Vector3.up * -.5f;
        item.transform.position += Vector3.right * -6;

        // The help coin sits level with the train in lane 4 and borrows the regular coin prefab's
        // rotation.
        item = Instantiate(_coinHelp, Vector3.forward * distanceToAdd, _coin.transform.rotation);
        item.transform.position += Vector3.up * .8f;
        item.transform.position += Vector3.right * xPoses[2];
    }
}
