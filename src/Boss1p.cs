/*
 * A boss pod. On the boss's orders it plays its firing animation and spawns either a burst of
 * pooled small enemies or one worm at a fixed point. It flashes on damage and fades on death.
 */
using UnityEngine;
using System.Collections;

public class Boss1p : MonoBehaviour {

	public GameObject enemy;
	public GameObject warm;
	private exSprite exSP;
	private exSpriteAnimation exSA;
	
	private Vector3 offsetPos;
	public bool Fright=true;

	public void Start(){
		exSP=GetComponent<exSprite>();
		exSA=GetComponent<exSpriteAnimation>();
	
		// Spawn points are absolute world positions, not offsets from the pod; Fright picks the
		// right or left one.
		if(Fright)offsetPos=new Vector3(744,184,0);
		else offsetPos=new Vector3(536,184,0);
	}

	public void Update () {
	}

	public void Shot(int n){
		StartCoroutine("ShotC",n);
	}
	
	public IEnumerator ShotC(int n){
		exSA.PlayDefault();
		yield return new WaitForSeconds(0.2f);

		// With n 20 the burst spawns one enemy every 0.05 seconds for about 1 second, so the whole
		// shot runs about 1.5 seconds.
		for(int i=0;i<n;i++){
			ObjectCacheModule.OCInstantiate(enemy,offsetPos, Quaternion.identity);
			yield return new WaitForSeconds(0.05f);
		}
		
		yield return new WaitForSeconds(0.3f);
		exSA.Stop();
	}

	public void Warm(){
		StartCoroutine("WarmC");
	}
	
	public IEnumerator WarmC(){
		exSA.PlayDefault();
		yield return new WaitForSeconds(0.2f);
		
			Instantiate(warm,offsetPos, Quaternion.identity);
		yield return new WaitForSeconds(5);
		exSA.Stop();
	}
	
	public void Damage(){
		StartCoroutine("DamageC");
	}
	
	public IEnumerator DamageC(){
		int i=0;
		while(i<=1){
			i++;
			exSP.color=new Color(0.5f,1.0f,0.5f,0.5f);
			yield return new WaitForSeconds(0.1f);
			exSP.color=Color.white;
			yield return new WaitForSeconds(0.1f);
		}
		exSP.color=Color.white;
	}

	public void Dead (){
		// Stopping coroutines halts any burst mid-spawn.
		StopAllCoroutines();
		exSP.color=Color.white;
		exSA.Stop();
		StartCoroutine("DeadC");
	}

	public IEnumerator DeadC(){
		float t=1.0f;
		while(t>=0){
			Color c=exSP.color;c.a=t;exSP.color=c;
			t-=0.25f*Time.deltaTime;
			yield return null;
		}
	}
	
}
