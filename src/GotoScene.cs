/*
 * Destroys the bgm-tagged object, then loads target (default title) after delay seconds (default
 * 0.5).
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GotoScene : MonoBehaviour
{
	public	string	target;
	public	float	delay;
	
	public	GotoScene()	{ target="title"; delay=.5f; }
	public void Start()
	{
		Destroy(GameObject.FindWithTag("bgm"));
		StartCoroutine("End");
	}
	public IEnumerator End()
	{
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(target);
	}
}
