using UnityEngine;

public class TrainMovement : MonoBehaviour {

    public float _speed;

    private void Update()
    {
        if (GameManager.isPause || !GameManager.trainsMovable)
            return;
        // Trains come towards the player, down the z axis.
        transform.position -= Vector3.forward * _speed * Time.deltaTime;
    }
}
