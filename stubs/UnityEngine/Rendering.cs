// Stand-in for the Unity engine's rendering: Renderer and its kinds (MeshRenderer,
// SkinnedMeshRenderer, LineRenderer), MeshFilter and Mesh, Camera, Light, LODGroup, ParticleSystem
// and Gizmos. Nothing is drawn: each keeps the state the scripts set. A renderer starts with one
// blank material, a camera projects screen points with its own settings, and a particle system
// stays alive for one second of game time (scaled by its playbackSpeed) after Play.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		[SerializeField] Material[] m_materials = { new Material() };
		bool m_instanced;

		/// <summary>The materials shared with the prefab it came from.</summary>
		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		/// <summary>This renderer's own copies: the first read copies the shared materials.</summary>
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { Instance(); return sharedMaterials; }
			set { sharedMaterials = value; }
		}
		void Instance()
		{
			if (m_instanced) return;
			m_instanced = true;
			for (int i = 0; i < m_materials.Length; i++)
				if (m_materials[i] != null) m_materials[i] = m_materials[i].Copy();
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref m_positions, Math.Max(0, count)); }
	}

	public class Mesh : Object
	{
		Color[] m_colors = new Color[0];
		/// <summary>A copy of the vertex colours (none on a blank mesh).</summary>
		public Color[] colors
		{
			get { return (Color[])m_colors.Clone(); }
			set { m_colors = value == null ? new Color[0] : (Color[])value.Clone(); }
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		/// <summary>This filter's own mesh, a blank one until one is set.</summary>
		public Mesh mesh
		{
			get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; }
			set { m_mesh = value; }
		}
	}

	public class Camera : Behaviour
	{
		const float k_nearClipPlane = 0.3f;
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		/// <summary>Whether screen points map by orthographicSize rather than fieldOfView.</summary>
		public bool orthographic;
		public float orthographicSize = 5f;
		float m_aspect = -1f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		/// <summary>Width over height: the screen's, unless set.</summary>
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Screen.height; }
			set { m_aspect = value; }
		}

		/// <summary>A screen point (pixels, z = distance from the camera) in world space.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float halfH = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * halfW, (p.y / Screen.height * 2f - 1f) * halfH, p.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>The ray from the near plane through a screen point.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, k_nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, k_nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}

	public class Light : Behaviour { }

	public class LODGroup : Component
	{
		public bool enabled = true;
	}

	public class ParticleSystem : Component
	{
		/// <summary>How long a played system stays alive, in its own (playbackSpeed-scaled) time.</summary>
		const float k_lifetime = 1f;
		public Color startColor = Color.white;
		float m_playbackSpeed = 1f;
		bool m_playing;
		float m_age, m_stamp;

		public float playbackSpeed
		{
			get { return m_playbackSpeed; }
			set { Age(); m_playbackSpeed = value; }
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Age();
				if (!ps.m_playing || ps.m_age >= k_lifetime) ps.m_age = 0f;
				ps.m_playing = true;
			}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) ps.m_playing = false;
		}
		/// <summary>Whether this system or a child still plays.</summary>
		public bool IsAlive()
		{
			foreach (ParticleSystem ps in Systems(true))
			{
				ps.Age();
				if (ps.m_playing && ps.m_age < k_lifetime) return true;
			}
			return false;
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
		/// <summary>Brings the system's age up to the current game time.</summary>
		void Age()
		{
			float now = Time.time;
			if (m_playing) m_age += Math.Max(0f, now - m_stamp) * m_playbackSpeed;
			m_stamp = now;
		}
	}

	/// <summary>Editor drawing aids: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
