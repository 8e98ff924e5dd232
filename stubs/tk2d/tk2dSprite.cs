// Stand-in for the 2D Toolkit sprite component (the real tk2d is not available here).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	[SerializeField] string mSpriteName;

	public string spriteName { get { return mSpriteName; } }

	// Like tk2d's required mesh renderer: the sprite draws through the GameObject's Renderer.
	void Awake()
	{
		if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>();
	}

	public void SetSprite(string name)
	{
		mSpriteName = name;
	}

	// There is no mesh here to rebuild: the sprite name set above is all the stand-in draws from.
	public void Build()
	{
	}
}
