using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pool: destroyed objects are deactivated and handed out again for the same prefab.
/// </summary>
public class ObjectCacheModule {

	private static Dictionary<GameObject,GameObject> prefabOf=new Dictionary<GameObject,GameObject>();
	private static List<GameObject> kept=new List<GameObject>();

	public static GameObject OCInstantiate(GameObject prefab, Vector3 position, Quaternion rotation){
		GameObject obj=kept.Find(o=>o!=null && prefabOf[o]==prefab);
		if(obj==null){
			obj=(GameObject)Object.Instantiate(prefab,position,rotation);
			prefabOf[obj]=prefab;
			return obj;
		}
		kept.Remove(obj);
		obj.transform.position=position;
		obj.transform.rotation=rotation;
		obj.SetActive(true);
		// Start runs again on reuse.
		obj.SendMessage("Start");
		return obj;
	}

	public static void OCDestroy(GameObject obj){
		obj.SetActive(false);
		if(prefabOf.ContainsKey(obj) && !kept.Contains(obj)) kept.Add(obj);
	}

}
