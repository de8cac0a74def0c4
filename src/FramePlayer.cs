/*
 * Steps an Image through the sprites once, splitting playTime evenly across them; Play restarts
 * from the first sprite, and OnFinish fires once the last sprite's share of time has passed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FramePlayer : MonoBehaviour
{
    public float playTime;
    public Sprite[] sprites;
    public System.Action OnFinish;

    float deltaTime;
    bool isPlaying;

    Image display;
    int currIndex;
    float timer;
    bool hasInit;

    public void Play()
    {
        if (!hasInit)
        {
            Init();
        }

        currIndex = 0;
        timer = 0;

        RefreshDisplayer();

        isPlaying = true;
    }

    void Init()
    {
        display = GetComponent<Image>();
        // Seconds per sprite, computed only on the first Play, e.g. 2 seconds over 4 sprites gives
        // 0.5.
        deltaTime = playTime / sprites.Length;
        hasInit = true;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        // Unscaled time keeps frames advancing while Time.timeScale is zero.
        timer += Time.unscaledDeltaTime;

        if (timer >= deltaTime)
        {
            currIndex++;

            // The last sprite stays displayed after playback stops.
            if (currIndex >= sprites.Length)
            {
                if (OnFinish != null)
                {
                    OnFinish();
                }

                isPlaying = false;

                return;
            }

            RefreshDisplayer();
            timer = 0;
        }
    }

    void RefreshDisplayer()
    {
        display.sprite = sprites[currIndex];
    }
}
