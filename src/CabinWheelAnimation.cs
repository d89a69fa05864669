/*
 * Drives an Animator for the cabin steering wheel from the parent CarController's steering while
 * the cabin camera is active. Each frame it picks the Left or Right bool from the steering sign
 * and the current layer 0 state. It then feeds a smoothed Speed float: positive to play the held
 * turn state forward, negative to rewind it once steering releases or reverses.
 */
using UnityEngine;

public class CabinWheelAnimation : MonoBehaviour
{
    private CarController _carController;
    private Animator _controller;

    public bool inverse;

    float _speed;
    float _speedVelo;

    public float smooth = 0.1f;
    public float backSmooth = 0.1f;
    public float backSpeed = -1.8f;
    public float forwardSpeed = 0.4f;

    private static int IdleState = Animator.StringToHash("Base.Idle");
    private static int RightState = Animator.StringToHash("Base.Right");
    private static int LeftState = Animator.StringToHash("Base.Left");

    void Awake()
    {
        _carController = GetComponentInParent<CarController>();
        _controller = GetComponent<Animator>();
    }

    void Update()
    {
        if (ParkingGame.Cameras.CameraSettingsManager.Instance.CurrentCamType == ParkingGame.Cameras.CameraType.Cabin)
        {
            float angle = _carController.steering * (inverse ? 1f : -1f);

            AnimatorStateInfo state = _controller.GetCurrentAnimatorStateInfo(0);

            // Left holds while steering left from Idle or Left, or from Right once Right has
            // rewound to time 0 or below; it also holds while Left is rewinding above time 0, so
            // Left stays active while it plays back.
            _controller.SetBool("Left", (((angle < 0f) && ((state.fullPathHash == IdleState) || (state.fullPathHash == LeftState) || ((state.fullPathHash == RightState) && (state.normalizedTime <= 0f)))) || ((angle >= 0f) && ((state.fullPathHash == LeftState) && (state.normalizedTime > 0f)))));
            _controller.SetBool("Right", (((angle > 0f) && ((state.fullPathHash == IdleState) || (state.fullPathHash == RightState) || ((state.fullPathHash == LeftState) && (state.normalizedTime <= 0f)))) || ((angle <= 0f) && ((state.fullPathHash == RightState) && (state.normalizedTime > 0f)))));

            if (((angle < 0f) && (state.fullPathHash == LeftState)) || ((angle > 0f) && (state.fullPathHash == RightState)))
            {
                float targetSpeed = forwardSpeed;
                if (_speed < 0f)
                {
                    // Leaving a rewind restarts speed at a fifth of forwardSpeed, 0.08 by default,
                    // rather than climbing up from the negative value.
                    _speed = forwardSpeed / 5f;
                    _speedVelo = 0f;
                }

                _speed = Mathf.SmoothDamp(_speed, targetSpeed, ref _speedVelo, smooth);
            }
            else if (((angle >= 0f) && (state.fullPathHash == LeftState)) || ((angle <= 0f) && (state.fullPathHash == RightState)))
            {
                if (state.normalizedTime > 1f)
                {
                    // Clamps an overshot clip time to 1 so the rewind starts from the clip end.
                    _controller.Play(state.fullPathHash, 0, 1f);
                }

                float targetSpeed = backSpeed;
                if (_speed > 0f)
                {
                    _speed = 0f;
                    _speedVelo = 0f;
                }

                _speed = Mathf.SmoothDamp(_speed, targetSpeed, ref _speedVelo, backSmooth);
            }
            else
            {
                _speed = 0f;
                _speedVelo = 0f;
            }

            _controller.SetFloat("Speed", _speed);
           
        }
    }
}
