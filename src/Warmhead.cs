/*
 * The head of a worm. On creation it builds the chain of body segments. Each physics step it then
 * steers toward the player at a fixed speed and passes its position down the chain, which the
 * segments replay with growing lag. It takes hits and, on death, sets off the delayed chain of
 * segment deaths.
 */
using UnityEngine; 
using System.Collections;

public class Warmhead : MonoBehaviour {

	public GameObject body;
	public int num=10;
	public GameObject player;
	private Vector3 vel=new Vector3(20,30,0).normalized*150;
	public GameObject warmchild;
	private float zOffset=5;
	private bool Finitmoveend;
	public bool Fright=true;
	private bool Fdead=false;
	public int life=2;
	private exSprite exSP;
	private bool Fnohit=false;

	private float cfactor=0.1f;
	float[] cfactorarray={0.05f,0.007f,0.02f,0.005f,0.01f,0.009f,0.04f,0.008f,0.009f,0.03f};
	
	public string badTarget="bad03";

	private Sound sound;

	public void Awake(){
		sound = GameObject.FindWithTag("sound").GetComponent<Sound>();
		exSP=GetComponent<exSprite>();
		
		if(Fright) vel=new Vector3(20,30,0).normalized*150;
		else vel=new Vector3(-20,30,0).normalized*150;
		
		Vector3 er=transform.position;
		er.z=zOffset;
		transform.position=er;
		
		player=GameObject.FindGameObjectWithTag("Player");
		
		GameObject warmparent=gameObject;
		// The first segment lags 15 steps. The loop adds num more, lagging 30, 45 and so on, so
		// with num 10 there are 11 segments, the last at 165.
		GameObject warmchild = (GameObject)Instantiate(body, transform.position , Quaternion.identity);
		
		Warmbody warmbody = warmchild.GetComponent<Warmbody>();
		warmbody.warmparent=warmparent;
		warmbody.offsetTime=15;
		this.warmchild = warmchild;
		
		warmparent=warmchild;
		
		
		for (int i=0;i<num;i++) {
			warmchild = (GameObject)Instantiate(body, transform.position, Quaternion.identity);
			warmbody = warmchild.GetComponent<Warmbody>();
			warmbody.warmparent=warmparent;
			warmbody.offsetTime=(i+2)*15;
			warmparent.GetComponent<Warmbody>().warmchild=warmchild;
			warmparent=warmchild;
			
		}
		transform.rotation=Quaternion.FromToRotation(Vector3.up,vel.normalized);
		
	}
	
	public void Start () {
		// Steering strength comes from the table by an index that Status provides; the index must
		// fall within the table's ten entries or the lookup throws.
		cfactor=cfactorarray[Status.BossWarmIndex()];
		StartCoroutine("Zajust");
	}
	
	/// <summary>
	/// For the first second the head holds z 5 and flies straight; after that it drops to z 0 and
	/// starts homing.
	/// </summary>
	public IEnumerator Zajust(){
		yield return new WaitForSeconds(1);
		zOffset=0;
		Finitmoveend=true;
	}
	
	public void FixedUpdate () {
		if(Finitmoveend){
			Vector3 v=transform.position;
			v.z=0;
			// Each step turns the heading a cfactor fraction of the way toward the player, then
			// rescales it to speed 150, so larger factors home more tightly.
			Vector3 plVel=Vector3.Slerp(vel,player.transform.position-v,cfactor);
			
			plVel.Normalize();
			transform.rotation=Quaternion.FromToRotation(Vector3.up,plVel);
			vel=plVel*150;
		}
		
		transform.position+=vel*Time.deltaTime;
		
		Vector3 er=transform.position;
		er.z=zOffset;
		transform.position=er;
		
		if(warmchild!=null)warmchild.SendMessage("SetPos" ,transform.position);
	}
	
	public void Hit(){
		
		print("hit warmhead");
		if(Fnohit) return;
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
	
	public void Dead(int d) {
		Fdead=true;
		if(warmchild!=null)warmchild.SendMessage("Dead",d+1);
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

	public void SetBadTarget(){
		Status.badTarget=badTarget;
	}
	
}
