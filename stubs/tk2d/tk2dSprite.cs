// Stand-in for 2D Toolkit's sprites, sprite animator and text mesh (tk2dBaseSprite, tk2dSprite,
// tk2dClippedSprite, tk2dSpriteAnimator, tk2dTextMesh). No art: a sprite is only its name, every
// distinct name gets its own id from one global registry, and a clip is only its name. Describe()
// gives the host's screen print the sprite name (and its colour where it isn't white), the current
// clip and the text.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	// Sprite names by id (id 0: no name), shared by every sprite.
	static readonly List<string> names = new List<string> { null };
	static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

	int _spriteId;
	Color _color = Color.white;

	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public Color color { get { return _color; } set { _color = value; } }

	public int GetSpriteIdByName(string name)
	{
		if (name == null) return 0;
		int id;
		if (!ids.TryGetValue(name, out id))
		{
			id = names.Count;
			names.Add(name);
			ids[name] = id;
		}
		return id;
	}

	// The name of the shown sprite (layouts set it: `sprite=NAME`).
	public string sprite
	{
		get { return _spriteId > 0 && _spriteId < names.Count ? names[_spriteId] : null; }
		set { spriteId = GetSpriteIdByName(value); }
	}

	internal override string Describe()
	{
		string n = sprite;
		string c = _color.r == 1f && _color.g == 1f && _color.b == 1f ? "" : " color=" + Num(_color.r) + "," + Num(_color.g) + "," + Num(_color.b);
		return (n == null ? "sprite" : "sprite=" + n) + c;
	}

	internal static string Num(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	Rect _clipRect = new Rect(0f, 0f, 1f, 1f);

	// The shown part of the sprite, as fractions of it (0,0,1,1: all of it).
	public Rect ClipRect { get { return _clipRect; } set { _clipRect = value; } }

	internal override string Describe()
	{
		return base.Describe() + " cliprect=" + Num(_clipRect.x) + "," + Num(_clipRect.y) + "," + Num(_clipRect.width) + "," + Num(_clipRect.height);
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string clip;                   // the default clip (layouts: `clip=NAME`)
	public bool playAutomatically;        // plays the default clip when it starts

	void Start()
	{
		if (playAutomatically) Play(clip);
	}

	string current;
	bool playing;
	int frame;

	// The current (last played) clip again from its start, else the default clip.
	public void Play()
	{
		Play(current ?? clip);
	}

	public void Play(string name)
	{
		PlayFrom(name, 0);
	}

	public void PlayFromFrame(int frame)
	{
		PlayFrom(current ?? clip, frame);
	}

	void PlayFrom(string name, int fromFrame)
	{
		if (string.IsNullOrEmpty(name)) return;
		current = name;
		frame = fromFrame;
		playing = true;
	}

	public bool IsPlaying(string name)
	{
		return playing && current == name;
	}

	public void StopAndResetFrame()
	{
		playing = false;
		frame = 0;
	}

	public void SetFrame(int currFrame)
	{
		if (current == null) current = clip;
		frame = currFrame;
	}

	internal override string Describe()
	{
		if (current == null) return null;
		return "clip=" + current + (frame != 0 ? " frame=" + frame : "") + (playing ? "" : " stopped");
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	string _text = "";

	public string text { get { return _text; } set { _text = value ?? ""; } }

	internal override string Describe()
	{
		return "text=\"" + _text + "\"";
	}
}
