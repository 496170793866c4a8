/*
 * Relays shot contacts on a boss part as 1-point hits; the empty Dead gives the boss's death
 * broadcast a receiver here that does nothing.
 */
using UnityEngine;

public class Boss1hit : MonoBehaviour {

	public GameObject boss;
	public string badTarget="bad03";
	public void OnCollisionEnter( Collision collision) {
		switch(collision.gameObject.tag){
		case("shot"):
			boss.SendMessage("Hit",1);
			break;
		}
	}
	
	public void OnTriggerEnter( Collider other) {
		switch(other.gameObject.tag){
		case("shot"):
			boss.SendMessage("Hit",1);
			break;
		}
	}
	
	public void Dead (){
	}
	
	public void SetBadTarget(){
		Status.badTarget=badTarget;
	}

}
