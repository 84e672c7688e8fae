/*
 * Holds the navigation data for one button: its object, the candidate targets in each direction, a
 * callback name, and the actions for selecting and deselecting it.
 */
using UnityEngine;

public class UIButtonNavigation
{
    public GameObject owner;
    public GameObject[] leftNav;
    public GameObject[] rigthNav;
    public GameObject[] upNav;
    public GameObject[] downNav;
    /// <summary>
    /// Kept as a method name string rather than a delegate.
    /// </summary>
    public string callBack;
    public NavigationAction selectionAction;
    public NavigationAction deSelectionAction;
    /// <summary>
    /// Both actions default to HighLightItem; the arrays are stored by reference, so later changes
    /// by the caller show up here.
    /// </summary>
    public UIButtonNavigation(GameObject ownerB, GameObject[] leftB, GameObject[] rightB, GameObject[] upB, GameObject[] downB, string func, NavigationAction selectAction = NavigationAction.HighLightItem, NavigationAction deselectAction = NavigationAction.HighLightItem)
    {
        this.owner = ownerB;
        this.leftNav = leftB;
        this.rigthNav = rightB;
        this.upNav = upB;
        this.downNav = downB;
        callBack = func;
        this.selectionAction= selectAction;
        this.deSelectionAction = deselectAction;
    }
}
