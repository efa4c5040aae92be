using UnityEngine;

public class PInput  : MonoBehaviour {
	
	public bool ui;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public float GetAxis(string axis)
	{
		// With ui off every axis reads 0; no other input source is consulted.
		if (ui)
		{
			return CrossInput.GetAxis(axis);
		}
		return 0;
	}
	
	public float vertical
	{
		get
		{
			return GetAxis("Vertical");
		}
	}
	public float horizontal
	{
		get
		{
			return GetAxis("Horizontal");
		}
	}
	
}
