using UnityEngine;

/// <summary>
/// Camera rig that chases the target in one of three modes, cycled by the "cameraswitch" GUI event:
/// follow, velocity (a drifting anchor that looks at the target) and fixed points taken from the
/// target's CameraSettings.
/// </summary>
public class GCam : MonoBehaviour
{
    private float m_LastFlatAngle;                          // The rigs angle difference from facing at the last physics update (only used when not following target velocity).
    private float m_CurrentTurnAmount;                      // How much the rig has been turned out of its z axis (only used when not following target velocity).
    private float m_TurnSpeedVelocityChange;                // the change in the turn speed when the player is facing the same direction as their velocity.


    [SerializeField] public bool m_FollowVelocity;

    enum camtype { follow,velocity,fix}
    camtype type;

    private CameraSettings tarsettings;

    public Transform Target {
        get {
            return m_Target;
        }
        // The new target must carry CameraSettings and a Rigidbody, and followOffset must already
        // be assigned in Start, or this setter throws.
        set {
            m_Target = value;
            tarsettings = m_Target.GetComponent<CameraSettings>();
            targetRigidbody = m_Target.GetComponent<Rigidbody>();
            cam = this.GetComponentInChildren<Camera>().transform;
            followOffset.localPosition = tarsettings.follow;
        }
    }
    public Transform m_Target;
    public Transform FixedPoint;
    private int fixedindex;
    private bool fixedcam;

    public bool followunderwater;
    private Rigidbody targetRigidbody;
    private Transform leadOffset;
    private Transform cam;
    private Transform followOffset;
    Vector3 defcampos;
    Quaternion defrot;

    Vector3 currp;
    Vector3 velocity;

    /// <summary>
    /// Steps follow, then velocity, then fix. Once in fix, each call moves to the next fixed point,
    /// and after the last one it wraps back to follow and restores the camera's local pose. With no
    /// fixed points, entering fix drops straight back to follow.
    /// </summary>
    void SwitchCamera(object[] o)
    {
        if (tarsettings)
        {
            if (type != camtype.fix)
            {
                // Relies on the enum order follow, velocity, fix.
                type++;
            }
            switch (type)
            {
                case camtype.fix:

                    if (fixedindex >= tarsettings.FixedPoints.Length)
                    {
                        fixedindex = 0;
                        type = camtype.follow;
                        cam.localPosition = defcampos;
                        cam.localRotation = defrot;
                    }
                    else
                    {
                        FixedPoint = tarsettings.FixedPoints[fixedindex];
                        fixedindex++;
                    }
                    break;
                case camtype.velocity:
                    // Velocity mode must start from a fresh anchor beside the target, not from a
                    // stale position.
                    repos();
                    break;
            }
        }
    }
    void Awake()
    {
        GameGUI.RegisterP("cameraswitch", SwitchCamera);
    }

    float currz, velocurrz;
    float currx, velocurrx;
    private void Start ()
    {
        // Expects child 0 to be the follow offset holder and its child 0 to be the smoothed lead
        // and side offset.
        leadOffset = transform.GetChild(0).GetChild(0);
        followOffset = transform.GetChild(0);

        // if the target is null, try to find the player
        if (!m_Target)
        {
            m_Target = GameManager.GetPlayer().transform;
            tarsettings = m_Target.GetComponent<CameraSettings>();
        }
        tarsettings = Target.GetComponent<CameraSettings>();
        targetRigidbody = m_Target.GetComponent<Rigidbody>();
        cam = this.GetComponentInChildren<Camera>().transform;
        // Captured once here, so leaving the fixed views restores the camera's original local
        // pose.
        defcampos = cam.localPosition;
        defrot = cam.localRotation;
        if (FindObjectOfType<WaterLevel>())
        {
            // Height floor for the rig; it stays at -10 when the scene has no WaterLevel.
            waterHeight = FindObjectOfType<WaterLevel>().level;
        }
        followOffset.localPosition = tarsettings.follow;
        GameManager.PlayerChanged += PlayerChanged;
    }
    void OnDestroy()
    {
        GameManager.PlayerChanged -= PlayerChanged;
    }
    public void PlayerChanged(GameObject g)
    {
        Target = g.transform;
    }
    float time;
    /// <summary>
    /// Anchors the camera at StartOffset from the target and freezes the target's horizontal
    /// velocity. For example, a target at (0,0,0) gives an anchor at (10,10,20) that then drifts
    /// with that velocity.
    /// </summary>
    public void repos()
    {
        curr = Target.position + StartOffset;
        velocity = targetRigidbody.velocity;
        velocity.y = 0;
        time = 0;
    }
    void FixedUpdate()
    {
    }
    public Vector3 StartOffset = new Vector3(10,10,20);
    float waterHeight = -10;

    Vector3 curr = Vector3.zero;

    void LateUpdate()
    {
        switch (type)
        {
            case camtype.fix:
                cam.position = FixedPoint.position;
                cam.rotation = FixedPoint.rotation;
                break;
            case camtype.velocity:
                time += Time.deltaTime;
                // Re-anchors every 3 seconds so the drifting camera doesn't fall far behind or run
                // ahead.
                if (time > 3)
                {
                    repos();
                }
                curr += velocity * Time.deltaTime;
                cam.position = curr;
                cam.LookAt(m_Target);
                break;
            case camtype.follow:

        float deltaTime = Time.deltaTime;

        // A zero deltaTime, as when paused, would divide by zero in the spin speed below.
        if (deltaTime <= 0 || m_Target == null) return;
        
        float velo = targetRigidbody.velocity.magnitude;
        // Above speed 10 the lead offset eases to -1.5 along the rig's forward axis.
        if (velo > 10)
        {
            currz = Mathf.SmoothDamp(currz, -1.5f, ref velocurrz, 1);
        }
        else
        {
            currz = Mathf.SmoothDamp(currz, 0, ref velocurrz, 0.5f);
        }

        // Yaw rate beyond ±0.5 rad/s shifts the view 2 units to that side.
        if (targetRigidbody.angularVelocity.y > 0.5f)
        {
            currx = Mathf.SmoothDamp(currx, 2f, ref velocurrx, 1);
        }
        else if (targetRigidbody.angularVelocity.y < -0.5f)
        {
            currx = Mathf.SmoothDamp(currx, -2f, ref velocurrx, 1);
        }
        else
        {
            currx = Mathf.SmoothDamp(currx, 0, ref velocurrx, 1);
        }
        leadOffset.localPosition = Vector3.forward * currz + Vector3.right * currx;
        
        Vector3 targetForward = m_Target.forward;

        // When reversing faster than 5 units/s, the camera faces the direction of travel.
        if (Vector3.Dot(targetRigidbody.velocity, targetForward) < -5f)
        {
            targetForward = -targetForward;
        }

        Vector3 targetUp = m_Target.up;

        if (m_FollowVelocity && Application.isPlaying)
        {
            if (targetRigidbody.velocity.magnitude > m_TargetVelocityLowerLimit)
            {
                targetForward = targetRigidbody.velocity.normalized;
                targetUp = Vector3.up;
            }
            else
            {
                targetUp = Vector3.up;
            }
            m_CurrentTurnAmount = Mathf.SmoothDamp(m_CurrentTurnAmount, 1, ref m_TurnSpeedVelocityChange, m_SmoothTurnTime);
        }
        else
        {
            // calculate the difference in the difference between the direction we are facing and the direction
            // the ball is facing.
            float flatAngle = Mathf.Atan2(targetForward.x, targetForward.z) * Mathf.Rad2Deg;
            if (m_SpinTurnLimit > 0)
            {
                float spinSpeed = Mathf.Abs(Mathf.DeltaAngle(m_LastFlatAngle, flatAngle))/deltaTime;
                // With a limit of 90, a spin of 90 deg/s or more gives 0 (stop following), 67.5
                // deg/s or less gives 1, and 78.75 gives 0.5.
                float targetSpinSpeed = Mathf.InverseLerp(m_SpinTurnLimit, m_SpinTurnLimit * .75f, spinSpeed);
                // A smooth time of 0.1 when easing down, so fast spins release the camera quickly,
                // and 1 when recovering.
                float slowDown = (m_CurrentTurnAmount > targetSpinSpeed) ? .1f : 1f;
                if (Application.isPlaying)
                {
                    m_CurrentTurnAmount = Mathf.SmoothDamp(m_CurrentTurnAmount, targetSpinSpeed,
                                                       ref m_TurnSpeedVelocityChange, slowDown);
                }
                else
                {
                    m_CurrentTurnAmount = targetSpinSpeed;
                }
            }
            else
            {
                m_CurrentTurnAmount = 1;
            }
            m_LastFlatAngle = flatAngle;
        }

        // camera position moves towards target position:
        transform.position = m_Target.position;

        // camera's rotation is split into two parts, which can have independend speed settings:
        // rotating towards the target's forward direction (which encompasses its 'yaw' and 'pitch')

        if (!m_FollowTilt)
        {
            targetForward.y = 0;
            // Forward flattens to nearly zero when the target points straight up or down; the
            // current facing avoids a zero LookRotation.
            if (targetForward.sqrMagnitude < float.Epsilon)
            {
                targetForward = transform.forward;
            }
        }

        // Uses last frame's roll-up; it is updated only after this line.
        var rollRotation = Quaternion.LookRotation(targetForward, m_RollUp);
        // and aligning with the target object's up direction (i.e. its 'roll')
        m_RollUp = m_RollSpeed > 0 ? Vector3.Slerp(m_RollUp, targetUp, m_RollSpeed * deltaTime) : Vector3.up;

            // The blend fraction is m_TurnSpeed × turn amount × deltaTime, e.g. 1 × 1 × 0.02 =
            // 0.02 of the way per frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, rollRotation, m_TurnSpeed * m_CurrentTurnAmount * deltaTime);
        

        

        // Keeps the rig from going below the water height unless followunderwater is set.
        if(!followunderwater)
        {
                    curr = transform.position;
            if (curr.y < waterHeight)
            {
                curr.y = waterHeight;
            }
            transform.position = curr;
        }

                break;
        }
    }

    [SerializeField] private float m_MoveSpeed = 3;
    [SerializeField] private float m_TurnSpeed = 1;              // How fast the rig will turn to keep up with target's rotation.
    [SerializeField] private float m_RollSpeed = 0.2f;           // How fast the rig will roll (around Z axis) to match target's roll.
    [SerializeField] private bool m_FollowTilt = true;           // Whether the rig will tilt (around X axis) with its target.
    [SerializeField] private float m_SpinTurnLimit = 90;         // The threshold beyond which the camera stops following the target's rotation (used only when not following a target's velocity).
    [SerializeField] private float m_TargetVelocityLowerLimit = 4f;  // the minimum velocity above which the camera turns towards the object's velocity
    [SerializeField] private float m_SmoothTurnTime = 0.2f;      // the smoothing for the camera's rotation

    private Vector3 m_RollUp = Vector3.up;                  // The roll of the camera around the z axis ( generally this will always just be up )
}
