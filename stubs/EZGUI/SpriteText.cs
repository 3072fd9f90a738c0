// Stand-in for the EZ GUI widget library: a text label.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    [SerializeField] private string text = "";

    public Color borderColor;
    public float borderSize;
    public Vector3 topClipPosition;
    public Vector3 bottomClipPosition;

    public string Text { get { return text; } }

    public void SetText(string value)
    {
        text = value ?? "";
    }

    public int GetNumberOfLines()
    {
        return text.Length == 0 ? 0 : text.Split('\n').Length;
    }
}
