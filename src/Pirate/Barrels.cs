/*
 * Runs the barrel row of a bonus. Each child transform becomes a barrel, a highlight steps along
 * them the number of times rolled, and the final barrel either breaks its cover with a reward
 * colour or plays a losing state. Reset returns every animator and the cursor to barrel 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnitySlot;
using UnityEngine;

namespace Pirate
{
    public class Barrels : MonoBehaviour
    {
        [SerializeField]
        private Animator cover;

        private Transform coverTransform;

        private List<Barrel> barrels;

        private int current;
        /// <summary>
        /// Clears every barrel's selection and fires its Reset trigger, then moves the cursor back
        /// to barrel 0.
        /// </summary>
        public void Reset()
        {
            foreach (var b in barrels)
            {
                b.full = false;
                b.animator.SetBool("Selected", false);
                b.animator.SetTrigger("Reset");
            }
            Unselect();
            current = 0;
        }

        void OnEnable()
        {
            Reset();
        }

        /// <summary>
        /// Awake runs before the first OnEnable, so the list exists before OnEnable calls Reset;
        /// only direct children become barrels, in hierarchy order.
        /// </summary>
        void Awake()
        {
            barrels = new List<Barrel>();
            foreach (Transform t in transform)
            {
                barrels.Add(new Barrel { position = t.localPosition, animator = t.GetComponent<Animator>() });
            }
            coverTransform = cover.transform;
            Reset();
        }

        private void Unselect()
        {
            barrels[current].animator.SetBool("Selected", false);
        }

        private void Select()
        {
            barrels[current].animator.SetBool("Selected", true);
        }

        /// <summary>
        /// Starts the stepping and returns how long the caller should wait: step × 0.5 + 1.5 s. For
        /// a roll of 4 that is 3.5 s, while the last step ends at 2.5 s.
        /// </summary>
        public float SelectBarrel(int step, string rewardColor = "")
        {
            StartCoroutine(SelectBarrels(step, rewardColor));
            return step * .5f + 1.5f;
        }

        /// <summary>
        /// Waits 0.5 s, then moves the highlight one barrel per 0.5 s, wrapping past the last
        /// barrel to the first, and plays "bonus:barrel:select:1", ":2" and so on. An empty
        /// rewardColor means a loss.
        /// </summary>
        private IEnumerator SelectBarrels(int step, string rewardColor = "")
        {
            yield return new WaitForSeconds(.5f);
            for (int i = 0; i < step; ++i)
            {
                Unselect();
                current++;
                current = current % barrels.Count;
                Select();
                SoundManager.Instance.Play("bonus:barrel:select:" + (i + 1));
                yield return new WaitForSeconds(.5f);
            }

            if (rewardColor != string.Empty)
            {
                // Moves the cover onto the landing barrel before breaking it; rewardColor is used
                // as the barrel's trigger name.
                coverTransform.localPosition = barrels[current].position;
                SoundManager.Instance.Play("bonus:barrel:win");
                cover.SetTrigger("Break");
                barrels[current].animator.SetTrigger(rewardColor);
            }
            else
            {
                SoundManager.Instance.Play("bonus:barrel:lose");
                barrels[current].animator.SetBool("BonusEnd", true);
            }
        }

        private class Barrel
        {
            public Vector3 position;
            public Animator animator;
            public bool full;
        }
    }
}
