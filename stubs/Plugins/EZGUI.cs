// Stand-in of the EZ GUI classes that UIActionBtn and UIBtnWWW build on: a press makes a button
// ACTIVE, a release or tap makes it NORMAL again; Copy takes another button's settings and state.
using System;
using UnityEngine;

[Flags]
public enum ControlCopyFlags { Settings = 1, State = 2, All = Settings | State }

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP }

	public INPUT_EVENT evt;
}

public class UIManager
{
	public enum RAY_ACTIVE_STATE { Disabled, Momentary, Persistent }

	public static readonly UIManager instance = new UIManager();

	public RAY_ACTIVE_STATE RayActive;
}

public class SpriteRoot : MonoBehaviour { }

public class UIButton : SpriteRoot
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public bool deleted;
	public bool repeat;
	public float delay;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public CONTROL_STATE controlState = CONTROL_STATE.NORMAL;
	protected bool m_controlIsEnabled = true;
	protected bool m_hidden;

	public bool IsHidden() { return m_hidden; }

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (deleted || !m_controlIsEnabled)
			return;
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			controlState = CONTROL_STATE.ACTIVE;
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			controlState = CONTROL_STATE.NORMAL;
	}

	public virtual void Copy(SpriteRoot s)
	{
		Copy(s, ControlCopyFlags.All);
	}

	public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		UIButton l_Button = s as UIButton;
		if (l_Button == null)
			return;
		if ((flags & ControlCopyFlags.Settings) != 0)
		{
			repeat = l_Button.repeat;
			delay = l_Button.delay;
			whenToInvoke = l_Button.whenToInvoke;
		}
		if ((flags & ControlCopyFlags.State) != 0)
		{
			controlState = l_Button.controlState;
			m_controlIsEnabled = l_Button.m_controlIsEnabled;
		}
	}
}
