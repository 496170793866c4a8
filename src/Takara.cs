/*
 * When Opened is called, spawns the icon that matches type at (16,24) from the object, then
 * destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class Takara : MonoBehaviour
{
	public string	type;
	public GameObject[]	icon;
	
	public	Takara()	{ type="shotM"; }
	public void	Opened()
	{
		// icon order follows type: shotM 0, shotT 1, shotR 2, shotB 3, life 4. Any other type
		// spawns nothing but still destroys the object.
		if (type=="shotM")		Instantiate(icon[0], transform.position+new Vector3(16,24,0), Quaternion.identity);
		else if (type=="shotT")	Instantiate(icon[1], transform.position+new Vector3(16,24,0), Quaternion.identity);
		else if (type=="shotR")	Instantiate(icon[2], transform.position+new Vector3(16,24,0), Quaternion.identity);
		else if (type=="shotB")	Instantiate(icon[3], transform.position+new Vector3(16,24,0), Quaternion.identity);
		else if (type=="life")	Instantiate(icon[4], transform.position+new Vector3(16,24,0), Quaternion.identity);
		Destroy(gameObject);
	}
}
