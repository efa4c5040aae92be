using UnityEngine;

public class SimpleLand : MonoBehaviour
{
    //parameters
    public bool UI = true; // open UI panel
    public float Torque = 300; //engine torque
    private float Damage = 1;
    public float MaxDamage = 1000;
    public bool stabilize; //stabilize the drift movement
    private Vector3 gfor = Vector3.right; //calculated stabilize point - debug
    public float forr = 3; //stabilize force
    private Vector3 upup = Vector3.up;
    public bool esp; //speed depending steering control
    public bool alltorq; //fwd rwd all differential setting

    public object GetDamage()
    {
        // With MaxDamage 0 the float division gives infinity or NaN.
        return Damage / MaxDamage;
    }
    public virtual void Awake()
    {
        GameGUI.Register("speed", GetSpeed); //register and display speed
        nitro = GetComponentInChildren<Nitro>();
    }
    public virtual void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        if (com)
        {
            rigidbody.centerOfMass = com.localPosition; //set the center  of mass
        }
    }
    private PInput input;
    protected float speed; //speed km/h
    protected new Rigidbody rigidbody;
    /*===============
     * Update
     *===============
     */
    public virtual void Update()
    {
        skidvol = 0;
        float horiz = 0;
        if (input)
        {
            horiz = input.horizontal;
        }
        else
        {
            horiz = CrossInput.horizontal;
        }
        playermask = ~LayerMask.GetMask("Player"); //raycast point if we can stabilize the car

        for (var i = 0; i < wheels.Length; i++) //check all the wheels
        {
            var w = wheels[i];
            if (w.Steer)
            {
                if (horiz == 0)
                {
                    // With no steering input, the wheels steer by the sideways velocity in m/s
                    // times 0.7, turning into a slide. A 5 m/s sideways drift gives 3.5 degrees,
                    // with no clamp.
                    w.collider.steerAngle = Vector3.Dot(rigidbody.velocity, transform.right) * 0.7f; //stabilize the back of the car when no steering input comes
                }
                else if (esp && speed > 0)  //steering depending on speed
                {
                    var perc = speed * 0.4f;

                    // At high speed the steering limit is asin(3 / (speed * 0.4)) in degrees. At
                    // 100 km/h that is asin(0.075), about 4.3 degrees, and at 25 km/h it is
                    // asin(0.3), about 17.5 degrees. Below 7.5 km/h the ratio clamps to 1, giving
                    // 90 degrees, so only the 30 degree input scale limits steering.
                    var maxturn = Mathf.Asin(Mathf.Clamp01(3f / perc)) * Mathf.Rad2Deg;

                    // The limit shrinks toward zero as speed grows. This floor keeps at least 3
                    // degrees, which takes over from about 143 km/h.
                    maxturn = Mathf.Max(maxturn, 3);


                    w.collider.steerAngle = Mathf.Clamp(30 * horiz, -maxturn, maxturn);

                }
                else
                {
                    w.collider.steerAngle = horiz * 30;
                }
            }

            UpdateWheel(ref w); //update wheel data - rotate the meshes, apply skid etc.
            wheels[i] = w;

            // input is looked up here, so the first Update reads steering from CrossInput.
            input = GetComponent<PInput>();
        }

        if (skid)
        {
            skid.volume = Mathf.Lerp(skid.volume, skidvol * 2, Time.deltaTime * 5); //skid sound pitch and volume
        }
        if (engine)
        {
            var spi = Mathf.Abs(speed / 20); //engine rev sound pitch setting
            var il = (int)spi + 1;
            // Engine pitch is a sawtooth that stays within 1 to 1.5. At 30 km/h, spi is 1.5 and il
            // is 2, so Repeat(1.5, 1) / 2 + 1 gives 1.25. At 50 km/h the result is 2.5 mod 1.5 / 3
            // + 1, about 1.33.
            spi = Mathf.Repeat(spi, il * 0.5f) / il + 1;


            engine.pitch = spi;
        }
    }

    /*===============
     * FixedUpdate
     *===============
     */

    public Wheel[] wheels; //assign wheels in inspector. 
    public AudioSource skid; //drift sound source
    public AudioSource engine; //engine sound source
    public Transform com; //Center of mass transform
    public Nitro nitro; //nitro script on object
    public virtual void FixedUpdate()
    {
        // Speed is signed and goes negative when reversing. The factor 3.6 turns m/s into km/h.
        speed = Vector3.Dot(rigidbody.velocity, transform.forward) * 3.6f; //convert m/s to km/h

        int groundc = 0;
        for (int i = 0; i < wheels.Length; i++) //ground control
        {
            var w = wheels[i];
            if (w.collider.isGrounded)
            {
                groundc++;
            }
        }

        // This compares m/s, so 100 here means 360 km/h. Drag goes back to 0.05 only when it is
        // exactly 0.9, so any other drag value is left alone.
        if (rigidbody.velocity.magnitude > 100)
        {
            rigidbody.drag = 0.9f; //decrease movement power when too high speed
        }
        else if (rigidbody.drag == 0.9f)
        {
            rigidbody.drag = 0.05f;
        }

        if (nitro && nitro.nitro)
        {
            rigidbody.AddTorque(transform.up * (input ? input.horizontal : CrossInput.horizontal), ForceMode.Acceleration); //rotate the car if nitro is active and steering
        }

        Stabilize();
    }
    /*===============
     * Stabilize
     *===============
     */
    private void Stabilize()
    {

        // playermask is filled in Update. Until then it is 0 and the ray hits nothing. Ground must
        // lie within 20 units below.
        if (Physics.Raycast(transform.position, -Vector3.up, out rhit, 20, playermask) && stabilize)
        {

            // The target up vector leans sideways by at most 0.5, scaled by |speed| / 100 and
            // steering. At 30 km/h with full steer the lean is 0.3.
            var u2 = Vector3.up + transform.right * Mathf.Min(0.5f, Mathf.Abs(speed) / 100) * (input ? input.horizontal : CrossInput.horizontal); //up vector - create when steering why? to have drift anim effect
            upup = Vector3.Lerp(upup, u2, Time.deltaTime * 2);

            var diff = upup - transform.up; //difference vector
            // Only the sideways, or roll, part of the gap is corrected. Pitch is ignored.
            var nforce = Vector3.Project(diff, transform.right); //throw up to right vector
            var cpoint = nforce;

            var angvel = transform.InverseTransformVector(rigidbody.angularVelocity); //get angular velocity
            angvel.x = 0;
            angvel.y = 0;

            cpoint = transform.InverseTransformVector(cpoint); //difference in wrld coord to veh. coord
            // This adds the local roll rate, so the push also reacts to how fast the car is
            // already rolling.
            cpoint.x += angvel.z * 0.5f; //add angular velocity// that is 0 mostly when no side slip
            cpoint = transform.TransformVector(cpoint);


            gfor = cpoint;


            // Scaling by mass makes the response independent of vehicle mass. Without com the
            // body's own center of mass is used.
            rigidbody.AddForceAtPosition(cpoint * rigidbody.mass * forr, transform.TransformPoint((com ? com.localPosition : rigidbody.centerOfMass) + Vector3.up * 0.1f)); //add the force at com
        }
    }
    //debug draw
    void OnDrawGizmos()
    {
        if (com)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.TransformPoint(com.localPosition + Vector3.up * 0.5f), 0.05f);
            // This repeats Stabilize's roll gap without easing and overwrites gfor.
            var nfor = Vector3.up - transform.up;
            nfor = Vector3.Project(nfor, transform.right);
            gfor = nfor;
            Gizmos.DrawLine(transform.TransformPoint(com.localPosition + Vector3.up * 0.5f), transform.TransformPoint(com.localPosition + Vector3.up * 0.5f) + gfor);
        }
    }
    public object GetSpeed()
    {
        // The "000" format pads to three digits. The cast truncates toward zero, and negative
        // speed shows as "-012".
        return ((int)speed).ToString("000") + " kmh"; //to string speed for ui
    }

    private RaycastHit rhit; //for stabilize, raycast hit
    private float rotat;
    private int playermask;
    private float skidvol;
    /*===============
     * UpdateWheel
     *===============
     */

    private WheelHit hit;
    public virtual void UpdateWheel(ref Wheel w)
    {
        Vector3 pos = w.collider.transform.position; //get wheel position - wheel col.
        Quaternion Quat;
        w.collider.GetWorldPose(out pos, out Quat);


        w.transform.rotation = Quat; //apply wheel model rotation



        if (w.axle)
        {
            w.collider.GetGroundHit(out hit);
        }
        else
        {

            //wheel real position from wheel collider data.

            if (w.collider.GetGroundHit(out hit))
            {
                if (w.nopos)
                {
                    var p = w.transform.position;
                    p.y = pos.y;
                    w.transform.position = p;
                }
                else
                {
                    // The raw value is force * 0.2, clamped, so any force of 5 or more gives full
                    // pressure.
                    var pre = Mathf.Clamp01(hit.force * 0.2f); //emitted tire marks depending on force
                    w.pressure = Mathf.Lerp(w.pressure, pre, Time.deltaTime * 2);

                    var skid = Mathf.Abs(hit.sidewaysSlip * 2); //tire marks depending on sideway slip
                    // A sideways slip under 0.15, which is 0.3 after doubling, counts as no skid.
                    skid = skid > 0.3f ? skid : 0;

                    w.skid = Mathf.Lerp(w.skid, skid, Time.deltaTime * 0.5f);

                    // skidvol is the largest skid over all wheels this frame. Update resets it
                    // before the loop.
                    skidvol = Mathf.Max(skid, skidvol); //drifting sound volume

                    if (FindObjectOfType<TireMarksRenderer>()) //emit tire marks
                    {
                        w.lastskid = FindObjectOfType<TireMarksRenderer>().AddMark(hit.point - w.collider.transform.right * w.collider.center.x + w.collider.transform.forward * 0.5f, hit.normal, w.pressure, w.skid, 0.7f, w.lastskid);

                    }

                }

            }
            else
            {
                if (w.nopos) { }
                else
                {
                    w.pressure = 0;
                    w.skid = 0;
                    w.lastskid = -1;
                }
            }


            if (!w.nopos)
            {
                //rotate the wheel model based on wheel collider information.


                float ang = -5 * Mathf.Sign(w.transform.localPosition.x);

                if (w.collider.isGrounded)
                {
                    ang = Vector3.Angle(Vector3.up, w.collider.transform.up); //when we are in air the wheel is leaning in the steering direction. 
                    var cro = Vector3.Cross(Vector3.up, w.collider.transform.up);
                    if (cro.z > 0) //find the lean direction
                    {
                        ang = -ang;
                    }




                }

                rotat += 150 * Time.deltaTime;
                w.ang = Mathf.Lerp(w.ang, Mathf.Clamp(ang, -12, 12), Time.deltaTime * 2);
                // Rotation was reset from the collider pose above, so this tilt does not build up
                // across frames.
                w.transform.Rotate(w.collider.transform.forward, w.ang, Space.World);

                w.transform.position = pos;
            }

        }
        w.hit = hit;
        // Steering wheels get no drive or brake torque unless alltorq is set.
        if (w.Steer && !alltorq) //if there is no all wheel differential steering wheel colliders has no engine force.
        {

        }
        else
        {

            float thro = 0;
            if (input)
            {
                thro = input.vertical;
            }
            else
            {
                thro = CrossInput.vertical;
            }
            if (thro == 0)
            {
                w.collider.brakeTorque = 100; //when no input auto brake
            }
            else
            {
                w.collider.brakeTorque = 0;
            }
            w.collider.motorTorque = 0;





            if (thro < 0)
            {
                // Reverse input while rolling forward brakes first. With thro -1 and Torque 300,
                // that is 30000 brake torque. Under 50 rpm it drives backward.
                if (w.collider.rpm > 50)
                {
                    w.collider.brakeTorque = thro * -Torque * 100;
                    w.collider.motorTorque = 0;
                }
                else
                {
                    w.collider.motorTorque = thro * Torque;   //throttle, reverse gear
                }
            }
            else
            {
                // This mirrors the case above: forward input while rolling backward brakes first.
                if (w.collider.rpm < -50 && thro > 0)
                {
                    w.collider.brakeTorque = thro * Torque * 100;
                }
                else
                {
                    w.collider.motorTorque = thro * Torque; //also throttle, forward gear
                }

            }
        }

        if (w.axle) //if there is any axle model, rotate and put it to the wheel
        {
            // Compression sets axle pitch. A 0.1 offset with axlerot 1 gives 3 degrees.
            var susp = w.collider.transform.position.y - pos.y;

            var le = w.axle.localEulerAngles;
            le.x = susp * 30 * w.axlerot;
            le.z = w.collider.steerAngle;

            w.axle.localEulerAngles = le;
        }
    }

    public void OnCollisionEnter(Collision c)
    {
        var ma = c.impulse.magnitude;


        if (ma > 2)
        {

            // Impulses of 2 or less are ignored. Shake strength is capped at 0.5, reached at an
            // impulse of 1000.
            CameraShake.Shake(Mathf.Min(ma * 0.0005f, 0.5f)); //shake the camera how hard the impact is.
        }

        if (c.gameObject.GetComponentInParent<Destroyable>())
        {
            // Only hits faster than 8 m/s relative speed break objects. Half the impulse is pushed
            // back onto the car.
            if (c.relativeVelocity.magnitude > 8)
            {
                c.gameObject.GetComponentInParent<Destroyable>().Destroyit();
                Debug.Log(c.impulse);
                rigidbody.AddForce(-c.impulse * 0.5f, ForceMode.Impulse); //do some slow down effect when breaking something
            }
        }
    }
    //Editor Tool to auto select the wheels
    [ContextMenu("oto yap")]
    public void AutoSelect()
    {
        var wp = GetComponentsInChildren<WheelCollider>(); //find wheel colliders, models and fill the information.
        wheels = new Wheel[wp.Length];
        for (int i = 0; i < wheels.Length; i++)
        {
            var w = wheels[i];
            w.collider = wp[i];
            // Find searches only direct children by name. It yields null if the model is nested or
            // named differently.
            w.transform = transform.Find(wp[i].name);
            wheels[i] = w;
        }

    }
    //Editor tool to adjust wheels
    [ContextMenu("wheels")]
    public void AdjustWheels()
    {
        foreach (var w in wheels)
        {
            w.collider.transform.position = w.transform.position; //position the scene wheel colliders to where they are

        }
    }

    //wheel struct
    [System.Serializable]
    public struct Wheel
    {
        public Transform transform; //wheel model
        public WheelCollider collider; //wheel collider
        public Transform axle;     //if there is axle model inside the wheel. movable
        public float axlerot;      //rotation factor for axle model.
        public bool Steer;         //is this wheel the steer one
        public WheelHit hit;       //hit data for Traffic System
        public bool nopos;         //dont put the wheel to ground, so it will be physically moveable 

        [System.NonSerialized]
        public int lastskid;        //skid emitter number. To organize them.
        [System.NonSerialized]
        public float ang;           //tilt for the drives
        [System.NonSerialized]
        public float pressure;      //emit particle according to force
        [System.NonSerialized]
        public float skid;          //emit tire marks according to slide 
        [System.NonSerialized]
        public float force;
        [System.NonSerialized]
        public float wat;           //water emitter
    }
}
