/*
 * Moves the character by animator root motion and turns it from CrossInput. The GameGUI "interact"
 * event toggles interaction. While active, it finds the first nearby collider whose root holds an
 * Interactable, hides CharPanel, calls Interact and keeps that object. While inactive, it shows
 * CharPanel and calls Binteract on the kept object.
 */
using UnityEngine;

public class SimpleMan : MonoBehaviour {
	Animator anim;
	Rigidbody rigid;
	int curranimhash;
	Vector3 rvel;
	RaycastHit hit;
	Interactable inter;
	bool bpass = false;

	public void Awake(){
		RegisterEvents();
	}

	void Start() {
		anim = GetComponent<Animator>();
		rigid = GetComponent<Rigidbody>();
	}


	void Update () {
	
	}

	public void RegisterEvents(){
		GameGUI.RegisterP("interact",interact);
	}

	void interact(object[] v){
		if(gameObject.activeSelf){
			Collider[] colliders = Physics.OverlapBox(transform.position, Vector3.one * 2);
			foreach(Collider col in colliders){
				if(col.transform.root.GetComponent<Interactable>()){
					NavigationManager.Get("CharPanel").gameObject.SetActive(false);
					col.transform.root.GetComponent<Interactable>().Interact();
					inter = col.transform.root.GetComponent<Interactable>();
					break;
				}
			}
		}else{
			NavigationManager.Get("CharPanel").gameObject.SetActive(true);
			inter.Binteract(gameObject);
		}
	}

	void FixedUpdate(){
		float v = CrossInput.horizontal;
		rvel = anim.velocity;
		// Uses the rigidbody's vertical speed less 1 each step, so a steady downward push is added
		// to the animator's velocity.
		rvel.y = rigid.velocity.y - 1;
		rigid.angularVelocity = transform.up * v * 100 * 1.5f * Time.deltaTime;
		rigid.velocity = rvel ;
	}

	void OnAnimatorMove(){
		// Skips work while time is paused.
		if(Time.deltaTime == 0){
			return;
		}
		float v = CrossInput.vertical;

		curranimhash = anim.GetCurrentAnimatorStateInfo(0).tagHash;

		anim.SetBool("isMoving",v!=0);
		anim.SetFloat("Speed",v);
	}

	
}
