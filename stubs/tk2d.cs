// Stand-in for 2D Toolkit (a renderer, not rebuilt): a sprite keeps its name, a text mesh its text,
// and both their colour.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public string spriteName;

	public void SetSprite(string name) {
		spriteName = name;
	}
}

public class tk2dSlicedSprite : MonoBehaviour {
	public Color color;
}

public class tk2dTextMesh : MonoBehaviour {
	public string text;
	public Color color;
}
