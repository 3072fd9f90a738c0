// Stand-in for the EZ GUI widget library: a vertical list of items scrolled by a 0..1 position.
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour
{
}

public class UIScrollList : MonoBehaviour
{
    public List<UIListItemContainer> Items { get; } = new List<UIListItemContainer>();

    public float ScrollPosition { get; private set; }

    // Height of the content: the items' sprite heights added up.
    public float ContentExtents
    {
        get
        {
            float sum = 0f;
            foreach (UIListItemContainer item in Items)
            {
                PackedSprite sprite = item.GetComponent<PackedSprite>();
                if (sprite != null)
                    sum += sprite.height;
            }
            return sum;
        }
    }

    public void AddItem(UIListItemContainer item)
    {
        item.transform.parent = transform;
        Items.Add(item);
    }

    public void ClearList(bool destroy)
    {
        if (destroy)
            foreach (UIListItemContainer item in Items)
                Destroy(item.gameObject);
        Items.Clear();
        ScrollPosition = 0f;
    }

    public void ScrollListTo(float pos)
    {
        ScrollPosition = Mathf.Clamp01(pos);
    }
}
