/*
 * Turns vertical swipes into bike jumps or slides. A press counts only inside the middle 90% of
 * the screen width, and it records the start point. On release, the bike's turn, jump and slide
 * flags are cleared and the vertical drag is compared with 30 pixels.
 */
using UnityEngine;

public class JumpSliderControl : MonoBehaviour {
    public static JumpSliderControl Instance;
    [SerializeField]
    private BikeControl _bike;

    private bool _mouseDown = false;
    private Vector3 slide = Vector3.zero;
    private Vector3 startSlide = Vector3.zero;

    public bool jumpSlideAllowed = true;

    private void Awake()
    {
        Instance = this;
    }
    private void Update()
    {
        if (GameManager.isPause || !jumpSlideAllowed)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.x > Screen.width * .05f)
            {
                if (Input.mousePosition.x < Screen.width * .95f)
                {
                    _bike.isJumping = false;
                    _bike.isSliding = false;
                    slide = Vector3.zero;
                    startSlide = Vector3.zero;
                    startSlide = Input.mousePosition; _mouseDown = true;

                }
            }
        }
        // Releases are ignored entirely while help is active.
        if (Input.GetMouseButtonUp(0) && !GameManager.HelpActive)
        {
            _bike.rightPressed = false;
            _bike.LeftPressed = false;
            _bike.isTurning = false;
            _bike.isJumping = false;
            _bike.isSliding = false;
            if (_mouseDown)
            {
                _mouseDown = false;
                slide = Input.mousePosition - startSlide;

                // E.g. a release 45 px above the start jumps, 45 px below slides, and anything
                // under 30 px either way does nothing.
                if (slide.y >= 30)
                    _bike.JumpPlayer();
                if (slide.y <= -30)
                    _bike.SlidePlayer();
            }
        }
    }
}
