/*
 * The tutorial's hint: the localized text of the tutorial's current step, renewed whenever the
 * step changes. PopupLayer shows and closes it.
 */
using UnityEngine;

public class TutorialGUI : MonoBehaviour
{
    public SpriteText lbl_text;

    private Tutorial tutorial;
    private Tutorial.eTutorialState shownState;

    public void Init()
    {
        tutorial = Resources.FindObjectsOfTypeAll<Tutorial>()[0];

        lbl_text.borderColor = Color.black;
        Refresh();
    }

    void Update()
    {
        if (tutorial.currentState != shownState)
            Refresh();
    }

    void Refresh()
    {
        shownState = tutorial.currentState;
        lbl_text.SetText(Localization.Localize("TUTORIAL_" + shownState));
    }
}
