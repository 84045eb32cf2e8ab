/*
 * Sample behaviour that creates the LPS manager and waits each frame until its update finishes. It
 * then opens the LPS view and a joystick at 150x150 and stores the user agent. Escape quits the
 * application.
 */
using UnityEngine;
using System.Collections;

public class Test : MonoBehaviour 
{
	const int c_const = 1;

	public string _Name;

	// Use this for initialization
	IEnumerator Start () 
	{
		LPSManager.CreateInstance(	"99", 
		                          	"com.teldatia.lpstest", 
		                         	false);

		while(LPSManager.Instance.IsUpdating())
		{
			yield return null;
		}
		LPSManager.Instance.OpenLPS();
		LPSManager.Instance.OpenJoyStick(new Vector2(150f, 150f));

		_Name = LPSDataManager.Instance.userAgent;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	void OnGUI()
	{

	}
}
