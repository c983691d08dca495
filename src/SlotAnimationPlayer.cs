using UnityEngine;

/// <summary>
/// Plays SlotAnimation clips, looked up by name in a SlotAnimationLibrary, on the SpriteRenderer
/// of its own object. When no clip plays the renderer rests on DefaultPlaceHolder.
/// </summary>
public class SlotAnimationPlayer : MonoBehaviour
{
    /// <summary>
    /// When not set, the first library in the scene is used.
    /// </summary>
    [SerializeField]
    private SlotAnimationLibrary library;

    private SpriteRenderer spriteRenderer;
    private SlotAnimation clip;
    // Position in the clip, in frames.
    private float position;
    private bool animate;

    /// <summary>
    /// The sprite shown when no clip plays.
    /// </summary>
    public Sprite DefaultPlaceHolder { get; set; }

    /// <summary>
    /// Whether a clip plays. Setting false stops it and shows DefaultPlaceHolder; setting true
    /// resumes the last clip (from the start if it had ended).
    /// </summary>
    public bool Animate
    {
        get { return animate; }
        set
        {
            if (value == animate)
            {
                return;
            }

            if (value)
            {
                if (clip != null)
                {
                    if (position >= clip.Frames.Length)
                    {
                        position = 0f;
                    }
                    animate = true;
                    ShowFrame();
                }
            }
            else
            {
                animate = false;
                Renderer.sprite = DefaultPlaceHolder;
            }
        }
    }

    /// <summary>
    /// Starts the named clip from its first frame, replacing any clip that plays. Returns false,
    /// and changes nothing, when the library has no such clip or the clip has no frames.
    /// </summary>
    public bool TryPlayClip(string clipName)
    {
        if (library == null)
        {
            library = FindObjectOfType<SlotAnimationLibrary>();
        }

        var found = library != null ? library.GetAnimation(clipName) : null;
        if (found == null || found.Frames == null || found.Frames.Length == 0)
        {
            LogUtil.D(this, "No clip " + clipName);
            return false;
        }

        clip = found;
        position = 0f;
        animate = true;
        ShowFrame();
        return true;
    }

    private SpriteRenderer Renderer
    {
        get
        {
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
            return spriteRenderer;
        }
    }

    private void ShowFrame()
    {
        // The small margin keeps float steps such as 0.05 * 20 from landing just below a frame.
        Renderer.sprite = clip.Frames[(int)(position + 0.0001f)];
    }

    void Update()
    {
        if (!animate)
        {
            return;
        }

        position += Time.deltaTime * clip.FrameRate;
        int count = clip.Frames.Length;
        if (position + 0.0001f >= count)
        {
            if (!clip.Loop)
            {
                position = count;
                animate = false;
                Renderer.sprite = DefaultPlaceHolder;
                return;
            }
            position %= count;
        }
        ShowFrame();
    }
}
