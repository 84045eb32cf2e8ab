/*
 * Button control whose input handler sets the UI manager's ray mode before the base button handles
 * the event. Two factory methods create a GameObject at a position, optionally rotated, and attach
 * the component.
 */
using System;
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton
{
    public static UIActionBtn Create(string name, Vector3 pos)
    {
        GameObject target = new GameObject(name);
        target.transform.position = pos;
        return (UIActionBtn) target.AddComponent(typeof(UIActionBtn));
    }

    public static UIActionBtn Create(string name, Vector3 pos, Quaternion rotation)
    {
        GameObject target = new GameObject(name);
        target.transform.position = pos;
        target.transform.rotation = rotation;
        return (UIActionBtn) target.AddComponent(typeof(UIActionBtn));
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (this.deleted)
        {
            return;
        }
        if (!this.m_controlIsEnabled || this.IsHidden())
        {
            base.OnInput(ref ptr);
        }
        else
        {
            // Repeating buttons keep the ray persistent only while in the ACTIVE state and disable
            // it otherwise. Other buttons make it momentary only on the event that invokes them.
            // Disabled or hidden controls go straight to the base handler.
            if (this.repeat)
            {
                if (this.controlState == UIButton.CONTROL_STATE.ACTIVE)
                {
                    UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Persistent;
                }
                else
                {
                    UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Disabled;
                }
            }
            else if (ptr.evt == this.whenToInvoke)
            {
                UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
            }
            base.OnInput(ref ptr);
        }
    }
}
