/*
 * Gives the boss base sprite its hit flash and death fade, both started by messages from the boss.
 */
using UnityEngine;
using System.Collections;

public class Boss1base : MonoBehaviour {

	private exSprite exSP;

	public void Start(){
		exSP=GetComponent<exSprite>();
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
		StartCoroutine("DeadC");
	}
	
	public IEnumerator DeadC(){
		float t=1.0f;
		while(t>=0){
			Color c=exSP.color;c.a=t;exSP.color=c;
			// Alpha falls 0.25 per second, so the fade from 1 takes about four seconds.
			t-=0.25f*Time.deltaTime;
			yield return null;
		}
	}

}
