// Stand-in for the ex2D sprite plug-in: sprites keep their atlas, colour and the sprite shown;
// no art is loaded or drawn.
using UnityEngine;

/// <summary>Holds the sprite names only.</summary>
public class exAtlas : Object {
	public string[] names = new string[0];
	public int GetIndexByName(string name) => System.Array.IndexOf(names, name);
}

public class exSprite : Component {
	public exAtlas atlas;
	public Color color = Color.white;
	public int index;

	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset) {
		this.atlas = atlas;
		this.index = index;
	}
}

public class exSpriteAnimation : Component {
	public bool playing;
	public void PlayDefault() => playing = true;
	public void Stop() => playing = false;
}
