// Stand-in for the Unity 4 engine (UnityEngine): the built-in components and assets this game touches
// (renderers, colliders, camera, audio, lines, meshes, textures). They hold their values and draw or play
// nothing. Plain replacement written from this game's calls; not Unity's code.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual float WorldRadius { get { return 0.5f * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float WorldRadius { get { return radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y)); } }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main { get { return Engine.MainCamera(); } }

		Rect PixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		// Orthographic projection looking down +z.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Both conversions use only the camera's position and orthographic size and ignore its
			// rotation, unlike Unity, which applies the camera's full transform and projection.
			Rect r = PixelRect;
			float unitsPerPixel = orthographicSize / (r.height * 0.5f);
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - (r.x + r.width * 0.5f)) * unitsPerPixel, c.y + (p.y - (r.y + r.height * 0.5f)) * unitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = PixelRect;
			float pixelsPerUnit = (r.height * 0.5f) / orthographicSize;
			Vector3 c = transform.position;
			return new Vector3(r.x + r.width * 0.5f + (p.x - c.x) * pixelsPerUnit, r.y + r.height * 0.5f + (p.y - c.y) * pixelsPerUnit, p.z - c.z);
		}
	}

	public class AudioSource : Behaviour
	{
		// A placeholder clip: a sound that is not looped plays for one second of frames.
		const int ClipFrames = 60;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] int endFrame;
		public bool isPlaying { get { return playing && (loop || Time.frameCount < endFrame); } }
		/// <summary>
		/// Nothing is heard. isPlaying stays true for 60 frames after Play, or until Stop when
		/// looped, whereas in Unity it follows the assigned clip's length.
		/// </summary>
		public void Play() { playing = true; endFrame = Time.frameCount + ClipFrames; }
		public void Pause() { if (isPlaying) { endFrame = int.MaxValue; playing = false; } }
		public void Stop() { playing = false; }
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1f, endWidth = 1f;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Length) Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}
	}

	public class ParticleSystem : Component
	{
		public float startDelay;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[4];
		public Color[] colors = new Color[4];
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
