/*
 * Shows one credits name in a label with a black border and clip bounds of ±400 on the Y axis. It
 * then sizes the attached PackedSprite to fit the label's line count.
 */
using UnityEngine;

public class GameCreditsName : MonoBehaviour
{
    public SpriteText lbl_name;

    private string _name;

    public void Init(string name)
    {
        _name = name;
        InitLabels();
    }

    void InitLabels()
    {
        lbl_name.borderColor = Color.black;
        lbl_name.topClipPosition = new Vector3(0, 400, 0);
        lbl_name.bottomClipPosition = new Vector3(0, -400, 0);
        lbl_name.SetText(_name);

        RefreshLocalization();
    }

    public void RefreshLocalization()
    {
        lbl_name.SetText(_name);
        // The height is 40 per rendered line, so 3 lines gives 120; an empty label falls back to a
        // height of 20.
        if (lbl_name.GetNumberOfLines() > 0)
        {
            GetComponent<PackedSprite>().SetSize(0f, lbl_name.GetNumberOfLines() * 40);
        }
        else
        {
            GetComponent<PackedSprite>().SetSize(0f, 20f);
        }
    }	
}
