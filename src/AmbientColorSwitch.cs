/*
 * Blends the scene's ambient light toward a set color over about one second after an object tagged
 * Player enters this trigger; entering again restarts the blend.
 */
using UnityEngine;

public class AmbientColorSwitch : MonoBehaviour
{
    //next color
    public Color color;

    //is switching between colors
    private bool switching;

    //timer for follow switching
    private float timer;

    //current color
    private Color currentColor;

    // Use this for initialization
    void Start()
    {
        timer = 0;

        switching = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            ChangeAC();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (switching)
        {
            timer += Time.deltaTime;

            if (timer >= 1)
            {
                switching = false;
            }

            currentColor = RenderSettings.ambientLight;

            // Lerps from the current ambient color each frame, so the change compounds and most of
            // it happens early. Once timer reaches 1 the result is exactly the target color.
            RenderSettings.ambientLight = Color.Lerp(currentColor, color, timer);
        }


    }

    private void ChangeAC()
    {
        timer = 0;
        switching = true;
    }
}
