/*
 * Chains update tasks, each holding the next. Start runs Work, and a subclass calls NextTask to
 * start the following task. The last task, which has no successor, calls Finish, and Finish raises
 * OnUpdateFinish.
 */
using UnityEngine;
using System;

public abstract class TeldatiaUpdateTask{
    public  FinishHendle OnUpdateFinish;
    public delegate void FinishHendle(params object[] iParmas);

    protected TeldatiaUpdateTask m_NextTask;

    public TeldatiaUpdateTask(TeldatiaUpdateTask iNextTask)
    {
        m_NextTask = iNextTask;
        // Copies the next task's handlers as they are now. Delegates are immutable, so handlers
        // added to that task later are not included. Build the chain from the last task back, and
        // attach handlers before creating earlier tasks.
        if (m_NextTask != null)
        {
            OnUpdateFinish += m_NextTask.OnUpdateFinish;
        }
    }
    protected abstract void Work();

    protected void NextTask()
    {
        if (m_NextTask != null)
        {
            m_NextTask.Start();
        }
        else
            Finish();
    }
    protected virtual void Finish()
    {

        if (OnUpdateFinish != null)
        {
            OnUpdateFinish(null);
        }
	}

    public void Stop() 
    {
        Finish();
    }

    /// <summary>
    /// Walks down from the start task's successor and returns the first task whose type matches
    /// exactly; subclasses do not match. The start task itself is not checked, and null means no
    /// match.
    /// </summary>
    protected TeldatiaUpdateTask FindChind(TeldatiaUpdateTask iStartTask,Type iType)
    {
        if (iStartTask == null)
            return null;

        if (iStartTask.m_NextTask != null)
        {
            if (iStartTask.m_NextTask.GetType() != iType)
                return FindChind(iStartTask.m_NextTask, iType);
            else
                return iStartTask.m_NextTask;
        }
        else
        {
            return null;
        }
    }


    public void Start() 
    {
        Work();
    }
}
