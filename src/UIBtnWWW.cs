/*
 * Button control that opens its URL in the platform browser when pressed, after the configured
 * delay and only when some network is reachable. Copy carries the URL over when copying settings
 * from another instance of the same type.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton
{
    public string URL;

    public static UIBtnWWW Create(string name, Vector3 pos)
    {
        GameObject target = new GameObject(name);
        target.transform.position = pos;
        return (UIBtnWWW) target.AddComponent(typeof(UIBtnWWW));
    }

    public static UIBtnWWW Create(string name, Vector3 pos, Quaternion rotation)
    {
        GameObject target = new GameObject(name);
        target.transform.position = pos;
        target.transform.rotation = rotation;
        return (UIBtnWWW) target.AddComponent(typeof(UIBtnWWW));
    }

    protected void DoURL()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(this.URL);
        }
    }

    public override void Copy(SpriteRoot s)
    {
        this.Copy(s, ControlCopyFlags.All);
    }

    public override void Copy(SpriteRoot s, ControlCopyFlags flags)
    {
        // The URL is copied only when the Settings flag is set and the source is also a UIBtnWWW;
        // other sprites leave it unchanged.
        base.Copy(s, flags);
        if (s is UIBtnWWW)
        {
            UIBtnWWW other = (UIBtnWWW) s;
            if ((flags & ControlCopyFlags.Settings) == ControlCopyFlags.Settings)
            {
                this.URL = other.URL;
            }
        }
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (!this.deleted)
        {
            base.OnInput(ref ptr);
            if (this.m_controlIsEnabled && !this.IsHidden())
            {
                if (ptr.evt == this.whenToInvoke)
                {
                    // Invoke calls DoURL by name after delay seconds, so renaming DoURL breaks
                    // this link; the base handler has already run for this event.
                    base.Invoke("DoURL", this.delay);
                }
            }
        }
    }
}
