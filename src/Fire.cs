/*
 * Moves the object along an arc away from its start point and back to it, over and over, while
 * spinning it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Fire : MonoBehaviour
{
	public	float	dx,dy;
	public	float	freq;
	public	float	wait;
	public	float	initWait;
	Vector3 initPos;
	
	float	r;	// for rotation
	
	public	Fire()	{ dy=6; freq=2; wait=4; }
	public void Start()
	{
		// dx and dy are given in 32-unit tiles.
		dx *= 32;
		dy *= 32;
		initPos = transform.position;
		StartCoroutine("Move");
	}
	public IEnumerator Move()
	{
		float	dt;
		yield return new WaitForSeconds(initWait);
		while (true) {
			dt = 0;
			while (dt<1) {
				dt += Time.deltaTime/freq;
				// dt goes from 0 to 1 over freq seconds. The sine peaks at dt=0.5, so the default
				// 6 tiles gives 192 units of height.
				transform.position = initPos + new Vector3(dx*dt,dy*Mathf.Sin(dt*Mathf.PI),0);
				yield return null;
			}
			// Snaps back to the start, then rests for wait seconds.
			transform.position = initPos;
			yield return new WaitForSeconds(wait);
		}
	}
	public void Update()
	{
		// for rotation
		r += -100*Time.deltaTime;
		transform.rotation = Quaternion.Euler(0,0,r);
	}
}
