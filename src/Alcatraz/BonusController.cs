/*
 * Runs a two-stage bonus round. In the first stage the player picks one of five rocks: SetLine
 * moves the prisoner to that line and asks the server for a result. Each win clears the next of
 * three barriers, while a loss either costs the shovel, which acts as an extra life, or ends the
 * game. After the third barrier falls, the total win is paid out and the raft stage starts, where
 * each left or right choice goes to the server and either advances the raft or sets off an
 * explosion that ends the game. Many steps are chained with Invoke by method name and with
 * coroutines, so those private method names must stay as they are.
 */
namespace Alcatraz
{
    using System;
    using System.Collections.Generic;

    using UnitySlot;
    using UnityEngine;
    using Core.Server;

    public class BonusController : MonoBehaviour
    {
        [SerializeField]
        private UILabel winLabel;

        [SerializeField]
        private UILabel winFullLabel;

        /// <summary>
        /// Win of the current line as a multiple of TotalBet; WinApply moves it into winCoefFull
        /// and sets it back to zero.
        /// </summary>
        private double winCoef;

        /// <summary>
        /// Running total in bet multiples; End counts it down and pays one TotalBet per step into
        /// the info bar.
        /// </summary>
        private double winCoefFull;

        private const float prisonerLineDelta = 0.6f;

        [SerializeField]
        private GameObject bonusContainer;

        /// <summary>
        /// Shown only when TotalBet reaches SessionData LifeBet. While it is shown, the first
        /// losing pick hides it instead of ending the bonus.
        /// </summary>
        [SerializeField]
        private GameObject shovel;

        [SerializeField]
        private Animator ghost;

        [SerializeField]
        private Animator blockage;

        [SerializeField]
        private GameObject barrier;

        /// <summary>
        /// Removed one per winning pick, in the order 1, 2, 3; BonusLineWin reads which are still
        /// active to know how far the player has got.
        /// </summary>
        [SerializeField]
        private GameObject barrierLevel1;

        [SerializeField]
        private GameObject barrierLevel2;

        [SerializeField]
        private GameObject barrierLevel3;

        [SerializeField]
        private Transform prisonerTransform;

        [SerializeField]
        private Animator prisonerAnimator;

        [SerializeField]
        private Animator rocks;

        /// <summary>
        /// Switched off as soon as a rock is picked, so a second pick cannot start another server
        /// request before the result is shown.
        /// </summary>
        [SerializeField]
        private List<Collider> rocksColliders;

        [SerializeField]
        private GameObject superBonusContainer;

        [SerializeField]
        private UILabel bonusInfo;

        [SerializeField]
        private UILabel superBonusInfo;

        /// <summary>
        /// Index into both details and raft; it starts at 0 and rises by one per winning choice.
        /// </summary>
        private int superBonusStep;

        /// <summary>
        /// One sprite per raft state; the raft stage ends with a win once superBonusStep reaches
        /// raft.Count - 1.
        /// </summary>
        [SerializeField]
        private List<Sprite> raft;

        [SerializeField]
        private SpriteRenderer raftRenderer;

        /// <summary>
        /// Objects of one raft round. A non-empty prefix is appended to Left or Right to choose the
        /// animator state played for a choice, and an empty prefix skips the animator calls.
        /// </summary>
        [Serializable]
        public class RaftDetail
        {
            public Animator RootAnimator;

            public GameObject LeftObject;

            public GameObject RightObject;

            public string prefix;
        }

        [SerializeField]
        private List<RaftDetail> details;

        [SerializeField]
        private Animator boom;

        /// <summary>
        /// Both colliders are switched off as soon as a choice is made and back on only when
        /// StartRound opens the next round.
        /// </summary>
        [SerializeField]
        private Collider leftCollider;

        [SerializeField]
        private Collider rightCollider;

        private void InitBonus()
        {
            shovel.SetActive(GameState.CurrentGame.TotalBet >= SessionData.Instance.LifeBet);

            ghost.gameObject.SetActive(false);
            blockage.gameObject.SetActive(false);

            barrier.SetActive(true);
            barrierLevel1.SetActive(true);
            barrierLevel2.SetActive(true);
            barrierLevel3.SetActive(true);

            prisonerTransform.localPosition = Vector3.zero;
            prisonerTransform.gameObject.SetActive(true);
            prisonerAnimator.Play("Prisoner");

            rocks.gameObject.SetActive(true);
            foreach (var item in this.rocksColliders)
            {
                item.enabled = true;
            }
            rocks.Play("RocksStay");

            this.ActivateRocksColliders();
            SoundManager.Instance.Play("bonus:back");

            this.winCoef = 0;
            this.winLabel.text = this.winCoef.ToString();

            this.winCoefFull = 0;
            this.winFullLabel.text = this.winCoefFull.ToString();
        }

        public void Rock1()
        {
            this.SetLine(1);
        }

        public void Rock2()
        {
            this.SetLine(2);
        }

        public void Rock3()
        {
            this.SetLine(3);
        }

        public void Rock4()
        {
            this.SetLine(4);
        }

        public void Rock5()
        {
            this.SetLine(5);
        }

        private void SetLine(int line)
        {
            foreach (var item in this.rocksColliders)
            {
                item.enabled = false;
            }

            line = line - 3;
            var pos = this.prisonerTransform.localPosition;
            pos.x = prisonerLineDelta * line;
            this.prisonerTransform.localPosition = pos;

            // On a result the rock animation starts at once and the outcome follows a second
            // later; a Score of zero counts as a loss.
            Action successAction = () =>
                {
                    this.RaiseRock();
                    if (GameState.BonusGame.Score != 0)
                    {
                        this.Invoke("BonusLineWin", 1);
                    }
                    else
                    {
                        this.Invoke("BonusLineLose", 1);
                    }
                };

            // CancelInvoke drops every pending Invoke on this behaviour, so no scheduled step runs
            // after the bonus is closed on a server failure.
            Action failedAction = () => { this.CancelInvoke(); CommonHelper.SlotController.BonusGameEnded(); };

            ServerHelper.SafeBonusGame(successAction, failedAction, "safe");
        }

        private void EndGame()
        {
            this.End(() => CommonHelper.SlotController.BonusGameEnded());
        }

        private void End(Action postAction)
        {
            StartCoroutine(this.EndCoroutine(postAction));
        }

        /// <summary>
        /// Pays the total out one bet at a time, one step per frame. Example: winCoefFull 3 with
        /// TotalBet 10 takes three frames and raises the info bar Win by 30. After a 0.7 s pause,
        /// postAction runs.
        /// </summary>
        private System.Collections.IEnumerator EndCoroutine(Action postAction)
        {
            while (this.winCoefFull > 0)
            {
                yield return new WaitForEndOfFrame();
                this.winCoefFull -= 1;

                this.winFullLabel.text = this.winCoefFull.ToString();

                SoundManager.Instance.Play("bonus:move");
                CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
            }

            yield return new WaitForSeconds(0.7f);

            postAction();
        }

        private void RaiseRock()
        {
            this.rocks.Play("Rocks");
            this.prisonerAnimator.Play("PrisonerRaise");
            this.Invoke("PlayRockSound", 0.5f);
        }

        private void PlayRockSound()
        {
            SoundManager.Instance.Play("bonus:rock");
        }

        /// <summary>
        /// The prisoner is returned to the middle line. With the shovel still shown, the loss only
        /// removes it and reopens the rocks a second later for another pick; without it, the ghost
        /// plays and the bonus ends.
        /// </summary>
        private void BonusLineLose()
        {
            this.blockage.gameObject.SetActive(true);
            this.blockage.Play("Blockage");

            this.prisonerTransform.localPosition = Vector3.zero;

            if (this.shovel.activeSelf)
            {
                SoundManager.Instance.Play("bonus:lose");

                this.shovel.SetActive(false);
                this.Invoke("NewBonusLevel", 1);
            }
            else
            {
                SoundManager.Instance.Play("bonus:ghost");

                this.Invoke("EndBonus", 0.5f);
            }
        }

        /// <summary>
        /// Re-enables the rock colliders and idles the rocks so the player can pick again; barriers
        /// are left as they are.
        /// </summary>
        private void NewBonusLevel()
        {
            this.ActivateRocksColliders();
            this.rocks.Play("RocksStay");
            this.blockage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ghost animation, then EndGame two seconds later, which pays out winCoefFull before
        /// closing the bonus.
        /// </summary>
        private void EndBonus()
        {
            this.ghost.gameObject.SetActive(true);
            this.ghost.Play("Ghost");

            this.Invoke("EndGame", 2);
        }

        private void ActivateRocksColliders()
        {
            foreach (var item in this.rocksColliders)
            {
                item.enabled = true;
            }
        }

        /// <summary>
        /// Example: winCoef 5 with winCoefFull 3 leaves winCoefFull 8 and winCoef 0.
        /// </summary>
        private void WinApply()
        {
            this.winCoefFull += this.winCoef;
            this.winFullLabel.text = this.winCoefFull.ToString();

            this.winCoef = 0;
            this.winLabel.text = this.winCoef.ToString();
        }

        /// <summary>
        /// Adds Score divided by TotalBet to the line win; a Score of 50 on a bet of 10 adds 5. The
        /// first barrier still active is removed and a new pick is opened. Once all three are gone,
        /// the win is applied at 0.5 s and the payout leading to the raft stage starts at 0.8 s, so
        /// WinApply runs first.
        /// </summary>
        private void BonusLineWin()
        {
            this.winCoef += GameState.BonusGame.Score / GameState.CurrentGame.TotalBet;
            this.winLabel.text = this.winCoef.ToString();

            if (this.barrierLevel1.activeSelf)
            {
                this.barrierLevel1.SetActive(false);

                this.Invoke("NewBonusLevel", 1);
                this.Invoke("WinApply", 1);
            }

            else if (this.barrierLevel2.activeSelf)
            {
                this.barrierLevel2.SetActive(false);

                this.Invoke("NewBonusLevel", 1);
                this.Invoke("WinApply", 1);
            }
            else if (this.barrierLevel3.activeSelf)
            {
                this.barrierLevel3.SetActive(false);

                this.Invoke("NewBonusLevel", 1);
                this.Invoke("WinApply", 1);
            }
            else
            {
                this.Invoke("WinApply", 0.5f);
                this.Invoke("EndSafeBonus", 0.8f);
            }
        }

        /// <summary>
        /// Pays out the rock stage total, then switches to the raft stage instead of closing the
        /// bonus.
        /// </summary>
        private void EndSafeBonus()
        {
            this.End(() => StartSuperBonus());
        }

        private void StartSuperBonus()
        {
            this.bonusContainer.SetActive(false);
            this.superBonusContainer.SetActive(true);
            SoundManager.Instance.Stop("bonus:back");
            SoundManager.Instance.Play("superbonus:back");
        }

        /// <summary>
        /// Prepares the raft stage: first raft sprite, explosion hidden, every round but the first
        /// hidden, and round 0 shown with both colliders on.
        /// </summary>
        private void InitSuperBonus()
        {
            this.superBonusStep = 0;
            this.raftRenderer.sprite = this.raft[0];
            this.boom.gameObject.SetActive(false);

            for (int i = 1; i < this.details.Count; i++)
            {
                this.EndRound(i);
            }

            this.StartRound(0);
        }

        /// <summary>
        /// Shows or hides a round's root and its two choice objects. For a non-empty prefix, the
        /// animator's play flag is set to true whether the round is shown or hidden.
        /// </summary>
        private void SetDetail(RaftDetail detail, bool enable)
        {
            detail.RootAnimator.gameObject.SetActive(enable);
            if (detail.prefix != string.Empty)
            {
                detail.RootAnimator.SetBool("play", true);
            }

           detail.LeftObject.SetActive(enable);
           detail.RightObject.SetActive(enable);
        }

        private void StartRound()
        {
            this.StartRound(this.superBonusStep);
        }

        private void StartRound(int level)
        {
            this.SetDetail(this.details[level], true);
            this.leftCollider.enabled = true;
            this.rightCollider.enabled = true;
        }

        private void EndRound()
        {
            this.EndRound(this.superBonusStep);
        }

        private void EndRound(int level)
        {
            this.SetDetail(this.details[level], false);
        }

        /// <summary>
        /// Plays the right-side animation of the current round when it has a prefix, then submits
        /// the right object as the choice.
        /// </summary>
        public void SuperBonusChoiceRight()
        {
            if (this.details[this.superBonusStep].prefix != string.Empty)
            {
                this.details[this.superBonusStep].RootAnimator.SetBool("play", false);
                this.details[this.superBonusStep].RootAnimator.Play(
                    "Right" + this.details[this.superBonusStep].prefix);
            }
            this.SuperBonusChoice(this.details[this.superBonusStep].RightObject);
        }

        public void SuperBonusChoiceLeft()
        {
            if (this.details[this.superBonusStep].prefix != string.Empty)
            {
                this.details[this.superBonusStep].RootAnimator.SetBool("play", false);
                this.details[this.superBonusStep].RootAnimator.Play(
                    "Left" + this.details[this.superBonusStep].prefix);
            }
            
            this.SuperBonusChoice(this.details[this.superBonusStep].LeftObject);
        }

        /// <summary>
        /// On a positive Score the raft advances, the finished round is hidden, the win is added
        /// and applied, and the next round opens unless the last raft sprite was reached, in which
        /// case the bonus ends with a payout. Example: with four raft sprites, the third win sets
        /// step 3 and ends the game. Any other Score shows the explosion where the choice was and
        /// ends the game a second later.
        /// </summary>
        private System.Collections.IEnumerator SuperBonusHandler(Vector3 localPos)
        {
            if (GameState.BonusGame.Score > 0)
            {
                yield return new WaitForSeconds(0.5f);

                SoundManager.Instance.Play("superbonus:win");
                this.superBonusStep++;
                this.raftRenderer.sprite = this.raft[this.superBonusStep];

                yield return new WaitForSeconds(1f);

                this.EndRound(this.superBonusStep - 1);

                this.winCoef += GameState.BonusGame.Score / GameState.CurrentGame.TotalBet;
                this.winLabel.text = this.winCoef.ToString();

                yield return new WaitForSeconds(1f);

                this.WinApply();

                if (this.superBonusStep != this.raft.Count - 1)
                {
                    this.StartRound();
                }
                else
                {
                   yield return new WaitForSeconds(1f);
                   this.EndGame();
                }
            }
            else
            {
                this.boom.transform.localPosition = localPos;
                this.boom.gameObject.SetActive(true);
                SoundManager.Instance.Play("superbonus:lose");
                this.boom.Play("Boom");
                yield return new WaitForSeconds(1f);
                this.EndGame();
            }
        }

        /// <summary>
        /// The chosen object's position is read before it is hidden, so a losing result can place
        /// the explosion there. Only one choice per round reaches the server, since the colliders
        /// stay off until StartRound.
        /// </summary>
        private void SuperBonusChoice(GameObject choiceObject)
        {
            this.leftCollider.enabled = false;
            this.rightCollider.enabled = false;

            var localPos = choiceObject.transform.localPosition;
            choiceObject.SetActive(false);

            Action successAction = () => StartCoroutine(this.SuperBonusHandler(localPos));
            Action failedAction = () => { this.CancelInvoke(); CommonHelper.SlotController.BonusGameEnded(); };

            ServerHelper.DoorBonusGame(successAction, failedAction, "door");
        }

        /// <summary>
        /// Advances the round and raft sprite without the delays, sound or win handling of
        /// SuperBonusHandler.
        /// </summary>
        private void SuperBonusWin()
        {
            this.superBonusStep++;
            this.raftRenderer.sprite = this.raft[this.superBonusStep];
        }

        private void SuperBonusLose()
        {
        }

        /// <summary>
        /// Each time the bonus object is enabled, both stages are reset and only the rock stage is
        /// left visible.
        /// </summary>
        private void OnEnable()
        {
            this.InitBonus();
            this.bonusContainer.SetActive(true);

            this.InitSuperBonus();
            this.superBonusContainer.SetActive(false);
        }
    }
}
