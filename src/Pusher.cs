/*
 * Slides the object to (dx,dy) tiles from its start and back again in an endless loop, pausing at
 * each end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Pusher : MonoBehaviour
{
	public	float	dx,dy;
	public	float	freq;
	public	float	phase;
	Vector3 initPos;
	
	public	Pusher()	{ dx=1; freq=4; }
	public void Start()
	{
		dx *= 32;
		dy *= 32;
		// freq is quartered, so the default 4 makes each slide and each pause last one second.
		freq /= 4.0f;
		initPos = transform.position;
		StartCoroutine("Move");
	}
	public IEnumerator Move()
	{
		float	dt;
		// phase delays only the first slide.
		yield return new WaitForSeconds(phase);
		while (true) {
			dt = 0;
			while (dt<1) {
				dt += Time.deltaTime/freq;
				transform.position = initPos + new Vector3(dx*dt,dy*dt,0);
				yield return null;
			}
			// dt can pass 1 on the last frame, so the position snaps to the exact end point.
			transform.position = initPos + new Vector3(dx,dy,0);
			yield return new WaitForSeconds(freq);
			dt = 1;
			while (dt>0) {
				dt -= Time.deltaTime/freq;
				transform.position = initPos + new Vector3(dx*dt,dy*dt,0);
				yield return null;
			}
			transform.position = initPos;
			yield return new WaitForSeconds(freq);
		}
	}
	public void Update()
	{
	}
}
