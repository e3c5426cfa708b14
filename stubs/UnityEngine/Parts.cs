// Stand-in for the Unity engine (not the engine): rendering, sound, effects and 2D physics parts
// kept as plain data, with no rendering, no mixing and no real physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite(string name) { objectName = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Sprite sprite;
	}

	public class Camera : Behaviour
	{
		public float aspect = 0.5625f;
		public float orthographicSize = 5f;
		public Color backgroundColor;

		/// <summary>The camera of the object tagged MainCamera.</summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

		/// <summary>For a screen 1280 pixels high, as wide as the aspect makes it (720 at 0.5625).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / (1280f * aspect) - 0.5f) * 2f * orthographicSize * aspect, c.y + (p.y / 1280f - 0.5f) * 2f * orthographicSize, 0f);
		}
	}

	/// <summary>Plays from each activation for its duration, or until stopped when it loops.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 0.5f;
		public bool loop;
		public Color startColor;
		bool playing;
		double startedAt;

		public bool isPlaying { get { return playing && (loop || Engine.time - startedAt < duration - 1e-6); } }

		public void Play()
		{
			playing = true;
			startedAt = Engine.time;
		}

		public void Stop() { playing = false; }

		/// <summary>No particles are drawn here, so there are none to remove.</summary>
		public void Clear() { }

		internal override void OnActivate() { Play(); }
	}

	public class Animator : Behaviour
	{
		internal Dictionary<string, object> values = new Dictionary<string, object>();
		internal string lastTrigger;

		public void SetInteger(string name, int value) { values[name] = value; }

		public int GetInteger(string name) { return values.TryGetValue(name, out object v) && v is int i ? i : 0; }

		public void SetBool(string name, bool value) { values[name] = value; }

		public bool GetBool(string name) { return values.TryGetValue(name, out object v) && v is bool b && b; }

		/// <summary>Plays the clip of that name, whose event calls the method of the same name on this object's behaviours.</summary>
		public void SetTrigger(string name)
		{
			lastTrigger = name;
			foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, name);
		}

		public override string ToString()
		{
			return string.Join(" ", values.Select(p => p.Key + "=" + p.Value)) + (lastTrigger == null ? "" : " played=" + lastTrigger);
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			objectName = name;
			this.length = length;
		}
	}

	/// <summary>Keeps the time of its clip while playing; nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float panStereo;
		public float time;
		internal AudioClip lastOneShot;
		bool playing, paused;

		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			playing = true;
			paused = false;
			time = 0f;
		}

		public void Pause() { paused = playing; }

		public void UnPause() { paused = false; }

		public void Stop()
		{
			playing = paused = false;
			time = 0f;
		}

		public void PlayOneShot(AudioClip c) { lastOneShot = c; }

		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			if (clip == null || time >= clip.length) Stop();
		}
	}

	public class Collider2D : Behaviour
	{
		internal virtual Vector2 half { get { return Vector2.zero; } }

		internal virtual float radius2 { get { return 0f; } }

		internal bool Contains(Vector2 p) { return Gap(transform.position, p, Vector2.zero) <= radius2; }

		internal bool Overlaps(Vector2 at, Collider2D o, Vector2 otherAt) { return Gap(at, otherAt, o.half) <= radius2 + o.radius2; }

		/// <summary>Distance from this collider's box (a point for a circle) to another box.</summary>
		float Gap(Vector2 c, Vector2 centre, Vector2 otherHalf)
		{
			float dx = Math.Max(0f, Math.Abs(centre.x - c.x) - half.x - otherHalf.x);
			float dy = Math.Max(0f, Math.Abs(centre.y - c.y) - half.y - otherHalf.y);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float radius2 { get { return radius; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 half { get { return new Vector2(size.x / 2f, size.y / 2f); } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		/// <summary>With a zero direction, the collider under the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D { collider = Engine.ColliderAt(origin) };
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
