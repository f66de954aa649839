using UnityEngine;

/// <summary>
/// Lays the track in pieces of 336 and keeps it one piece ahead of the bike; every fifth piece is a
/// station, whose kind (0 centre, 1 left, 2 right) tells TrainsCreator which lanes stay free.
/// </summary>
public class TrackCreator : MonoBehaviour {

    public static TrackCreator Instance;

    public Transform bike;
    public int count = 0;
    public bool IsStation = false;
    public int trainPlaced = 0;

    [SerializeField]
    private GameObject _track;
    [SerializeField]
    private GameObject _station;

    private float pieceLength = 336;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        while (count * pieceLength <= bike.position.z + pieceLength)
        {
            AddPiece();
        }
    }

    private void AddPiece()
    {
        count++;
        IsStation = count % 5 == 0;
        if (IsStation)
        {
            trainPlaced = Random.Range(0, 3);
        }
        Instantiate(IsStation ? _station : _track, Vector3.forward * (pieceLength * (count - 1)), Quaternion.identity);
        TrainsCreator.Instance.InCreaseTrainsSpeed();
    }
}
