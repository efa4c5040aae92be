/*
 * Parks a vehicle that stays inside this trigger long enough. Entering starts a timer shown on the
 * default ProgressSlider. Leaving early cancels it. Once progress passes 1, the vehicle's
 * Rigidbody turns kinematic and is pinned to this spot's position and rotation every frame.
 */
using UnityEngine;

public class ParkingSpot : MonoBehaviour {
    bool isparking;
    float parkingStart;
    Rigidbody tar;
    // Use this for initialization
    void Start () {
		
	}
    bool parked;
    Vector3 delpos;
    Vector3 qdel;
	// Update is called once per frame
	void Update () {
        if(parked)
        {
            // Only the spot's own transform is copied here, so the car snaps exactly onto the
            // spot.
            tar.transform.rotation = transform.rotation;
            tar.transform.position = transform.position;
        }
        else if(isparking)
        {
            // Progress grows 0.3 per second, so k passes 1 about 3.33 seconds after entry.
            float k = (Time.time - parkingStart )*0.3f;
            ProgressSlider.defslider.SetValue(k);
            if (k>1)
            {
                parked = true;
                tar.isKinematic = true;
                qdel = tar.transform.eulerAngles - transform.eulerAngles;
                qdel.x = 0;
                qdel.z = 0;
                delpos = tar.transform.position - transform.position;
                delpos.y = 0;
                ProgressSlider.defslider.gameObject.SetActive(false);
            }
        }
	}
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Vehicle") return;
        ProgressSlider.defslider.SetText("Parking...");
        tar = other.GetComponentInParent<Rigidbody>();
        ProgressSlider.defslider.gameObject.SetActive(true);
        parkingStart = Time.time;
        isparking = true;
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag != "Vehicle") return;
        // Leaving resets progress; re-entering restarts the timer from zero.
        isparking = false;
        ProgressSlider.defslider.gameObject.SetActive(false);
    }
}
