// Stand-in for the EZ GUI widget library: a sprite of a given size.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
    public float width;
    public float height;

    public void SetSize(float w, float h)
    {
        width = w;
        height = h;
    }
}
