// Stand-in for the Unity engine: renderers, materials and shaders, textures, sound, rigid bodies,
// particles, collisions, assets and the inspector attributes. Nothing is drawn or heard here: a
// material keeps its shader and properties, a sound source logs what it plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool ownMaterial;

		public Material sharedMaterial;

		/// <summary>
		/// The renderer's own copy of its material, made at first use, as in the engine.
		/// </summary>
		public Material material
		{
			get
			{
				if (!ownMaterial)
					sharedMaterial = new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}

	public class Shader : Object
	{
		public static Shader Find (string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader;

		public Material (Shader shader)
		{
			this.shader = shader;
		}

		public Material (Material source) : this(source.shader)
		{
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Color GetColor (string property)
		{
			return properties.TryGetValue(property, out object v) ? (Color)v : new Color(0, 0, 0, 0);
		}

		public float GetFloat (string property)
		{
			return properties.TryGetValue(property, out object v) ? (float)v : 0f;
		}

		public void SetColor (string property, Color value) { properties[property] = value; }
		public void SetFloat (string property, float value) { properties[property] = value; }

		public override string ToString ()
		{
			return shader.name + string.Concat(properties.Select(p => " " + p.Key + "=" + p.Value));
		}
	}

	public enum TextureFormat
	{
		RGB24
	}

	public class Texture2D : Object
	{
		public readonly int width, height;

		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// There is no drawn screen here to read: the picture stays blank.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY) { }

		public void Apply () { }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, isPlaying;

		public void Play ()
		{
			isPlaying = true;
			Debug.Log("Sound: " + clip + (loop ? " (looped)" : ""));
		}

		public void Stop ()
		{
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale)
		{
			Debug.Log("Sound: " + clip);
		}
	}

	/// <summary>
	/// No physics runs here; a force is taken as one push on a unit mass.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce (float x, float y, float z)
		{
			velocity = velocity + new Vector3(x, y, z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class Collision
	{
	}

	public class ScriptableObject : Object
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
