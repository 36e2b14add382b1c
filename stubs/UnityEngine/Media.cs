// Stand-in for Unity's engine (UnityEngine): Camera (orthographic), audio, particles and renderers, which draw and sound nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Orthographic: orthographicSize is half the screen height in world units, centred on the camera.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture { get; set; }

		// The first enabled camera of an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.gameObjects)
				{
					if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					foreach (Component c in go.components)
					{
						Camera cam = c as Camera;
						if ((object)cam != null && !cam.destroyed && cam.enabledFlag) return cam;
					}
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((position.x - c.x) / k + Screen.width / 2f, (position.y - c.y) / k + Screen.height / 2f, position.z - c.z);
		}

		// Straight ahead (+z) from the camera, through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f));
		}

		public void Render() { }
	}

	public class AudioClip : Object
	{
	}

	// Plays nothing; keeps what it was told.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;

		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> positions = new List<Vector3> { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Count) throw new IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds!");
			positions[index] = position;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		internal override string Describe()
		{
			return (object)sprite != null && enabled ? "sprite=" + (sprite.name == "" ? "(picture)" : sprite.name) : null;
		}
	}
}
