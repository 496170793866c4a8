/*
 * One segment of a worm. It follows the head's path with a fixed lag by replaying stored head
 * positions, takes hits, and dies in a chain with the segments behind it.
 */
using UnityEngine; 
using System.Collections;
using Boo.Lang;

public class Warmbody : MonoBehaviour {

	public GameObject warmparent;
	public GameObject warmchild;
	private  List posArray=new List();

	public int offsetTime=10;
	private  float zOffset;
	public bool Fdead=false;
	public int life=1;
	private exSprite exSP;
	private bool Fnohit=false;
	
	public string badTarget="bad03";
	
	private Sound sound;


	public void Start(){
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
		exSP=GetComponent<exSprite>();
		// The queue holds offsetTime positions, so each SetPos moves the segment to where the head
		// was offsetTime calls ago. Start runs after the head has set offsetTime, so the assigned
		// value is used.
		for (int i=0;i<offsetTime;i++){
			posArray.Push(transform.position);
		}
		// Segments with more lag sit further back in z, for example 0.3 for offsetTime 30.
		zOffset=0.01f*offsetTime;
		
		Vector3 er=transform.position;
		er.z+=zOffset;
		transform.position=er;
		
		transform.rotation=Quaternion.FromToRotation(Vector3.up,new Vector3(20,30,0).normalized);
	}

	public void SetPos(Vector3 v){
		if (Fdead) return;
		Vector3 newPos=(Vector3)posArray.Pop(0);
		Vector3 ap=transform.position;
		ap.z=newPos.z;

		Vector3 vel=(newPos-ap);

		transform.rotation=Quaternion.FromToRotation(Vector3.up,vel.normalized);
		transform.position=newPos;
		
		Vector3 er=transform.position;
		er.z+=zOffset;
		transform.position=er;

		posArray.Push(v);
		
		if(warmchild!=null)warmchild.SendMessage("SetPos",v);

	}

	
		public void Hit(){

		print("hit warmbody");
		if(Fnohit) return;
		// With life 1 the first hit only flashes, and a hit after the flash kills.
		if(life>0){
			Fnohit=true;
			life--;
			sound.PlaySE("warmdamage");
			StartCoroutine("Damage");
		}
		else Dead(0);
		
	}
	public IEnumerator Damage(){
		int i=0;
		while(i<=1){
			i++;
			exSP.color=new Color(0.5f,1.0f,0.5f,0.5f);
			yield return new WaitForSeconds(0.1f);
			exSP.color=Color.white;
			yield return new WaitForSeconds(0.1f);
		}
		exSP.color=Color.white;
		Fnohit=false;
	}

	public void Dead(int d){
		Fdead=true;
		// Each segment further back waits 0.05 seconds more, so the worm breaks up from the hit
		// point backward; the parent forgets this segment.
		if(warmchild!=null)warmchild.SendMessage("Dead",d+1);
		if(warmparent!=null)warmparent.SendMessage("ChildDead");
		StartCoroutine("DeadC",d*0.05f);
	}

	public IEnumerator DeadC(float dt){
		yield return new WaitForSeconds(dt);
		sound.PlaySE("warmdead");

		Destroy(gameObject);
	}
	
	public void ChildDead(){
		
		warmchild=null;
	}

	
	public void  SetBadTarget(){
		Status.badTarget=badTarget;
	}

}
