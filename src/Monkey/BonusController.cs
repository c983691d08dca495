/*
 * Runs a two-phase monkey bonus round on a single animated character. A rope tap in PullRope
 * blocks further taps, moves the monkey and the falling object under the rope, and asks the server
 * for the safe step. The success callback plays the swallow or the blow sequence, chosen by
 * GameState.BonusGame.Score. Timed Invoke calls then chain sounds, score animations and either
 * EndGame or, when GameState.BonusGame.StartDoorGame is set, the door phase, where TapOnTable
 * makes the second server request. InitBonusController must run before each round to cancel
 * pending invokes and reset the previous round's state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace Monkey
{
    public class BonusController : MonoBehaviour
    {
        #region Constants
        /// <summary>
        /// Seconds between random idle triggers in Update.
        /// </summary>
        private const float idleSwitchPeriod = 7.0f;
        #endregion

        #region SerializeField fields
        /// <summary>
        /// Set in InitBonusComponents to this object's own transform; monkeyBasePosition is
        /// captured from it at that moment and restored by ResetBonus.
        /// </summary>
        private Transform monkey;
        private Animator monkeyAnimator;

        /// <summary>
        /// The table chosen in the door phase. While non-null it locks TapOnTable and stops idle
        /// animations in Update, until InitBonusController clears it.
        /// </summary>
        private Table table;

        [SerializeField]
        private BonusWinAnimation[] ropeScores;
        [SerializeField]
        private GameObject ropesRoot;
        [SerializeField]
        private Transform stuff;
        private Animator stuffAnimator;
        [SerializeField]
        private GameObject SecondGame;
        [SerializeField]
        private GameObject FindPrize;
        #endregion

        #region private fields
        private SlotMenuInfoBar bar;
        private bool ropesBlocked;
        /// <summary>
        /// Starts at the full period, so the first idle animation comes 7 seconds after the
        /// component starts updating.
        /// </summary>
        private float idleSwitchTimer = idleSwitchPeriod;
        private Vector3 monkeyBasePosition = Vector3.zero;
        /// <summary>
        /// Ropes already pulled this round. PullRope ignores a rope that is already in the list,
        /// and ResetBonus and StartDoorGame reset each one.
        /// </summary>
        private List<Rope> ropes = new List<Rope>();
        private SlotController slotControllerField;
        /// <summary>
        /// Copied from MainAnimator.IsHelmetActive at round start; while true, one losing pull does
        /// not end the round.
        /// </summary>
        private bool helmet;
        #endregion

        #region Sounds

        private void PlayEatSound()
        {
            SoundManager.Instance.Play("bonus:eat");
        }

        private void PlayHitSound()
        { 
            SoundManager.Instance.Play("bonus:hit");
        }

        private void PlayRaiseScoreSound()
        {
            SoundManager.Instance.Play("bonus:raise_score");
        }

        private void PlayDoorMusic()
        {
            SoundManager.Instance.Play("bonus:door:music");
        }

        private void StopDoorMusic()
        {
            SoundManager.Instance.Stop("bonus:door:music");
        }

        private void PlayDoorOpenSound()
        {
            SoundManager.Instance.Play("bonus:door:open");
        }

        private void PlayDoorLoseSound()
        {
            SoundManager.Instance.Play("bonus:door:lose");
        }

        private void PlayDoorWinSound()
        {
            SoundManager.Instance.Play("bonus:door:win");
        }

        #endregion

        #region properties

        /// <summary>
        /// Looked up by tag on first use and cached; the lookup repeats on later reads for as long
        /// as the cached value is still null.
        /// </summary>
        private SlotController slotController
        {
            get
            {
                if (slotControllerField == null)
                {
                    slotControllerField = GameObject.FindGameObjectWithTag(
                        "SlotMenuGameContainer").GetComponent<SlotController>();
                }
                return slotControllerField;
            }
        }

        #endregion

        #region monobehaviors

        private void Awake()
        {
            InitBonusComponents();
        }

        private void Start()
        {
            var tmp = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");
            if (tmp != null)
            {
                bar = tmp.GetComponent<SlotMenuInfoBar>();
            }
			LogUtil.D("[BonusController] Start, bar => " + bar);
        }

        /// <summary>
        /// Called from Awake. stuff must be assigned in the inspector, because its Animator is read
        /// here.
        /// </summary>
        private void InitBonusComponents()
        {
            if (monkey == null)
            {
                monkey = transform;
                monkeyBasePosition = monkey.localPosition;
            }

            if (monkeyAnimator == null)
            {
                monkeyAnimator = GetComponent<Animator>();
            }

            if (stuffAnimator == null)
            {
                stuffAnimator = stuff.GetComponent<Animator>();
            }
        }

        public void InitBonusController()
        {
            helmet = MainAnimator.IsHelmetActive;

            //remove all Invokes
            StopAllCoroutines();
            // Cancelling queued Invoke calls keeps a previous round's EndGame, StartDoorGame or
            // sounds from firing into the new round.
            CancelInvoke();

            // Must be cleared before ResetBonus. ResetBonus calls UnblockRopes, which calls
            // CheckDoorGame and would otherwise schedule the door phase again.
            GameState.BonusGame.StartDoorGame = false;

            ResetBonus();

            // Replaced only after ResetBonus, so the previous round's ropes get ResetRope first;
            // table is cleared afterwards for the same reason, so it gets ResetTable first.
            ropes = new List<Rope>();

            ropesRoot.SetActive(true);

            table = null;
        }

        private void OnDisable()
        {
            //remove all Invokes
            StopAllCoroutines();
            CancelInvoke();
        }

        #endregion

        #region ropes in action

        /// <summary>
        /// Ignored while ropesBlocked is set or for a rope already pulled. The monkey and stuff
        /// move at once, before the server answers; the animations wait for the success callback,
        /// and a failed request ends the game. Example: a rope at X = 2.0 puts the monkey at 1.23
        /// and the stuff at 2.0.
        /// </summary>
        public void PullRope(Rope rope)
        {
            if (ropesBlocked)
            {
                return;
            }

            if (ropes.Contains(rope))
            {
                return;
            }

            ropes.Add(rope);

            // Stays true until UnblockRopes runs, either through ResetBonus, through
            // EndBlowWithHelmet or by a direct call.
            ropesBlocked = true;
            System.Action onSuccessAction = () => { 
				monkeyAnimator.SetTrigger("Pull");
            	rope.Pull();
            	// A zero score from the server means this pull loses.
            	if (GameState.BonusGame.Score != 0)
            	{
            	    Swallow(rope);
            	}
            	else
            	{
            	    Blow();
            	}
			};
			ServerHelper.SafeBonusGame(onSuccessAction, () => {
        		EndGame();
			}, "safe");
			
			// 0.77 is the same offset that ShiftAnimation adds back to the monkey's x.
			MoveOnX(monkey, rope.X - 0.77f);
            MoveOnX(stuff, rope.X);
        }

        private void MoveOnX(Transform what, float toX)
        {
            Vector3 vect = what.localPosition;
            vect.x = toX;
            what.localPosition = vect;
        }

        /// <summary>
        /// Picks one of three falling objects; integer Random.Range excludes its upper bound, so
        /// the value is 0 to 2.
        /// </summary>
        private void Blow()
        {
            monkeyAnimator.SetTrigger("Blow");

            switch (Random.Range(0, 3))
            {
                case 0:
                    {
                        stuffAnimator.SetTrigger("Anvil");
                    }
                    break;
                case 1:
                    {
                        stuffAnimator.SetTrigger("Cocos");
                    }
                    break;
                case 2:
                    {
                        stuffAnimator.SetTrigger("Brick");
                    }
                    break;
            }

            Invoke("PlayHitSound", 1.3f);

            // With the helmet on, no end is scheduled; the round continues once EndBlowWithHelmet
            // clears the helmet and unblocks the ropes.
            if (!helmet)
            {
                Invoke("PlayRopeWinAnimations", 2.3f);
                // The end delay grows by one second per pulled rope. With three ropes, EndGame
                // fires after 4.5 seconds.
                Invoke("EndGame", 1.5f + ropes.Count);
            }
        }

        private void PlayRopeWinAnimations()
        {
            foreach (var item in ropeScores)
            {
                item.PlayWinAnimationMessage();
            }
        }

        /// <summary>
        /// Winning pull: shows Score and Coef on the rope, then plays the eat sound at 1.6 seconds
        /// and the score sound at 2.2 seconds.
        /// </summary>
        private void Swallow(Rope rope)
        {
            monkeyAnimator.SetTrigger("Swallow");
            stuffAnimator.SetTrigger("Banana");

            rope.ShowScore(GameState.BonusGame.Score, GameState.BonusGame.Coef);
            
            // Invoke finds its target by name string, so renaming any of these methods silently
            // drops the call.
            Invoke("SetWinScore", 1.6f);
            Invoke("PlayEatSound", 1.6f);
            Invoke("PlayRaiseScoreSound", 2.2f);
        }

        #endregion

        #region animations and bonus managing

        /// <summary>
        /// Moves the monkey 0.77 to the right, undoing the offset PullRope applied, and triggers
        /// the stuff's wind animation.
        /// </summary>
        public void ShiftAnimation()
        {
            Vector3 vect = monkey.localPosition;
            vect.x += 0.77f;
            monkey.localPosition = vect;

            stuffAnimator.SetTrigger("Wind");
        }

        /// <summary>
        /// Besides unblocking, this checks whether the server has requested the door phase.
        /// </summary>
        public void UnblockRopes()
        {
            ropesBlocked = false;
            CheckDoorGame();
        }

        /// <summary>
        /// The reset happens at once, but the Reset trigger and BonusGameEnded wait for the end of
        /// the frame in EndBonus.
        /// </summary>
        public void EndGame()
        {
            ResetBonus();

            StartCoroutine(EndBonus());
        }

        /// <summary>
        /// Does not clear the ropes list or the table field; InitBonusController replaces them
        /// after calling this.
        /// </summary>
        private void ResetBonus()
        {
            monkey.localPosition = monkeyBasePosition;
            monkey.localScale = Vector3.one;

            UnblockRopes();

            FindPrize.SetActive(true);

            if (table != null)
            {
                table.ResetTable();
            }

            foreach (Rope rope in ropes)
            {
                rope.ResetRope();
            }
        }

        private IEnumerator EndBonus()
        {
            yield return new WaitForEndOfFrame();

            monkeyAnimator.SetTrigger("Reset");

            slotController.BonusGameEnded();
        }
        #endregion

        #region DOOR Game
        /// <summary>
        /// Clears the Left and Right bools that TapOnTable set, then fires the door reset trigger.
        /// </summary>
        public void MonkeyDoorAnimationReset()
        {
            monkeyAnimator.SetBool("Left", false);
            monkeyAnimator.SetBool("Right", false);
            monkeyAnimator.SetTrigger("DoorReset");
        }


        /// <summary>
        /// Вызывается из аниматора во время аниации крутого момента для того чтоб обезьяна залезя под игровой автомат на сообщила, что шлем упал
        /// </summary>
        public void EndBlowWithHelmet()
        {
            helmet = false;
            monkeyAnimator.SetBool("helmet", false);
            UnblockRopes();
        }

        /// <summary>
        /// The two-component Vector3 constructor sets z to 0.
        /// </summary>
        public void MoveUpMonkeyForDoorGame()
        {
            transform.localPosition = new Vector3(0, -0.864f);
        }

        /// <summary>
        /// After the final safe pull, the win animations start after 1 second and the door phase
        /// after 7 seconds.
        /// </summary>
        private void CheckDoorGame()
        {
            if (GameState.BonusGame.StartDoorGame)
            {
                Invoke("PlayRopeWinAnimations", 1f);
                Invoke("StartDoorGame", 7f);
            }
        }

        /// <summary>
        /// Resets the ropes and hides their root, so only the door choice remains on screen.
        /// </summary>
        private void StartDoorGame()
        {
            foreach (var item in ropes)
            {
                item.ResetRope();
            }

            ropesRoot.SetActive(false);
            
            monkeyAnimator.SetTrigger("Choice");

            MoveUpMonkeyForDoorGame();

            PlayDoorMusic();
        }

        /// <summary>
        /// Only the first table tap of a round is taken, and a failed server request ends the game.
        /// The monkey leans left when the chosen table lies left of the monkey's current x,
        /// otherwise right. A win ends after 5.5 seconds, a loss after 3.5 seconds.
        /// </summary>
        public void TapOnTable(Table table)
        {
            if (this.table != null) { return; }

            this.table = table;

            System.Action onSuccess = () => {
				StopDoorMusic();
            	PlayDoorOpenSound();

            	FindPrize.SetActive(false);

            	if (GameState.BonusGame.Score != 0f)
            	{
            	    monkeyAnimator.SetTrigger("Win");

            	    // Table.Win receives the coefficient, which the table shows as its label text.
            	    table.Win(GameState.BonusGame.Coef);
					
					Invoke("SetWinScore", 1.6f);
					Invoke("PlayEatSound", 1.6f);
					Invoke("PlayRaiseScoreSound", 2.2f);
					
					Invoke("PlayDoorWinSound", 1f);
					
					Invoke("EndGame", 5.5f);
            	}
            	else
            	{
            	    table.Lose();

            	    monkeyAnimator.SetTrigger("Lose");

            	    Invoke("PlayDoorLoseSound", 1f);

            	    Invoke("EndGame", 3.5f);
            	}
            	
            	if (table.X < monkey.localPosition.x)
            	{
            	    monkeyAnimator.SetBool("Left", true);
            	}
            	else
            	{
            	    monkeyAnimator.SetBool("Right", true);
            	}
			};
			ServerHelper.DoorBonusGame (onSuccess, () => {
				EndGame();
			}, "door");
			
        }

        private void SetWinScore()
        {
        }
        #endregion

        #region idle animations

        /// <summary>
        /// Idle animations run only before the door phase and before a table is chosen; outside
        /// those times the timer keeps its value.
        /// </summary>
        private void Update()
        {
            if (!GameState.BonusGame.StartDoorGame
                && table == null)
            {
                idleSwitchTimer -= Time.deltaTime;

                if (idleSwitchTimer < 0.0f)
                {
                    idleSwitchTimer = idleSwitchPeriod;
                    SetIdleAnimation();
                }
            }
        }

        private void SetIdleAnimation()
        {
            // Integer Random.Range excludes 3, so the default branch is never reached.
            int numOfAnimation = Random.Range(0, 3);

            switch (numOfAnimation)
            {
                case 0:
                    monkeyAnimator.SetTrigger("Air");
                    break;
                case 1:
                    monkeyAnimator.SetTrigger("Tongue");
                    break;
                case 2:
                    monkeyAnimator.SetTrigger("Scroll");
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
