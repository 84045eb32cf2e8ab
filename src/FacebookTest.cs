/*
 * A Unity test screen for a Facebook wrapper. Start subscribes handlers to the static listener
 * events; they store the returned user id, email and friend list, and they log the results. OnGUI
 * draws buttons that call the manager singleton's requests. Results come back only through those
 * handlers, so the labels at the bottom of OnGUI appear after the matching request succeeds.
 * Logging out clears the stored state. The handlers are added in Start and none are removed here,
 * so each instance of this component adds its own set.
 */
using UnityEngine;

public class FacebookTest : MonoBehaviour {


    /// <summary>
    /// Set from the id of the user-info response and reset to empty by the logout handler.
    /// </summary>
    public string myOpenID = string.Empty;
    public string userInfo_myEmail = string.Empty;
    /// <summary>
    /// Only the logout handler writes it here. OnGUI shows a label with its first ten characters
    /// whenever it is not empty.
    /// </summary>
    public string InitToken = string.Empty;
    public string APP_ID = "YOUR_FACEBOOK_APP_ID";
    private string ItemName = "ItemName";
    /// <summary>
    /// Holds the array reference from the friends response, and is null after logout. OnGUI shows
    /// ids only when it holds at least two entries.
    /// </summary>
    public FBFrindeInfo[] myFriends;



	// Use this for initialization

    void Awake()
    {

    }
	void Start () {

        TeldatiaFacebookListener.OnReceiveAccessToken += (string _iAccessToken) =>
        {
        };
        TeldatiaFacebookListener.OnReceiveUserPicture += (string _ID, Texture2D iPicture) =>
        {
            // Shows the downloaded picture on this GameObject's GUITexture, so that component must
            // be attached.
            guiTexture.texture = iPicture;
            TeldatiaFacebookManager.FBLog(iPicture.width + "," + iPicture.height);
        };
        TeldatiaFacebookListener.OnUserInfoRespons += (FBUserInfo iInfo) =>
        {
            myOpenID = iInfo.id;
            userInfo_myEmail = iInfo.email;
            TeldatiaFacebookManager.FBLog(iInfo.ToString());
        };

        TeldatiaFacebookListener.OnFriendsRespons += (FBFrindeInfo[] iInfos) =>
        {
            myFriends = iInfos;
            foreach (FBFrindeInfo _i in iInfos)
            {
                TeldatiaFacebookManager.FBLog(_i.ToString());
            }
        };
        TeldatiaFacebookListener.OnPlaceOrderResponse += (bool iResault, string iMessage) =>
        {
        };
        TeldatiaFacebookListener.OnPostImageResponse += (bool iResault, string iErrorMessage) =>
        {
        };

        TeldatiaFacebookListener.OnLogInFailedRespons += (string iError) =>
        {
        };

        // Resetting these fields hides every conditional label that OnGUI draws from this
        // component's own state.
        TeldatiaFacebookListener.OnLogOutRespons += () =>
        {
            myOpenID = string.Empty;
            userInfo_myEmail = string.Empty;
            myFriends = null;
            InitToken = string.Empty;
        };
	}

    /// <summary>
    /// OnGUI runs for several GUI events each frame. GUI.TextField returns the edited text, so
    /// assigning its result back is what keeps the user's typing.
    /// </summary>
    void OnGUI()
    {

        APP_ID = GUI.TextField(new Rect(250, 40, 200, 30), APP_ID);

        if (GUI.Button(new Rect(250, 10, 200, 30), "App id ↓↓↓"))
        {
        }




        if (GUI.Button(new Rect(10, 50, 200, 30), "Login"))
        {
            // Login passes whatever App ID is currently in the text field above, with the default
            // permission set.
            TeldatiaFacebookManager.Instance.InitFacebook(APP_ID, FBTool.AppPermission.Default);
        }


        ItemName = GUI.TextField(new Rect(250, 90, 200, 30), ItemName);
        if (GUI.Button(new Rect(250, 120, 200, 30), "Buy it"))
        {
            TeldatiaFacebookManager.Instance.PlaceOrder(ItemName);
        }

        if (GUI.Button(new Rect(250, 150, 200, 30), "Post Image"))
        {
            // A new screen-sized RGB texture is created on every click and posted as it is.
            Texture2D loadPhoto = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            TeldatiaFacebookManager.Instance.PostImage(loadPhoto, "我傳圖片上去了");
        }
         if (GUI.Button(new Rect(10, 90, 200, 30), "GetAccessToken"))
        {
            TeldatiaFacebookManager.Instance.GetAccessToken();
        }
        if (GUI.Button(new Rect(10, 130, 200, 30), "Get User Picture"))
        {
           TeldatiaFacebookManager.Instance.GetUserPicture();
        }
        if (GUI.Button(new Rect(10, 170, 200, 30), "Get user info"))
        {
            TeldatiaFacebookManager.Instance.GetUserInfo();
        }
        if (GUI.Button(new Rect(10, 210, 200, 30), "Get friends"))
        {
           TeldatiaFacebookManager.Instance.GetFriends();
        }
        if (GUI.Button(new Rect(10, 250, 200, 30), "Post Message"))
        {
            // Builds a sample feed post whose fields are filled with fixed demo text before it is
            // handed to the manager.
            TeldatiaFacebookPost post=new TeldatiaFacebookPost();
            post.message = "YA~ i kill the boss~ let s play it~";
            post.link = "http://www.game-portal.example";
            post.picture = "http://www.game-portal.example/v2/images/r01_02_01.jpg";
            post.name = "Title -  in Game occur something";
            post.caption = "subTitle";
            post.description ="Explain - in game explain";
            post.actionsName ="SmallLink - Play together";
            post.actionslink = "http://www.youtube.com";
   

            TeldatiaFacebookManager.Instance.PostMessage(post);
        }
        if (GUI.Button(new Rect(10, 290, 200, 30), "InviteFriends"))
        {
            TeldatiaFacebookManager.Instance.InviteFriends("請加入我們 **Unity Test**");
        }
        if (GUI.Button(new Rect(10, 340, 200, 30), "Log out"))
        {
            TeldatiaFacebookManager.Instance.LogOut();
        }
        // The label re-queries session validity each time it is drawn. Clicking the button has no
        // effect.
        if (GUI.Button(new Rect(210, 340, 200, 30), "isSessionValid = "+TeldatiaFacebookManager.Instance.GetSessionValid()))
        {
            
        }

        if (GUI.Button(new Rect(10, 380, 440, 30), "Exit"))
        {
            Application.Quit();
        }
        if (InitToken != string.Empty)
        {
            if (GUI.Button(new Rect(10, 450, 440, 30), "Init token = " + InitToken.Substring(0,10)))
            {

            }
        }
        if (userInfo_myEmail != string.Empty)
        {
            if (GUI.Button(new Rect(10, 490, 440, 30), "myEmail = " + userInfo_myEmail))
            {

            }
        }
        // Both indices 0 and 1 are read, so at least two friends are required.
        if (myFriends != null && myFriends.Length > 1)
        {
            if (GUI.Button(new Rect(10, 530, 440, 30), "Friend1_ID = "+myFriends[0].id+"   Friend2_ID = "+myFriends[1].id))
            {

            }
        }
        // These last two labels read the manager's own token and user data directly, not the
        // copies kept in this class.
        if (TeldatiaFacebookManager.Instance.myToken != string.Empty)
        {
            if (GUI.Button(new Rect(10, 570, 440, 30), "FBManager token string = " + TeldatiaFacebookManager.Instance.myToken.Substring(0, 10)))
            {

            }
        }
        if (TeldatiaFacebookManager.Instance.userInfo != null)
        {
            if (GUI.Button(new Rect(10, 610, 440, 30), " FBManager user data ID =  " + TeldatiaFacebookManager.Instance.userInfo.id))
            {

            }
        }
    }
}
