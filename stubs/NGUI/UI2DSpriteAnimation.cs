// Stand-in for NGUI's UI2DSpriteAnimation: shows frames one after another on the UI2DSprite of
// its object at framerate frames per second; without loop it stops on the last frame. It starts
// playing on Start.
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framerate = 20;
    public bool loop = true;
    public Sprite[] frames;

    private bool active;
    private int index;
    private float elapsed;

    public bool isPlaying
    {
        get { return enabled && active; }
    }

    public void Play()
    {
        active = true;
        enabled = true;
    }

    public void Pause()
    {
        active = false;
    }

    public void ResetToBeginning()
    {
        active = true;
        index = 0;
        elapsed = 0f;
        ShowFrame();
    }

    private void Start()
    {
        Play();
        ShowFrame();
    }

    private void Update()
    {
        if (!active)
        {
            return;
        }
        if (frames == null || frames.Length == 0 || framerate <= 0)
        {
            active = false;
            return;
        }
        elapsed += Time.deltaTime;
        float frameTime = 1f / framerate;
        while (active && elapsed >= frameTime)
        {
            elapsed -= frameTime;
            if (index + 1 < frames.Length)
            {
                index++;
            }
            else if (loop)
            {
                index = 0;
            }
            else
            {
                active = false;
            }
        }
        ShowFrame();
    }

    private void ShowFrame()
    {
        UI2DSprite sprite = GetComponent<UI2DSprite>();
        if (sprite != null && frames != null && index < frames.Length)
        {
            sprite.sprite2D = frames[index];
        }
    }
}
