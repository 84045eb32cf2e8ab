/*
 * Raises OnButtonDown when the primary button is released over this object: each frame after such
 * a release, it casts a ray from the main camera through the cursor and compares the hit transform
 * with its own.
 */
using UnityEngine;

public class BannerClick : MonoBehaviour {

	public event LPSManager.EventHandler OnButtonDown;
	
	void Update()
    {
        if ( Input.GetButtonUp("Fire1") )
        {
	        // Generate a ray from the cursor position
	        Vector3 screenPos = Input.mousePosition;
	        // Depth 1 gives a point one unit in front of the camera, and that point minus the
	        // camera position gives the ray direction.
	        Vector3 worldPos = Camera.mainCamera.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, 1 ) );
	        Vector3 rayOrigin = Camera.mainCamera.transform.position;
	        Vector3 rayDir = ( worldPos - rayOrigin ).normalized;
	
	        RaycastHit hitInfo;
	
	        // Raycast!
	        bool isHit = Physics.Raycast ( rayOrigin, rayDir, out hitInfo, 1000);

			if ( isHit && hitInfo.transform.GetHashCode() == transform.GetHashCode() )
			{
				OnClickBanner();
			}
        }
	}
	void OnClickBanner()
	{
		if ( OnButtonDown != null )
		{
			OnButtonDown();
		}
	}
}
