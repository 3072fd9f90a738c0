/*
 * Treats this popup as topmost only when its local z equals PopupLayer.GetActualPopupZ().
 */
using UnityEngine;

public class GUIPopup : GUILayer
{
    public GUIPopup()
        : base()
    {

    }
    protected override bool IsTopLayer()
    {
        return PopupLayer.GetActualPopupZ() == transform.localPosition.z;
    }
}
