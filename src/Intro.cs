/*
 * Fades the intro text and image in over 0.5 seconds, holds them for 6 seconds, fades them out
 * over 1 second, then loads the menu scene. Action1 on the active device or Space skips straight
 * to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using InControl;

public class Intro : BaseMonoBehaviour
{
    public TextMeshProUGUI label;
    public float scrollSpeed;
    public RawImage img;

    ValueInterpolator alphaInterpolator = new ValueInterpolator();

    public void Start()
    {
        alphaInterpolator = new ValueInterpolator(0f);
        alphaInterpolator.addTarget(1f, .5f, iTween.EaseType.easeInQuad);
        // Targeting the same alpha over 6 seconds is what holds the image fully visible.
        alphaInterpolator.addTarget(1f, 6f, iTween.EaseType.easeInQuad);
        alphaInterpolator.addTarget(0f, 1f, iTween.EaseType.easeInQuad);
    }

    public void Update()
    {
        float dt = Time.deltaTime;
        float alpha = alphaInterpolator.update(dt);
        label.color = new Color(1f, 1f, 1f, alpha);
        img.color = new Color(1f, 1f, 1f, alpha);

        if (InputManager.ActiveDevice.Action1.WasPressed || Input.GetKeyDown(KeyCode.Space))
        {
            LoadMenu();
        }

        if (alphaInterpolator.isFinished())
        {
            LoadMenu();
        }
    }

    void LoadMenu()
    {
        SceneManager.LoadScene("menu");
    }
}
