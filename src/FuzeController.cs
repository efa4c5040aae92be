/*
 * Locks onto the first Bot-layer object hit by an 800-unit forward ray, passes it to the child
 * Weapons, and draws a marker over it. FixedUpdate casts the ray only while no target is held.
 * OnGUI clears the target once it is behind the forward direction or off screen. Fire is
 * registered with GameGUI and fires the weapons in turn.
 */
using UnityEngine;
using System.Collections;

public class FuzeController : MonoBehaviour {

	Weapon[] weapons;

	int currfuze;

	public Texture lockedTexture;

	Transform _target;

	RaycastHit hit;
	int layermask;

	void Awake () {
		weapons = gameObject.GetComponentsInChildren<Weapon>();
		GameGUI.RegisterP("firefuze",Fire);
		layermask =  1 << LayerMask.NameToLayer("Bot");
	}

	Transform target{
		get{
			return _target;
		}
		// Assigning null leaves each Weapon's existing target unchanged.
		set{
			_target = value;
			foreach(Weapon w in weapons){
				if(w && _target){
					w.target = _target.gameObject;
				}
			}
		}
	}


	void FixedUpdate(){
		if(!target){
			if(Physics.Raycast(transform.position,transform.forward, out hit,800,layermask)){
				target = hit.transform;
			}
		}
	}
	
	void OnGUI(){
		if(target && lockedTexture){
			if(Vector3.Dot(transform.forward, target.transform.position - transform.position) > 0){
				Vector3 pos = Camera.main.WorldToScreenPoint(target.transform.position);	
				
				Rect rt = new Rect(0,0,Screen.width,Screen.height);
				
				if(rt.Contains (pos)){
					float maxdist = 1000;
					float curr = Vector3.Distance(transform.position, target.transform.position);
					if(curr > maxdist) curr = maxdist; //max down size
					
					// Scale falls from 0.55 at distance zero to 0.1 at 1000 or more; at 500 units
					// m = 500/2000*0.9+0.1 = 0.325.
					float m = (maxdist - curr) / (maxdist * 2) * 0.9f + 0.1f;
					
					GUI.DrawTexture(new Rect(pos.x - lockedTexture.width * m/2,Screen.height - pos.y - lockedTexture.height* m/2,lockedTexture.width * m,lockedTexture.height * m),lockedTexture);
				}else{
					target = null;
				}
			}else{
				target = null;
			}
		}
	}

	public void Fire(object[] o){
		while(true){
			if(weapons.Length == 0){
				return;
			}
			
			// Wraps the index to the first weapon after the last one. A destroyed weapon makes it
			// re-collect the children and retry, and it returns if none remain.
			if(weapons.Length <= currfuze){
				currfuze = 0;
			}
			if(weapons[currfuze] == null){
				weapons = gameObject.GetComponentsInChildren<Weapon>();
			}else{
				break;
			}
		}
		weapons[currfuze].Fire();
		currfuze++;
	}
	
	IEnumerator CheckTarget(){
		yield return new WaitForSeconds(0.3f);
		foreach(Weapon w in weapons){
			
		}
		StartCoroutine (CheckTarget());
	}
}
