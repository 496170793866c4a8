/*
 * Turns shot contacts on the eye into boss hits worth 10 while the eye is open and 1 otherwise. It
 * also runs the eye's open animation, hit flash and death fade when the boss sends messages.
 */
using UnityEngine;
using System.Collections;

public class Boss1eye : MonoBehaviour {

	public GameObject boss;
	private exSprite exSP;
	private exSpriteAnimation exSA;
	private bool Feyeopen=false;
	public string badTarget="bad03";
	
	private Sound sound;

	public void OnCollisionEnter( Collision collision) {
		switch(collision.gameObject.tag){
		case("shot"):
			if(Feyeopen)boss.SendMessage("Hit",10);
			else boss.SendMessage("Hit",1);
			break;
		}
	}
	
	public void OnTriggerEnter( Collider other) {
		switch(other.gameObject.tag){
		case("shot"):
			if(Feyeopen)boss.SendMessage("Hit",10);
			else boss.SendMessage("Hit",1);
			break;
		}
	}
	
	public void Start(){
		exSP=GetComponent<exSprite>();
		exSA=GetComponent<exSpriteAnimation>();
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
	
	public void OpenEye(float t) {
		StartCoroutine("OpenEyeC",t);
	}
	/// <summary>
	/// The eye counts as open only while this coroutine waits t seconds; the boss opens it for 2
	/// seconds per attack cycle.
	/// </summary>
	public IEnumerator OpenEyeC(float t){
		Feyeopen=true;
		exSA.PlayDefault();
		yield return new WaitForSeconds(t);
		exSA.Stop();
		Feyeopen=false;
	}


	public void Dead (){
		// Stopping coroutines first ends any open-eye wait and flash, so they cannot restart the
		// animation or repaint the sprite during the fade.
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
	
	public void SetBadTarget(){
		Status.badTarget=badTarget;
	}

}
