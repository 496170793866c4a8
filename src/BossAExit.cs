/*
 * After initTime seconds, slides the object from y 0 down to y -128 at 32 units per second, about
 * four seconds; Move starts it.
 */
using UnityEngine;
using System.Collections;

public class BossAExit : MonoBehaviour {

	public float initTime;
	
	public void Move (){
		StartCoroutine("MoveC");
	}

	public IEnumerator MoveC(){
		yield return new WaitForSeconds(initTime);
		
		float dy=0;
		while(dy > -128){
			dy-=32*Time.deltaTime;//32pixel per sec
			Vector3 p=transform.position;
			p.y=dy;
			transform.position=p;
			yield return null;
		}
	}

}
