/*
 * On start, loads the saved 14-flag event array, marks this index as cleared, and writes and saves
 * it back.
 */
using UnityEngine;

[System.Serializable]
public class EventFlag : MonoBehaviour
{
	public	int	index;
	
	public void Start()
	{
		Status.eventCleared = PlayerPrefsX.GetBoolArray("eventCleared",false,14);
		Status.eventCleared[index] = true;
		PlayerPrefsX.SetBoolArray("eventCleared",Status.eventCleared);
		PlayerPrefs.Save();
	}
}
