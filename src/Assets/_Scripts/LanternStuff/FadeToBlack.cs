/*
 * Single persistent fader that raises an Image's alpha from 0 to 1, runs a callback at full black,
 * then lowers the alpha back to 0. FadeToLevel uses that callback to load a scene, and the fader
 * survives the load so the fade-in half can finish.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeToBlack : MonoBehaviour
{
    public float stepSize = 0.02f;
    private Image renderer = null;
    public static FadeToBlack current;

    private void Awake()
    {
        // A second copy, such as one from reloading a scene that holds one, destroys itself so
        // current stays the first.
        if (current != null && current != this)
        {
            Destroy(gameObject);
            return;
        }

        current = this;
        renderer = GetComponent<Image>();
        DontDestroyOnLoad(this);
    }

    public void Fade(float time = 1)
    {
        Fade(time, () => {});
    }
    
    public void FadeToLevel(string levelName)
    {
        Fade(1, () => SceneManager.LoadScene(levelName));
    }
    
    public void Fade(float time, Action inTheMiddle)
    {
        StartCoroutine(FadeCoroutine(time, inTheMiddle));
    }

    private IEnumerator FadeCoroutine(float time, Action inTheMiddle)
    {
        // With stepSize 0.02 and time 1, alpha rises by 0.02 every 0.02 real seconds: about 51
        // steps, or one second per half. Realtime waits ignore the time scale.
        for (var t = 0f; t <= 1.0f; t += stepSize/time)
        {
            renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, t);
            yield return new WaitForSecondsRealtime(time * stepSize);
        }
        renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 1f);
        
        inTheMiddle();

        for (float t = 1f; t >= 0f; t -= stepSize/time)
        {
            renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, t);
            yield return new WaitForSecondsRealtime(time * stepSize);
        }
        renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, 0);
    }
}
