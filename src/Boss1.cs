/*
 * Runs the first boss. A timed attack loop orders the two pods and the eye by message. Hits
 * reported by its collider parts lower its life, and at zero it clears the worms and small
 * enemies, shakes and destroys itself. Status carries the living flag and the life value.
 */
using UnityEngine;
using System.Collections;

public class Boss1 : MonoBehaviour {

	public GameObject boss1eye;
	public GameObject boss1pL;
	public GameObject boss1pR;
	private bool Fdead=false;
	public int life= 10;
	private bool Fnohit=false;
	public GameObject manager;
	
	private Sound sound;

    public void Start() {
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
		Status.Fbossliving=true;
		StartCoroutine("State1");
	}

	/// <summary>
	/// Each loop lasts 21 seconds: the eye opens for 2 seconds while the left pod starts a worm,
	/// the right pod starts one 8 seconds later, and both fire 20 enemies 8 seconds after that.
	/// </summary>
	public IEnumerator State1() {
		yield return new WaitForSeconds(3);
		boss1pR.SendMessage("Shot",20);
		boss1pL.SendMessage("Shot",20);
		yield return new WaitForSeconds(3);
		while(true){
			boss1eye.SendMessage("OpenEye",2.0f);
			boss1pL.SendMessage("Warm");
			yield return new WaitForSeconds(8);
			boss1pR.SendMessage("Warm");
			yield return new WaitForSeconds(8);
			boss1pR.SendMessage("Shot",20);
			boss1pL.SendMessage("Shot",20);
			yield return new WaitForSeconds(5);
		}
	}
	
	public void Hit(int val){
		if(Fdead) return;
		if(Fnohit) return;
		
		// An open-eye hit is worth 10, so from full life 10 it leaves 0 and goes straight to
		// BossDead; a closed-eye or body hit costs 1.
		life-=val;
		if(life>0){

			if(val==1) sound.PlaySE("bossdamage");
			else{
				sound.PlaySE("bosseye");
				StartCoroutine("EyeDamageC");
			}
			// Fnohit blocks further hits until Hitwait clears it 0.4 seconds later.
			Fnohit=true;
			BroadcastMessage("Damage");
			StartCoroutine("Hitwait");

		}else{
			life=0;
			//boss dead
			BossDead(0);
		}

		Status.bosslife=life;
	}
	
	public IEnumerator EyeDamageC(){
		int i=0;
		while(i<=1){
			i++;
			Vector3 el=transform.position;
			el.x=8;
			transform.position=el;
			yield return new WaitForSeconds(0.1f);
			
			Vector3 er=transform.position;
			er.x=-4;
			transform.position=er;
			yield return new WaitForSeconds(0.1f);
			
			Vector3 fl=transform.position;
			fl.x=2;
			transform.position=fl;
			yield return new WaitForSeconds(0.1f);
			
			Vector3 fr=transform.position;
			fr.x=-6;
			transform.position=fr;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void BossDead(int d){
		Status.Fbossliving=false;
		// Stopping coroutines ends the attack loop and any pending Hitwait; Fdead then keeps Hit
		// from doing anything again.
		StopAllCoroutines();
		manager.SendMessage("BossDead");
		BroadcastMessage("Dead");
		int i=0;
		GameObject[] obj = GameObject.FindGameObjectsWithTag("warmhead");
		
		while(i<obj.Length){
			obj[i].SendMessage("Dead",0);
			i++;
		}
		int j=0;
		GameObject[] obje = GameObject.FindGameObjectsWithTag("enemy");
		while(j<obje.Length){
			obje[j].SendMessage("Dead");
			j++;
		}
		Fdead=true;
		StartCoroutine("BossDeadC",d*0.05f);
	}
	
	public IEnumerator BossDeadC(float dt){
		int i=0;
		while(i<10){
			i++;
			Vector3 el=transform.position;
			el.x=8;
			transform.position=el;
			yield return new WaitForSeconds(0.1f);
			
			Vector3 er=transform.position;
			er.x=-4;
			transform.position=er;
			yield return new WaitForSeconds(0.1f);
			
			Vector3 fl=transform.position;
			fl.x=2;
			transform.position=fl;
			yield return new WaitForSeconds(0.1f);
			
			Vector3 fr=transform.position;
			fr.x=-6;
			transform.position=fr;
			yield return new WaitForSeconds(0.1f);
		}
		Destroy(gameObject);
	}
	
	public IEnumerator Hitwait(){
		yield return new WaitForSeconds(0.4f);
		Fnohit=false;
	}
	
}
