/*
 * Builds a camera-facing quad that shows a texture as a banner, sized and placed in screen pixels,
 * and forwards clicks on it to OnClick. The constructor parks the main camera at the origin, then
 * creates the mesh, material, collider and click component, and then restores the camera. As a
 * result the quad is always built one unit in front of an untransformed camera.
 * TransformToPlaneSize turns pixel sizes into world units using the camera's current distance to
 * the banner. SetPosition converts a top-left GUI pixel position into a world position at the
 * banner's present depth.
 */
using UnityEngine;

public class LPSPlane
{
	public event LPSManager.EventHandler OnClick;

	private GameObject m_BannerObject;
	public GameObject BannerObject
	{
		get{ return m_BannerObject; }
	}
	private Mesh m_PlaneMesh;
	private BannerClick m_BannerClick;

	Vector2 m_BannerSize = Vector2.zero;
	Vector2 m_PlaneSize = Vector2.zero;
	
	public LPSPlane(Vector2 iSize, string iShaderName = "VertexLit")
	{
		// The camera is reset so the banner is built at (0,0,1) and turned toward it, one unit
		// away. This fixes the world size that SetBannerSize computes below; the saved transform
		// is restored at the end.
		Transform cameraTransform = Camera.mainCamera.transform;
		//Save
		Vector3 vCameraPos = cameraTransform.position;
		Quaternion quatCameraRotation = cameraTransform.rotation;
		Vector3 vCameraScale = cameraTransform.localScale;
		//Reset
		cameraTransform.position = Vector3.zero;
		cameraTransform.rotation = Quaternion.identity;
		cameraTransform.localScale = Vector3.one;

		m_BannerObject = new GameObject(GetType().ToString());
		GameObject.DontDestroyOnLoad(m_BannerObject);

		m_PlaneMesh = CreatePlaneMesh(m_BannerObject);
		m_BannerObject.transform.position = cameraTransform.position + cameraTransform.forward;
		m_BannerObject.transform.LookAt(cameraTransform, cameraTransform.up);

		Material mat = CreateMaterial(iShaderName);
		// A grey emission of 100/255 brightens the lit banner.
		float val = 100.0f / 255.0f;
		mat.SetColor("_Emission", new Color(val, val, val, 0.0f));
		//Set Size
		SetBannerSize(iSize);
		BoxCollider collider = m_BannerObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(m_PlaneSize.x, m_PlaneSize.y, 0.1f);
		
		m_BannerClick = m_BannerObject.AddComponent<BannerClick>();	
		m_BannerClick.OnButtonDown += OnButtonDown;

		cameraTransform.position = vCameraPos;
		cameraTransform.rotation = quatCameraRotation;
		cameraTransform.localScale = vCameraScale;
	}

	~LPSPlane()
	{
		m_BannerClick.OnButtonDown -= OnButtonDown;
	}

	void OnButtonDown()
	{
		if(OnClick == null)
		{
			return;
		}

		OnClick();
	}
	
	void UpdateBannerMesh(GameObject iObject, Vector2 iPlaneSize)
	{
		SetBannerSize(iPlaneSize);
	}

	Mesh CreatePlaneMesh(GameObject iGameObject)
	{
		MeshFilter filter = iGameObject.GetComponent<MeshFilter>();
		if(filter == null)
		{
			filter = iGameObject.AddComponent<MeshFilter>();
		}
		Mesh mesh = new Mesh();
		// Vertices start at the origin until SetBannerSize places them; triangles 0-3-2 and 0-1-3
		// assume the order top-right, top-left, bottom-right, bottom-left.
		mesh.vertices = new Vector3[]{new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f)};
		mesh.triangles = new int[]{0, 3, 2, 0, 1, 3};
		mesh.normals = new Vector3[]{Vector3.forward, Vector3.forward, Vector3.forward, Vector3.forward};
		filter.sharedMesh = mesh;
		SetUV(mesh, new Rect(0f, 0f, 1f, 1f));
		return mesh;
	}
	
	Material CreateMaterial(string iShaderName)
	{
		MeshRenderer renderer = m_BannerObject.GetComponent<MeshRenderer>();
		if(renderer == null)
		{
			renderer = m_BannerObject.AddComponent<MeshRenderer>();
		}
		Material mat = new Material(Shader.Find(iShaderName));
		renderer.material = mat;
		return mat;
	}

	/// <summary>
	/// Takes the world span of one screen pixel at the banner's distance and multiplies it by the
	/// pixel size. Example: if a pixel spans 0.002 world units, 300x100 pixels become a 0.6x0.2
	/// quad.
	/// </summary>
	Vector3 TransformToPlaneSize(float iPixelWidth, float iPixelHeight)
	{
		float distanceCenter = GetCameraDistance(); 
		Vector3 ret = Camera.mainCamera.ScreenToWorldPoint(new Vector3(1.0f, 1.0f, distanceCenter)) - 
					Camera.mainCamera.ScreenToWorldPoint(new Vector3(0f, 0f, distanceCenter));
		return new Vector3(ret.x * iPixelWidth, ret.y * iPixelHeight, 1.0f);
	}

	void SetMeshVertices(Mesh iMesh, float iWidth, float iHeight, Vector2 iPositionOffset)
	{
		float halfWidth = iWidth * 0.5f;
		float halfHeight = iHeight * 0.5f;
		iMesh.vertices = new Vector3[]{	new Vector3(iPositionOffset.x + halfWidth, iPositionOffset.y + halfHeight, 0), //Top-Right
										new Vector3(iPositionOffset.x - halfWidth, iPositionOffset.y + halfHeight, 0), //Top-Left
										new Vector3(iPositionOffset.x + halfWidth, iPositionOffset.y - halfHeight, 0), //Bottom-Right
										new Vector3(iPositionOffset.x - halfWidth, iPositionOffset.y - halfHeight, 0)	//Bottom-Left
		};
	}

	/// <summary>
	/// LookAt turns the quad's local +x toward the screen's left, so vertex 0 (local top-right)
	/// shows as the on-screen top-left and gets the texture's top-left UV.
	/// </summary>
	void SetUV(Mesh iMesh, Rect iUV)
	{		
		iMesh.uv = new Vector2[]{new Vector2(iUV.x, iUV.y + iUV.height),						//Top-Left
								 new Vector2(iUV.x + iUV.width, iUV.y + iUV.height),			//Top-Right
								 new Vector2(iUV.x, iUV.y),										//Bottom-Left
								 new Vector2(iUV.x + iUV.width, iUV.y)							//Bottom-Right
		};
	}

	float GetCameraDistance()
	{
		return Vector3.Distance(Camera.mainCamera.transform.position, m_BannerObject.transform.position);
	}
		
	private bool active
	{
		get
		{
			return m_BannerObject.active;
		}
		set
		{
			if(m_BannerObject == null)
			{
				return;
			}
			m_BannerObject.SetActiveRecursively(value);
		}
	}

	/// <summary>
	/// Opens the banner.
	/// </summary>
	public void OpenBanner()
	{
		m_BannerObject.SetActiveRecursively(true);
	}
	/// <summary>
	/// Closes the banner.
	/// </summary>
	public void CloseBanner()
	{
		m_BannerObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// The world scale depends on the camera distance at the moment of the call, so the same pixel
	/// size gives a different world size if the banner has moved.
	/// </summary>
	public void SetBannerSize(Vector2 iSize)
	{
		m_BannerSize = iSize;
		m_PlaneSize = TransformToPlaneSize(m_BannerSize.x, m_BannerSize.y);
		SetMeshVertices(m_PlaneMesh, m_PlaneSize.x, m_PlaneSize.y, Vector2.zero);
	}

	public Vector2 GetBannerSize()
	{
		return m_BannerSize;
	}

	/// <summary>
	/// iPos is the plane's top-left corner in GUI pixels (origin top-left). The plane's centre goes
	/// to the world point under iPos plus half its size, at its present depth before the camera.
	/// </summary>
	public void SetPosition(Vector2 iPos)
	{
		Transform l_Camera = Camera.mainCamera.transform;
		Vector2 l_Center = iPos + m_BannerSize * 0.5f;
		// ScreenToWorldPoint takes z as depth along the camera's forward axis, hence the dot
		// product. Example: a 200x100 banner at (10,20) on a 480-pixel-high screen centres at
		// screen (110, 410).
		float l_Depth = Vector3.Dot(m_BannerObject.transform.position - l_Camera.position, l_Camera.forward);
		m_BannerObject.transform.position = Camera.mainCamera.ScreenToWorldPoint(new Vector3(l_Center.x, Screen.height - l_Center.y, l_Depth));
	}

	public void SetTexture(Texture iTexture)
	{
		MeshRenderer renderer = m_BannerObject.GetComponent<MeshRenderer>();
		if(renderer != null)
		{
			renderer.material.mainTexture = iTexture;
		}	
	}

	public bool IsOpen()
	{
		return this.active;
	}
}
