/*
 * Moves the bike forward by _speed units a second, 45 by default, which is 0.75 a frame at 60
 * frames a second. While a side is held and turning is allowed, it also moves sideways by 20 a
 * second. StopBike freezes all movement until ResetBike clears it along with every flag.
 */
using UnityEngine;

public class BikeControl : MonoBehaviour {

    public bool isJumping, isSliding, rightPressed, LeftPressed, isTurning, boosterOn;
    public bool turningAllowed = true;

    [SerializeField]
    private float _speed = 45;
    private float _turnSpeed = 20;
    private bool _stopped;

    private void Update()
    {
        if (GameManager.isPause || _stopped)
            return;
        Vector3 pos = transform.position;
        pos.z += _speed * Time.deltaTime;
        // Steering moves sideways while a side is held, kept within the outer lanes (x -4..4).
        isTurning = turningAllowed && (rightPressed || LeftPressed);
        if (isTurning)
            pos.x = Mathf.Clamp(pos.x + (rightPressed ? 1 : -1) * _turnSpeed * Time.deltaTime, -4, 4);
        transform.position = pos;
    }

    public void JumpPlayer()
    {
        isJumping = true;
        GameManager.Instance.jumps++;
    }

    public void SlidePlayer()
    {
        isSliding = true;
    }

    public void StopBike()
    {
        _stopped = true;
    }

    public void ResetBike()
    {
        isJumping = isSliding = rightPressed = LeftPressed = isTurning = false;
        _stopped = false;
    }
}
