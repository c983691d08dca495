/*
 * Drives the fifth reel's bottle overlays. Every frame LateUpdate moves each overlay onto its reel
 * icon and gives it a new random bottle when that icon jumps upward while a spin is running. After
 * SetIconMessage stores a result index, LateUpdate also places a full bottle for a multiplier
 * symbol or an empty one otherwise. Spin scrolls the icons down for about three seconds and wraps
 * them from bottom to top, and Special runs Spin while it flies five random special sprites onto
 * overlay positions. Start must collect the icons before either has anything to move, and spinEnd,
 * iconHasSet and indexSet carry state from the message handlers to LateUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

public class MultiplierReel : MonoBehaviour
{
    /// <summary>
    /// Maps a multiplier symbol value to its sprite slot, so 5 selects fullBottles[2] and
    /// multipliersIcon[2]. LateUpdate checks ContainsKey before using it, but GetIcon does not.
    /// </summary>
    private Dictionary<int, int> mapping = new Dictionary<int, int> { { 2, 0 }, { 3, 1 }, { 5, 2 }, { 10, 3 }, { 20, 4 } };
    [SerializeField]
    private Transform ReelsParent;
    /// <summary>
    /// Children of reel 4 in order, filled once in Start. Their indices pair with iconOverlay and
    /// iconOvervayTransform, which need at least as many entries.
    /// </summary>
    private List<Transform> reel4Icons = new List<Transform>();
    [SerializeField]
    private SpriteRenderer specialRenderer;
    private Transform specialTransform;
    [SerializeField]
    private Sprite[] specialIcons;
    [SerializeField]
    private SpriteRenderer[] iconOverlay;
    [SerializeField]
    private Transform[] iconOvervayTransform;

    [SerializeField]
    private Sprite[] fullBottles;
    [SerializeField]
    private Sprite[] emptyBottles;
    [SerializeField]
    private Sprite[] multipliersIcon;

    /// <summary>
    /// Set by SetIconMessage and cleared by SpinStartMessage; while it is set, LateUpdate stops
    /// rerolling overlays.
    /// </summary>
    private bool spinEnd;
    /// <summary>
    /// One-shot flag that tells the next LateUpdate to place the result bottle for indexSet.
    /// </summary>
    private bool iconHasSet;
    private int indexSet;

    [SerializeField]
    private CurrentSlotInfo slotInfo;

    public Sprite GetIcon(int index)
    {
        return multipliersIcon[mapping[index]];
    }

    void Awake()
    {
        for (int i = 0; i < iconOverlay.Length; i++)
        {
            // Caches the overlay transforms once, so iconOvervayTransform must be at least as long
            // as iconOverlay.
            iconOvervayTransform[i] = iconOverlay[i].transform;
        }
    }


    IEnumerator Start ()
    {
        specialTransform = specialRenderer.transform;
        // Reel 4's children are read only after the end of the first frame.
        yield return new WaitForEndOfFrame();
        Transform reel4 = ReelsParent.GetChild(4);
        for (int i = 0; i < reel4.childCount; i++)
        {
            reel4Icons.Add(reel4.GetChild(i));
            // Int Range(0, 5) returns 0 to 4, so emptyBottles needs at least five sprites.
            iconOverlay[i].sprite = emptyBottles[UnityEngine.Random.Range(0, 5)];
        }             
    }

    public IEnumerator Special()
    {
        specialTransform.gameObject.SetActive(true);
        // Spin runs as its own coroutine, so the three-second scroll overlaps the five flights
        // instead of following them.
        StartCoroutine(Spin());
        for (int i = 0; i < 5; i++) {
            int rnd = UnityEngine.Random.Range(0, specialIcons.Length);
            // Each flight restarts at x = -4, y = 0 and moves toward the overlay whose index
            // matches the chosen sprite.
            specialTransform.localPosition = new Vector3(-4, 0, 0);
            specialRenderer.sprite = specialIcons[rnd];
            Vector3 end = iconOvervayTransform[rnd].localPosition;
            while (specialTransform.localPosition.x < end.x)
            {
                Vector3 pos = specialTransform.localPosition;
                yield return new WaitForEndOfFrame();
                // Both speeds cover the distance in about half a second. For a target at (2, 1), x
                // grows (2 + 4) / 0.5 = 12 units per second and y grows 2 units per second.
                pos.x += (end.x + 4) / 0.5f * Time.deltaTime;
                pos.y += (end.y) / 0.5f * Time.deltaTime;
                specialTransform.localPosition = pos;
            }
            // Snaps to the exact target, because the loop stops on x alone and x can pass the
            // target.
            specialTransform.localPosition = iconOvervayTransform[rnd].localPosition;
            UnitySlot.SoundManager.Instance.Play("freegame:start:anim");
        }
        specialTransform.gameObject.SetActive(false);
    }


    void LateUpdate()
    {
        // Tracks the lowest icon in world space, and its index feeds the result placement below.
        float minY = float.PositiveInfinity;
        int indexAppear = 0;
        for (int i = 0; i < reel4Icons.Count; i++)
        {
            Vector3 pos = reel4Icons[i].position;
            if (pos.y < minY)
            {
                minY = pos.y;
                indexAppear = i;
            }
            // The icon is above its overlay only after it has jumped from bottom to top, so the
            // bottle is rerolled unless the spin has ended.
            if (!Mathf.Approximately(pos.y, iconOvervayTransform[i].position.y))
            {
                if (pos.y > iconOvervayTransform[i].position.y && !spinEnd)
                {
                    UpdateIcon(iconOverlay[i]);
                }
            }
            // The overlay then takes the icon's world position.
            iconOvervayTransform[i].position = pos;
        }


        if (iconHasSet)
        {
            iconHasSet = false;
            // Picks the icon just before the lowest one in circular order. With five icons, a
            // lowest index of 0 gives 4 and a lowest index of 3 gives 2.
            indexAppear = (indexAppear + 4) % 5;
            // indexSet is a position in ReelSymbols stored by SetIconMessage.
            int symbol = GameState.CurrentGame.ReelSymbols[indexSet];
            // Symbol 1 and any unmapped value get a random empty bottle, and a mapped value gets
            // its full bottle.
            if (symbol == 1 || !mapping.ContainsKey(symbol))
            {
                iconOverlay[indexAppear].sprite = emptyBottles[UnityEngine.Random.Range(0, 5)];
            }
            else
            {
                iconOverlay[indexAppear].sprite = fullBottles[mapping[symbol]];
            }
        }
    }
    
    IEnumerator Spin()
    {
        // Finds the smallest gap between neighbouring icons and the outer bounds, so icons can be
        // wrapped half a gap beyond them. Icon 0 only seeds prev, min and max.
        float delta = float.NaN;
        float min = float.PositiveInfinity;
        float max = float.NegativeInfinity;
        float prev = float.NaN;
        for (int i = 0; i < reel4Icons.Count; i++)
        {
            float pos = reel4Icons[i].localPosition.y;
            if (float.IsNaN(prev))
            {
                prev = pos;
                min = pos;
                max = pos;
                continue;
            }
            if (float.IsNaN(delta))
            {
                // The second icon sets delta and later icons keep the smallest gap. With icons at
                // y 0, 2 and 4, delta is 2 and the wrap bounds become -1 and 5.
                delta = pos - prev;
            }
            else
            {
                delta = Mathf.Min(delta, pos - prev);
            }

            min = Mathf.Min(min, pos);
            max = Mathf.Max(max, pos);
            prev = pos;
        }

        min -= delta/2;
        max += delta/2;

        float dt = 0;
        // Elapsed time is added after each frame, so the scroll lasts about three seconds.
        while (dt < 3f)
        {
            for (int i = 0; i < reel4Icons.Count; i++)
            {
                Vector3 pos = reel4Icons[i].localPosition;
                // Moves icons down at slotInfo.slotSpeed local units per second.
                pos.y -= slotInfo.slotSpeed * Time.deltaTime;
                // An icon that falls below min gets a new random bottle and jumps to max, the top
                // of the loop.
                if (pos.y < min)
                {
                    UpdateIcon(iconOverlay[i]);
                    pos.y = max;
                }
                reel4Icons[i].localPosition = pos;
            }
            yield return new WaitForEndOfFrame();
            dt += Time.deltaTime;
        }

    }

    void UpdateIcon(SpriteRenderer place)
    {
        // Empty is true in three cases out of four, so empty bottles show three times in four.
        bool empty = UnityEngine.Random.Range(0, 4) > 0;
        // Range gives 0 to 4, so emptyBottles and fullBottles each need at least five sprites.
        int i = UnityEngine.Random.Range(0, 5);
        if (empty)
        {
            place.sprite = emptyBottles[i];
        }
        else
        {
            place.sprite = fullBottles[i];
        }
    }

    void SetIconMessage(int index)
    {
        // Only indices above 11 end the spin and schedule the result bottle; any other index is
        // ignored.
        if (index > 11)
        {
            spinEnd = true;
            indexSet = index;
            iconHasSet = true;
        }
    }

    void SpinStartMessage()
    {
        // Lets LateUpdate reroll overlays again during the new spin and leaves iconHasSet
        // unchanged.
        spinEnd = false;
    }

}
