/*
 * Destroys the bgm-tagged object, then after 0.5 seconds loads gallery if Status.Fgallery is set,
 * otherwise gameover.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GotoGameover : MonoBehaviour
{
	public void Start()
	{
		Destroy(GameObject.FindWithTag("bgm"));
		StartCoroutine("End");
	}
	public IEnumerator End()
	{
		yield return new WaitForSeconds(0.5f);
		if (Status.Fgallery)	Application.LoadLevel("gallery");
		else					Application.LoadLevel("gameover");
	}
}
