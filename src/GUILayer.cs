/*
 * Base of every menu screen and popup. exittimeout counts down (scaled time in Update, unscaled
 * time in ExitTimeOutEnumerator for screens shown while time is stopped) and canexit turns true
 * once it has run out, so a back press cannot act too soon. InitOkButtons drives the layer with a
 * controller while it is active and on top: LEFT/UP and RIGHT/DOWN move the focus over the active
 * buttons of the list, OK taps the focused one, BACK, BACK2 and PAUSE run the back action once
 * canexit. The focused button carries the ControllerGUI marker as a child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUILayer : MonoBehaviour
{
    public GameObject p_ControllerGUI;
    public GameObject p_BlackGUI;

    public float exittimeout;
    public bool canexit;

    /// <summary>
    /// Back action a screen may build for itself (MainMenuGUI's quit); InitOkButtons keeps its own.
    /// </summary>
    protected Action _onBack;

    private List<UIButton> okButtons = new List<UIButton>();
    private Action okBack;
    private UIButton focused;
    private Transform controller;

    void Update()
    {
        exittimeout -= Time.deltaTime;
        canexit = exittimeout <= 0f;
    }

    /// <summary>
    /// The same count-down as Update in unscaled time; runs for as long as the layer lives.
    /// </summary>
    protected IEnumerator ExitTimeOutEnumerator()
    {
        while (true)
        {
            exittimeout -= Time.unscaledDeltaTime;
            canexit = exittimeout <= 0f;
            yield return null;
        }
    }

    protected virtual bool IsTopLayer()
    {
        return true;
    }

    protected virtual void OnDestroy()
    {
        ControlManager.OnButtonPressed -= OnControlButtonPressed;
    }

    /// <summary>
    /// Puts the black backdrop right behind this layer.
    /// </summary>
    protected void BlackGUIBehind()
    {
        GameObject black = (GameObject)Instantiate(p_BlackGUI);
        black.transform.parent = transform;
        black.transform.localPosition = new Vector3(0f, 0f, 1f);
    }

    /// <summary>
    /// The focus starts on the first active button of the list.
    /// </summary>
    protected void InitOkButtons(List<UIButton> buttons, Action onBack)
    {
        okButtons = buttons;
        okBack = onBack;

        controller = ((GameObject)Instantiate(p_ControllerGUI)).transform;
        controller.parent = transform;
        controller.localPosition = Vector3.zero;

        UIButton first = okButtons.Find(button => button.gameObject.activeSelf);
        if (first != null)
            UpdateControlArrow(first.transform);

        ControlManager.OnButtonPressed += OnControlButtonPressed;
    }

    /// <summary>
    /// Moves the focus and the marker to the button at t; before InitOkButtons there is neither.
    /// </summary>
    protected void UpdateControlArrow(Transform t)
    {
        UIButton button = okButtons.Find(b => b.transform == t);
        if (button != null)
            focused = button;

        if (controller != null)
        {
            controller.parent = t;
            controller.localPosition = Vector3.zero;
        }
    }

    private void OnControlButtonPressed(ControlManager.eControlButton button)
    {
        if (!gameObject.activeInHierarchy || !IsTopLayer())
            return;

        switch (button)
        {
            case ControlManager.eControlButton.LEFT:
            case ControlManager.eControlButton.UP:
                MoveFocus(-1);
                break;
            case ControlManager.eControlButton.RIGHT:
            case ControlManager.eControlButton.DOWN:
                MoveFocus(1);
                break;
            case ControlManager.eControlButton.OK:
                if (focused != null)
                    focused.Tap();
                break;
            case ControlManager.eControlButton.BACK:
            case ControlManager.eControlButton.BACK2:
            case ControlManager.eControlButton.PAUSE:
                if (canexit && okBack != null)
                    okBack();
                break;
        }
    }

    /// <summary>
    /// Steps to the next active button in the given direction, wrapping around the list.
    /// </summary>
    private void MoveFocus(int step)
    {
        int count = okButtons.Count;
        int index = okButtons.IndexOf(focused);
        if (index < 0)
            index = step > 0 ? -1 : count;

        for (int i = 1; i <= count; i++)
        {
            UIButton next = okButtons[((index + step * i) % count + count) % count];
            if (next.gameObject.activeSelf)
            {
                UpdateControlArrow(next.transform);
                return;
            }
        }
    }
}
