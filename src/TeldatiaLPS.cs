/*
 * Abstract contract that subclasses implement to open, close and position the LPS view, and to run
 * the more-games action.
 */
using UnityEngine;

public abstract class TeldatiaLPS {

    public abstract void OpenLPS();
    public abstract void CloseLPS();
    public abstract void SetPosition();
    public abstract void MoreGame();
    
}
