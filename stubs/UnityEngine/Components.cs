// Stand-in for Unity's engine (UnityEngine, 4.x API), not the engine itself: renderers, camera, sound,
// animator and particles, with the members the game's scripts call. Nothing is drawn or heard: a sound
// that plays is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>Stand-in member: the sprite's size in world units, which the example gives.</summary>
		public Vector3 size;
		public Material material = new Material();
		public string sortingLayerName;
		public int sortingOrder;
		bool visible;

		public Bounds bounds { get { return new Bounds(transform.position, size); } }

		/// <summary>A renderer that was inside the main camera's view and has left it gets OnBecameInvisible.</summary>
		internal static void CheckVisibility()
		{
			Camera camera = Camera.main;
			if (!camera) return;
			float height = camera.orthographicSize * 2;
			Bounds view = new Bounds(camera.transform.position, new Vector3(height * Screen.width / Screen.height, height, 0));
			foreach (Renderer r in Engine.Live<Renderer>())
			{
				bool inView = r.enabled && r.bounds.Overlaps(view);
				if (r.visible && !inView) Engine.SendToObject(r.gameObject, "OnBecameInvisible");
				r.visible = inView;
			}
		}
	}

	public class Material
	{
		public Vector2 mainTextureOffset;
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		/// <summary>The camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { GameObject g = GameObject.FindWithTag("MainCamera"); return g ? g.GetComponent<Camera>() : null; }
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x * 2 - 1) * halfWidth, p.y + (position.y * 2 - 1) * halfHeight, p.z + position.z);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	public class ParticleSystem : Component
	{
		public bool loop = true;
	}
}
