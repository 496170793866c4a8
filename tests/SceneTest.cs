using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene at time 0 and keeps what the scripts print.
/// </summary>
public abstract class SceneTest {
	readonly StringWriter log = new StringWriter();

	protected SceneTest() {
		Host.Reset();
		Application.loadedLevelName = null;
		Console.SetOut(log);
	}

	protected string Log => log.ToString();

	/// <summary>A trigger contact from an object of that tag.</summary>
	protected static Collider Touch(string tag) => new GameObject(tag) { tag = tag }.AddComponent<Collider>();

	protected static Collision Hit(string tag) => new Collision { gameObject = new GameObject(tag) { tag = tag } };

	protected static GameObject Prefab(string tag) {
		var prefab = new GameObject(tag) { tag = tag };
		prefab.SetActive(false);
		return prefab;
	}
}
