// A plain stand-in of the Unity engine, not Unity itself: sound as printed lines, lights, bodies,
// sphere colliders, the animator's flags and the UI's texts and images.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A silent clip of the given length, as the blank placeholder for missing sound.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	/// <summary>The device is stood in for: Play prints a line naming the clip and its volume.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		double end = double.MinValue;

		public bool isPlaying => Engine.time < end || loop && end > double.MinValue;

		public void Play()
		{
			end = Engine.time + clip.length;
			Engine.Print(FormattableString.Invariant($"play {clip.name} {volume:0.00}"));
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = new Color(1, 1, 1);
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		Vector3 angularVelocity, force, torque;

		public void AddRelativeForce(float x, float y, float z) => force += transform.rotation * new Vector3(x, y, z);

		public void AddRelativeTorque(float x, float y, float z) => torque += transform.rotation * new Vector3(x, y, z);

		// Forces change the velocities by force over mass, gravity pulls down, and the body follows.
		internal void Step(float seconds)
		{
			velocity += (force * (1 / mass) + new Vector3(0, -9.81f, 0)) * seconds;
			angularVelocity += torque * (seconds / mass);
			force = torque = Vector3.zero;
			transform.position += velocity * seconds;
			transform.rotation = Quaternion.Euler(angularVelocity * (seconds * Mathf.Rad2Deg)) * transform.rotation;
		}
	}

	/// <summary>Every collider of the stand-in is a sphere about its object's position.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public class SpriteRenderer : Component { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

		public bool GetBool(string name) => flags.TryGetValue(name, out var value) && value;

		public void SetBool(string name, bool value) => flags[name] = value;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color = new Color(1, 1, 1);
	}

	public class Image : Behaviour
	{
		public Color color = new Color(1, 1, 1);
	}
}
