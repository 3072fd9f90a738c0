// Stand-in for the EZ GUI widget library: a bar filled to Value (0 empty, 1 full).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public float Value { get; set; }
}
