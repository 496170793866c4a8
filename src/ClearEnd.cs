/*
 * Destroys the bgm-tagged object, then after three seconds passes target (default DemoEnd) to
 * Status.NextLevel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClearEnd : MonoBehaviour
{
	public	string	target;
	
	public	ClearEnd()	{ target="DemoEnd"; }
	public void Start()
	{
		Destroy(GameObject.FindWithTag("bgm"));
		StartCoroutine("End");
	}
	public IEnumerator End()
	{
		yield return new WaitForSeconds(3.0f);
		Status.NextLevel(target);
	}
}
