/*
 * Every half second, finds colliders on the zombiemask layer inside a 3x3x10 box centred five
 * units ahead and calls OnDead on each one that has a Hitable parent.
 */
using UnityEngine;
using System.Collections;

public class CheckFire : MonoBehaviour {
	Vector3 size= new Vector3(3,3,10);
	int zombiemask = (1<<11);

	void Start() {
		StartCoroutine(CheckCollisions());
	}


	void Update () {
	
	}

	IEnumerator CheckCollisions(){
		Collider[] cols = Physics.OverlapBox(transform.position + transform.forward *5,size * 0.5f,transform.rotation,zombiemask);

		foreach(Collider c in cols){
			if(c.GetComponentInParent<Hitable>()){
				c.GetComponentInParent<Hitable>().OnDead();
			}
		}

		yield return new WaitForSeconds(0.5f);
		// Restarts itself so the check repeats.
		StartCoroutine(CheckCollisions());
	}
}
