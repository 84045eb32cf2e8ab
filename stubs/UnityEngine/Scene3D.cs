// Stand-in of the engine's 3D scene parts: Camera (perspective, 60° field of view), Mesh,
// MeshFilter, MeshRenderer, Material, Shader, BoxCollider and Physics.Raycast. Nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first camera in the scene.</summary>
		public static Camera mainCamera
		{
			get
			{
				// Any active camera qualifies, whereas the engine's main camera must also carry
				// the MainCamera tag.
				foreach (GameObject l_Object in Host.s_Objects)
					if (l_Object.active && l_Object.GetComponent<Camera>() is Camera l_Camera)
						return l_Camera;
				return null;
			}
		}

		/// <summary>iPoint is in pixels (origin bottom-left), its z the distance along the camera's forward.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 iPoint)
		{
			float l_HalfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360) * iPoint.z;
			float l_HalfWidth = l_HalfHeight * Screen.width / Screen.height;
			Vector3 l_Local = new Vector3((2 * iPoint.x / Screen.width - 1) * l_HalfWidth, (2 * iPoint.y / Screen.height - 1) * l_HalfHeight, iPoint.z);
			return transform.position + transform.rotation * l_Local;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector3[] normals;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never null here, whereas the engine's Shader.Find returns null for an unknown name.
		/// </summary>
		public static Shader Find(string iName) { return new Shader { name = iName }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Material(Shader iShader) { shader = iShader; }
		/// <summary>
		/// Does nothing, while the engine stores the colour under iName in the material.
		/// </summary>
		public void SetColor(string iName, Color iColor) { }
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest active BoxCollider along the ray, within iDistance.</summary>
		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection, out RaycastHit oHit, float iDistance)
		{
			oHit = new RaycastHit { distance = float.MaxValue };
			foreach (GameObject l_Object in Host.s_Objects)
			{
				BoxCollider l_Box = l_Object.GetComponent<BoxCollider>();
				if (!l_Object.active || l_Box == null)
					continue;
				Transform l_Transform = l_Object.transform;
				Vector3 l_Origin = l_Transform.InverseTransformPoint(iOrigin);
				Vector3 l_Direction = Vector3.Divide(Quaternion.Inverse(l_Transform.rotation) * iDirection, l_Transform.lossyScale);
				float[] l_O = { l_Origin.x, l_Origin.y, l_Origin.z }, l_D = { l_Direction.x, l_Direction.y, l_Direction.z }, l_S = { l_Box.size.x, l_Box.size.y, l_Box.size.z };
				float l_Near = 0, l_Far = iDistance;
				for (int l_i = 0; l_i < 3; ++l_i)
				{
					float l_T1 = (-l_S[l_i] / 2 - l_O[l_i]) / l_D[l_i], l_T2 = (l_S[l_i] / 2 - l_O[l_i]) / l_D[l_i];
					if (float.IsNaN(l_T1) || float.IsNaN(l_T2))
					{
						l_Near = float.MaxValue;
						break;
					}
					l_Near = Math.Max(l_Near, Math.Min(l_T1, l_T2));
					l_Far = Math.Min(l_Far, Math.Max(l_T1, l_T2));
				}
				if (l_Near <= l_Far && l_Near < oHit.distance)
					oHit = new RaycastHit { transform = l_Transform, distance = l_Near };
			}
			return oHit.transform != null;
		}
	}
}
