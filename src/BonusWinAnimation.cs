/*
 * Counts a bonus win into the info bar's win total over animationTime seconds, lowering the shown
 * multiplier (Coef) as the remaining score drains and playing a sound each time it drops.
 * Instances form a chain: one with a prev subscribes in Start to that predecessor's EndAnimation
 * and starts when it finishes, while only an instance without a prev reacts to
 * PlayWinWinAnimationMessage. Score and Coef must be set before the animation starts.
 */
using UnityEngine;
using System.Collections;
using System;
using UnitySlot;
using UnSlot = UnitySlot;

public class BonusWinAnimation : MonoBehaviour
{
    [HideInInspector]
    public int Coef;
    [HideInInspector]
    public double Score;

    [SerializeField]
    private BonusWinAnimation prev;
    
    private double initScore;
    private double step;
    private double delta;
    private double bet;
    private double prevScore;

    [SerializeField]
    private float animationTime;
    
    public event Action EndAnimation;

    [SerializeField]
    private string audioClipName;

    void Start()
    {
        if (prev != null)
        {
            prev.EndAnimation += PlayAnimation;
        }
    }

    void OnDestroy()
    {
        EndAnimation = null;
    }

    public void PlayWinAnimationMessage()
    {
        // Only the head of the chain starts here; if it is inactive it still raises EndAnimation
        // so later instances run.
        if (prev == null) {
            if (gameObject.activeSelf) {
                PlayAnimation ();
            }
            else if (EndAnimation != null) {
                EndAnimation();
            }
        }
    }

    private void PlayAnimation()
    {
        delta = 0;
        prevScore = CommonHelper.SlotMenuInfoBar.Win;
        // step is score per second; bet is the score per multiplier unit, e.g. Score 100 and Coef
        // 10 give bet 10, so when the remaining Score falls to 55 the shown Coef becomes 5.
        step = Score / animationTime;
        initScore = Score;
        // A zero or negative Coef skips the count and ends at once, which also avoids dividing by
        // zero for bet.
        if (Coef > 0)
        {
            bet = initScore / Coef;
            StartCoroutine(Play());
        }
        else if (EndAnimation != null) {
            EndAnimation();
        }
    }

    private IEnumerator Play()
    {
        var current = step * Time.deltaTime;
        while(current < Score)
        {
            delta += current;
            Score -= current;
            var coef = (int)(Score / bet);
            if (Coef != coef)
            {
                Coef = coef;
                if (!string.IsNullOrEmpty(audioClipName))
                {
                    SoundManager.Instance.Play(audioClipName);
                }
            }

            CommonHelper.SlotMenuInfoBar.Win = prevScore + delta;

            yield return new WaitForEndOfFrame();
            current = step * Time.deltaTime;
        }

        // The final values are set exactly, so frame-by-frame rounding cannot leave the info bar
        // short of prevScore plus the full score.
        Coef = 0;
        CommonHelper.SlotMenuInfoBar.Win = prevScore + initScore;
        Score = 0;
        if (EndAnimation != null) {
            EndAnimation();
        }
    }
}
