// The start: plays the host's part for the boss fight on the stand-in in stubs/. It creates the
// objects as the boss scene would, runs the frame step until the boss is destroyed or 60 s have
// passed, and sends a shot into the boss's eye at each second of game time given as an argument.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class BossScene {

	public static void Main(string[] args){
		float[] shots=args.Select(a=>float.Parse(a,CultureInfo.InvariantCulture)).OrderBy(t=>t).ToArray();
		GameObject boss=Build();
		Boss1eye eye=boss.GetComponent<Boss1>().boss1eye.GetComponent<Boss1eye>();
		Collider shot=new GameObject("shot"){tag="shot"}.AddComponent<Collider>();
		int next=0;
		while(boss!=null && Host.time<60){
			Host.Step();
			for(;next<shots.Length && shots[next]<=Host.time+1e-4;next++) eye.OnTriggerEnter(shot);
		}
		Console.WriteLine($"{Host.time,6:F2} Status.bosslife "+Status.bosslife+", boss "+(boss!=null ? "lives" : "destroyed"));
	}

	/// <summary>
	/// The "sound" object with its placeholder clips.
	/// </summary>
	public static GameObject Sound(){
		GameObject sound=new GameObject("sound"){tag="sound"};
		sound.AddComponent<AudioSource>();
		string[] names={"bossdamage","bosseye","enemyDead1","ice","ivy","warmdamage","warmdead"};
		sound.AddComponent<Sound>().clips=names.Select(n=>new AudioClip{name=n}).ToArray();
		return sound;
	}

	/// <summary>
	/// The sound, the player, the manager and the boss with its parts; returns the boss.
	/// </summary>
	public static GameObject Build(){
		Sound();
		new GameObject("player"){tag="Player"}.transform.position=new Vector3(640,64,0);
		GameObject boss=new GameObject("boss1");
		Boss1 b=boss.AddComponent<Boss1>();
		b.life=10;
		b.manager=new GameObject("manager");
		b.boss1eye=Part(boss,"eye");
		b.boss1eye.AddComponent<Boss1eye>().boss=boss;
		b.boss1pL=Pod(boss,false);
		b.boss1pR=Pod(boss,true);
		Part(boss,"hit").AddComponent<Boss1hit>().boss=boss;
		Part(boss,"base").AddComponent<Boss1base>();
		return boss;
	}

	static GameObject Part(GameObject boss, string name){
		GameObject part=new GameObject(name);
		part.transform.parent=boss.transform;
		part.AddComponent<exSprite>();
		part.AddComponent<exSpriteAnimation>();
		return part;
	}

	static GameObject Pod(GameObject boss, bool right){
		GameObject pod=Part(boss,right ? "podR" : "podL");
		Boss1p p=pod.AddComponent<Boss1p>();
		p.Fright=right;
		p.enemy=Prefab("minion");
		p.enemy.AddComponent<Rigidbody>();
		p.enemy.AddComponent<ConstantForce>();
		p.enemy.AddComponent<EnemyABoss1>().Fright=right;
		p.warm=Prefab("warmhead");
		p.warm.tag="warmhead";
		Warmhead head=p.warm.AddComponent<Warmhead>();
		head.Fright=right;
		head.body=Prefab("warmbody");
		head.body.AddComponent<Warmbody>();
		return pod;
	}

	/// <summary>
	/// Prefabs stay inactive: only their clones run.
	/// </summary>
	static GameObject Prefab(string name){
		GameObject prefab=new GameObject(name);
		prefab.SetActive(false);
		prefab.AddComponent<exSprite>();
		return prefab;
	}

}
