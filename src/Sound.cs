using UnityEngine;

/// <summary>
/// Sound-effect player on the "sound" object; plays its own clips by name.
/// </summary>
public class Sound : MonoBehaviour {

	public AudioClip[] clips;

	public void PlaySE(string name){
		foreach(AudioClip clip in clips){
			if(clip.name==name) GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}

}
