/*
 * Shows one credits section title in a label with a black border and clip bounds of ±400 on the Y
 * axis. It then sizes the attached PackedSprite to the title's line count.
 */
using UnityEngine;

public class GameCreditsTitle : MonoBehaviour 
{
    public SpriteText lbl_title;

    private string title;

    public void Init(string title_)
    {
        title = title_;
        InitLabels();
    }

    void InitLabels()
    {
        lbl_title.borderColor = Color.black;
        lbl_title.topClipPosition = new Vector3(0, 400, 0);
        lbl_title.bottomClipPosition = new Vector3(0, -400, 0);
        lbl_title.SetText(title);

        RefreshLocalization();
    }

    public void RefreshLocalization()
    {
        lbl_title.SetText(title);
        // The height is 20 per line, so 2 lines gives 40; a label with no lines falls back to a
        // height of 10.
        if (lbl_title.GetNumberOfLines() > 0)
        {
            GetComponent<PackedSprite>().SetSize(0, lbl_title.GetNumberOfLines() * 20);
        }
        else
        {
            GetComponent<PackedSprite>().SetSize(0, 10);
        }
    }
}
