/*
 * While the game runs and the bike's booster is on, touching a Danger-tagged collider spawns a
 * blast at its parent TrainMovement. If a SnakeControler parent exists, that object is stopped and
 * destroyed.
 */
using UnityEngine;

public class PlayerBooster : MonoBehaviour {

    [SerializeField]
    private BikeControl _player;
    private RigidbodyConstraints _constrains;

    void Start () {
		
	}

    void OnTriggerEnter(Collider cols)
    {
        if (GameManager.isPause) return;
        if (!_player.boosterOn) return;
        if (cols.CompareTag("Danger"))
        {
            // Assumes every Danger collider has a TrainMovement parent; the blast copy is
            // destroyed after two seconds.
            var blast = Instantiate(GameManager.Instance.blastEffect.gameObject, cols.transform.GetComponentInParent<TrainMovement>().transform.position, Quaternion.identity);
            Destroy(blast, 2f);

            if (cols.transform.GetComponentInParent<SnakeControler>())
            {
                if (transform.position.x - cols.transform.position.x > 1)
                {
                    cols.transform.GetComponentInParent<TrainMovement>()._speed = 0;
                    cols.transform.GetComponentInParent<SnakeControler>().DestroyMe();
                } else
                {
                    cols.transform.GetComponentInParent<TrainMovement>()._speed = 0;
                    cols.transform.GetComponentInParent<SnakeControler>().DestroyMe();
                }
            }
        }
    }
}
