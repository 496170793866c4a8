/*
 * Keeps the rigidbody asleep until Enter starts FallC, which shakes the object for 0.7 seconds and
 * then wakes it. Any collision, or a trigger from a shot-tagged object, calls Dead, which plays
 * the ice sound, spawns turaraBreak and destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Turara : MonoBehaviour
{
	public	GameObject	turaraBreak;
	bool	Ffalling;
	
	public void OnCollisionEnter(Collision	collision)
	{
		Dead();
	}
	public void OnTriggerEnter(Collider	other)
	{
		if (other.gameObject.tag=="shot")		Dead();
	}
	public void Start()
	{
		rigidbody.Sleep();
	}
	public void Dead()
	{
		// Stops a FallC that is still running.
		StopAllCoroutines();
		GameObject.FindWithTag("sound").GetComponent<Sound>().PlaySE("ice");
		Instantiate(turaraBreak, transform.position+new Vector3(16,16,0), Quaternion.identity);
		Destroy(gameObject);
	}
	public void Enter()
	{
		StartCoroutine("FallC");
	}
	public IEnumerator FallC()
	{
		// The shake offsets add up to zero (4-6+5-8+5), so the body wakes at its starting x.
		transform.position = transform.position + new Vector3(4,0,0);
		yield return new WaitForSeconds(0.1f);
		transform.position = transform.position + new Vector3(-6,0,0);
		yield return new WaitForSeconds(0.1f);
		transform.position = transform.position + new Vector3(5,0,0);
		yield return new WaitForSeconds(0.1f);
		transform.position = transform.position + new Vector3(-8,0,0);
		yield return new WaitForSeconds(0.1f);
		transform.position = transform.position + new Vector3(5,0,0);
		yield return new WaitForSeconds(0.3f);
		rigidbody.WakeUp();
	}
}
