/*
 * A small enemy fired out by a boss pod. It is launched up and sideways, then wanders under random
 * forces. It returns to the pool when shot, hit by a worm, touching damage, stuck on a block or
 * told to die.
 */
using UnityEngine; 
using System.Collections;

public class EnemyABoss1 : MonoBehaviour {

	public int score=1;
	int stayCount=0;
	public bool Fright=true;
	Vector3 vel;
	
	public string badTarget="bad03";
	bool Fdeadcheck=false;

	private Sound sound;
	
	public void OnCollisionEnter( Collision collision) {
		// Any new collision resets the block counter, so only an unbroken stay of over 1000 stay
		// callbacks against a block removes the enemy.
		stayCount=0;
		switch(collision.gameObject.tag){
		case("damage"):
			ObjectCacheModule.OCDestroy(gameObject);
			break;
			
		case("shot"):
			sound.PlaySE("enemyDead1");
			ObjectCacheModule.OCDestroy(gameObject);
			break;
		case("warm"):
			sound.PlaySE("enemyDead1");
			ObjectCacheModule.OCDestroy(gameObject);
			break;
		}
		
	}
	
	public void OnCollisionStay( Collision collision) {
		switch(collision.gameObject.tag){
		case("block"):
			stayCount++;
			if(stayCount>1000){
				sound.PlaySE("enemyDead1");
				ObjectCacheModule.OCDestroy(gameObject);
			}
			break;
		}
	}

	public void OnTriggerEnter( Collider other) {
		switch(other.gameObject.tag){
		case("shot"):		
			sound.PlaySE("enemyDead1");
			ObjectCacheModule.OCDestroy(gameObject);
			break;
		case("warm"):
			sound.PlaySE("enemyDead1");
			ObjectCacheModule.OCDestroy(gameObject);
			break;
		}
	}

	public IEnumerator Move1 () {
		// For 0.3 seconds a constant force adds to the launch impulse. Then the enemy moves to z
		// 1, and every 1 to 3 seconds it gets a new local force, up to 1000 sideways either way
		// and up to 1000 upward.
		constantForce.force=vel;
		yield return new WaitForSeconds(0.3f);
		Vector3 p=transform.position;
		p.z=1;
		transform.position=p;
		constantForce.force=Vector3.zero;
		
		while(true){
			yield return new WaitForSeconds(Random.Range(1f,3f));
			constantForce.relativeForce=new Vector3(Random.Range(-1000f,1000f),Random.Range(0f,1000f),0);
		}
	}
	
	public void Dead (){
		ObjectCacheModule.OCDestroy(gameObject);
	}
	
	public void Start () {
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();

		// The enemy tag is what lets the boss find and kill every spawned enemy on its death.
		gameObject.tag="enemy";
		if(Fright) vel=new Vector3(20,30,0).normalized*15000;
		else vel=new Vector3(-20,30,0).normalized*15000;

		StopCoroutine("Move1");
		
		Vector3 p=transform.position;
		p.z=5;
		transform.position=p;
		
		rigidbody.velocity=Vector3.zero;
		rigidbody.AddForce(vel);
		stayCount=0;
		
		StartCoroutine("Move1");
	}
	
	public void SetBadTarget(){
		Status.badTarget=badTarget;
	}

}
