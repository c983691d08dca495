/*
 * Runs the hive-picking bonus game. Each enable resets the animators, stores the info bar's win
 * and starts a fresh pick list, and PrepareNextChoice shows the peeping bear with random idles.
 * OnTouch blocks input and, after 0.2 s, MoveBearAndRequest moves the crawling bear under the hive
 * and asks the server for the result, whose callback schedules the win, lose, door or end-game
 * steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace SweetLife
{
    public class SafeController : MonoBehaviour
    {
        [SerializeField]
        private Animator bearPeeps;
        private GameObject bearPeepsGameObject;

        [SerializeField]
        private Animator bearCrawls;
        private Transform bearCrawlsTransform;
        private GameObject bearCrawlsGameObject;

        [SerializeField]
        private Animator[] hives;

        [SerializeField]
        private GameObject DoorRoot;

        [SerializeField]
        private GameObject SafeRoot;

        [SerializeField]
        private SpriteRenderer shadow;

        [SerializeField]
        private Sprite[] shadowSprites;

        /// <summary>
        /// ProcessIdle picks one of these uniformly, because Random.Range with ints excludes the
        /// upper bound, giving 0 to 3 here.
        /// </summary>
        private string[] bearIdleStates = {
	        "CloseEye",
	        "CloseEyes",
	        "Indicate",
	        "Scratch"
        };

        /// <summary>
        /// Hives picked this round in touch order; the last entry is the one the bear moves to and
        /// animates.
        /// </summary>
        private List<SafeBeehive> beehives;
      
        /// <summary>
        /// True from a touch until PrepareNextChoice, so touches during the request and animations
        /// are ignored.
        /// </summary>
        private bool blockedUI = false;

        /// <summary>
        /// Info bar win captured on enable and written back after every result.
        /// </summary>
        private double startScore;

        private void Awake()
        {
            bearCrawlsTransform = bearCrawls.transform;
            bearCrawlsGameObject = bearCrawls.gameObject;
            bearPeepsGameObject = bearPeeps.gameObject;
        }

        private void OnEnable()
        {
            ResetState();

            if(CommonHelper.SlotMenuInfoBar != null)
            {
                startScore = CommonHelper.SlotMenuInfoBar.Win;
            }

            // Hives from the previous round get their scores cleared before the list is replaced;
            // on the first enable the list is still null.
            if(beehives != null)
            {
                foreach(var x in beehives)
                {
                    x.ResetScore();
                }
            }

            beehives = new List<SafeBeehive>();            
            PrepareNextChoice();          
        }

        private void ResetState()
        {
            bearCrawls.SetTrigger("Reset");
            bearPeeps.SetTrigger("Reset");
            for(int i = 0; i < hives.Length; ++i)
            {
                hives[i].SetTrigger("Reset");
            }
        }

        private void ProcessIdle()
        {
            var state = UnityEngine.Random.Range(0, bearIdleStates.Length);
            bearPeeps.Play(bearIdleStates[state]);
        }

        public void OnTouch(SafeBeehive beehive)
        {
            // A hive already picked this round cannot be picked again.
            if (blockedUI || beehives.Contains(beehive))
            {
                return;
            }

            CancelInvoke("ProcessIdle");
            beehives.Add(beehive);

            blockedUI = true;

            bearPeeps.Play("Hiding");
            Invoke("MoveBearAndRequest", 0.2f);
        }

        private void PrepareNextChoice()
        {
            bearPeepsGameObject.SetActive(true);
            bearCrawlsGameObject.SetActive(false);

            shadow.sprite = null;

            blockedUI = false;
            
            // Idle animations start at once and repeat every 2 s until a touch or an end state
            // cancels them.
            InvokeRepeating("ProcessIdle", 0, 2);
        }

        private void MoveBearAndRequest()
        {
            bearCrawlsGameObject.SetActive(true);
            bearPeepsGameObject.SetActive(false);

            SetBearInPositions(beehives[beehives.Count - 1]);
            Request();
        }

        public void SetBearInPositions(SafeBeehive beehive)
        {
            // The hive's index selects the shadow sprite, so it must lie within shadowSprites.
            shadow.sprite = shadowSprites[beehive.GetIndex()];

            var pos = bearCrawlsTransform.localPosition;
            pos.x = beehive.Position.x;
            bearCrawlsTransform.localPosition = pos;
        }

        private void PlayBeehiveWinAnimation()
        {
            beehives[beehives.Count - 1].PlayWin(GameState.BonusGame.Score, GameState.BonusGame.Coef);            
        }

        private void PlayBeehiveLoseAnimation()
        {
            beehives[beehives.Count - 1].PlayLose();
        }

        private void LoadDoor()
        {
            DoorRoot.SetActive(true);
            SafeRoot.SetActive(false);
        }

        private void EndGame()
        {
            CommonHelper.SlotController.BonusGameEnded();
        }

        private void Request()
        {
            Action onSuccess = ()=>
            {
                Invoke("PlayHitSound", 0.2f);

                // A nonzero score counts as a win and zero as a loss.
                if (GameState.BonusGame.Score != 0)
                {
                    // Without the door game a win returns to picking after 2.3 s; with it, idles
                    // stop, the score animation plays at 2 s and the door scene replaces the safe
                    // at 8 s.
                    if (!GameState.BonusGame.StartDoorGame)
                    {
                        Invoke("PrepareNextChoice", 2.3f);
                    }
                    bearCrawls.Play("Win");
                    Invoke("PlayBeehiveWinAnimation", 0.5f);                    
                    Invoke("PlayWinSound", 1.5f);

                    if(GameState.BonusGame.StartDoorGame)
                    {
                        CancelInvoke("ProcessIdle");
                        Invoke("StartScoreAnimation", 2f);
                        Invoke("LoadDoor", 8);
                    }
                }
                else
                {
                    bearCrawls.Play("Lose");
                    Invoke("PlayLoseSound", 0.5f);
                    Invoke("PlayBeehiveLoseAnimation", 0.5f);

                    // With no lives left the game ends at 7 s, after the score animation at 2 s;
                    // otherwise picking resumes after 2.3 s.
                    if ((GameState.BonusGame.Lives == 0))
                    {
                        CancelInvoke("ProcessIdle");
                        Invoke("StartScoreAnimation", 2f);
                        Invoke("EndGame", 7);                        
                    }
                    else
                    {
                        Invoke("PrepareNextChoice", 2.3f);
                    }
                }
                // Runs right away, before any of the scheduled steps, restoring the win shown when
                // the round began.
                CommonHelper.SlotMenuInfoBar.Win = startScore;
            };

            // A failed request drops every scheduled step, including idles, and ends the bonus
            // game at once.
            Action onFailure = () =>
            {
                CancelInvoke();
                EndGame();
            };

            ServerHelper.SafeBonusGame(onSuccess, onFailure, "safe");
        }

        private void StartScoreAnimation()
        {
            BroadcastMessage("PlayWinAnimationMessage", SendMessageOptions.DontRequireReceiver);
        }

        private void PlayHitSound()
        {
            SoundManager.Instance.Play("bonus:hit");
        }

        private void PlayWinSound()
        {
            SoundManager.Instance.Play("bonus:win");
        }

        private void PlayLoseSound()
        {
            SoundManager.Instance.Play("bonus:buzz");
        }
    }
}
