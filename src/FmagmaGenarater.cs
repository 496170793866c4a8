/*
 * Every freq seconds, spawns a random enemy prefab 16 units along dir from the offset point, with
 * some jitter.
 */
using UnityEngine;

[System.Serializable]
public class FmagmaGenarater : MonoBehaviour
{
	public	GameObject[]	enemy;
	public	Vector3		dir;
	public	float		freq;
	public	float		initwait;
	public	int			maxnum;
	
	Vector3		offsetPos;
	float		localtimer;
	int			num;
	
	public	FmagmaGenarater()	{ freq=1; initwait=1; maxnum=100; dir=Vector3.up; }
	public void Start()		{ offsetPos = transform.position + new Vector3(16,16,0); }
	public void Update()
	{
		localtimer += Time.deltaTime;
		if (localtimer>freq) {
			// The jitter lies within radius 4, kept in the XY plane.
			Vector3 offset = Random.insideUnitSphere*4;
			offset.z = 0;
			ObjectCacheModule.OCInstantiate(enemy[Random.Range(0,enemy.Length)], offsetPos+dir*16+offset, Quaternion.identity);
			localtimer = 0;
			++num;
			// num is checked after it is incremented, so maxnum=100 allows 101 spawns.
			if (num>maxnum)	Destroy(gameObject);
		}
	}
}
