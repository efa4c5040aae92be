/*
 * Each physics step accelerates the body along its local up axis, scaled by forward speed and the
 * Pitch input.
 */
using UnityEngine;

public class Flylay: MonoBehaviour {

        private Rigidbody rigidbody;
        
        void Start ()
        {
                rigidbody = GetComponent<Rigidbody>();
        }
        
        void FixedUpdate ()
        {
                // Backward motion gives negative speed.
                float speed = Vector3.Dot (rigidbody.velocity, transform.forward);
                float aoa = CrossInput.GetAxis("Pitch");
                float lift = speed * 0.5f;
                
                // Increase lift/AoA
                lift += speed * -aoa * 4f;
                
                // Example: speed 10, pitch 1 gives 5 - 40 = -35, clamped to 0.01, so lift never
                // pushes downward.
                lift = Mathf.Max (0.01f, lift);
                
                Debug.Log("Lift: " + lift);
                
                // Lift
                rigidbody.AddRelativeForce(0f, lift, 0f, ForceMode.Acceleration);
        }
}
