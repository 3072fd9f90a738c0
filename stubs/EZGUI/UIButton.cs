// Stand-in for the EZ GUI widget library: a button that hands taps to its input delegate.
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, DRAG }

    public INPUT_EVENT evt;
    public object targetObj;
}

public class UIButton : MonoBehaviour
{
    public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

    [SerializeField] private CONTROL_STATE state;
    private EZInputDelegate inputDelegate;

    public bool IsReleaseEnabled { get; set; } = true;

    public CONTROL_STATE controlState { get { return state; } }

    public void SetControlState(CONTROL_STATE s)
    {
        state = s;
    }

    public void SetInputDelegate(EZInputDelegate del)
    {
        inputDelegate = del;
    }

    // A tap as the touch screen delivers it; a hidden or disabled button takes none.
    public bool Tap()
    {
        if (!gameObject.activeInHierarchy || state == CONTROL_STATE.DISABLED)
            return false;
        POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP, targetObj = this };
        if (inputDelegate != null)
            inputDelegate(ref ptr);
        return true;
    }
}
