/*
 * Fades a UI image between transparent and opaque white. StartFadeIn or StartFadeOut sets one
 * flag, and Update eases the colour each frame while that flag is set, with fade-in checked first;
 * EndFadeIn or EndFadeOut jumps straight to the final colour and clears both flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{

    [SerializeField]
    Image FadePanel; // use Image so it can be a UI panel

    bool fadeIn;
    bool fadeOut;

    Color showImage;
    private float fadeSpeed = 3.0f; // change this to speed up or slow down fading

    void Start()
    {
        showImage = new Color(1f, 1f, 1f, 1f);
    }

    void Update()
    {
        if (fadeIn)
        {
            fadeInImage();
        } else
        {
            if (fadeOut)
            {
                fadeOutImage();
            }
        }
    }

    public void StartFadeIn()
    {
        fadeOut = false;
        fadeIn = true;
    }

    public void StartFadeOut()
    {
        fadeIn = false;
        fadeOut = true;
    }

    public void EndFadeOut()
    {
        fadeIn = false;
        fadeOut = false;
        FadePanel.color = new Color(1f, 1f, 1f, 0f);
    }

    public void EndFadeIn()
    {
        fadeIn = false;
        fadeOut = false;
        FadePanel.color = new Color(1f, 1f, 1f, 1f);
    }

    private void fadeInImage()
    {
        // Lerp closes a fixed share of the remaining gap each frame. At 60 fps t = 3 × 1/60 =
        // 0.05, so from alpha 0 the gap shrinks by 0.95 per frame and alpha passes .98 after about
        // 77 frames, when it snaps to opaque.
        FadePanel.color = Color.Lerp(FadePanel.color, showImage, fadeSpeed * Time.deltaTime);

        if (FadePanel.color.a > .98f)
        {
            FadePanel.color = new Color(1f, 1f, 1f, 1f);
            fadeIn = false;
        }
    }

    private void fadeOutImage()
    {
        FadePanel.color = Color.Lerp(FadePanel.color, Color.clear, fadeSpeed * Time.deltaTime);
        if (FadePanel.color.a <= .05f)
        {
            FadePanel.color = new Color(1f, 1f, 1f, 0f);
            fadeOut = false;
        }
    }
}
