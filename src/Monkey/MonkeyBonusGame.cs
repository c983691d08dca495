/*
 * Runs the two-stage monkey bonus through the base class's request helpers. A rope press stores
 * the chosen index, turns colliders off and sends the safe request. The response starts OpenSafe,
 * which animates the result from GameState.BonusGame.Score and then waits for another pull, moves
 * to the door stage, or ends the bonus. In the door stage, a scoreboard press sends the door
 * request and OpenDoor shows the outcome before ending. currentStage, isHelmet and openRopes
 * decide which monkey is visible, which request is sent and how long the end delays last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace Monkey
{
    public class MonkeyBonusGame : BonusGameBase
    {
        #region Constants
        /// <summary>
        /// Indices into bonusStages: SAFE_STAGE is the rope phase and DOOR_STAGE the scoreboard
        /// phase.
        /// </summary>
        private const int SAFE_STAGE = 0;
        private const int DOOR_STAGE = 1;
        /// <summary>
        /// Horizontal offset that places the monkey to the left of the pulled rope.
        /// </summary>
        private const float DIFFERENT_WITH_ROPE = 0.77f;
        private const float IDLE_DELAY = 7f;
        #endregion

        #region Seriailize fields
        [SerializeField]
        private GameObject[] bonusStages;
        private int currentStage = 0;

        /// <summary>
        /// Index 0 holds the monkey without a helmet and index 1 the one with it, as
        /// GetCurrentMonkey reads them; monkeysDoor uses the same layout.
        /// </summary>
        public Animator[] monkeysSafe;
        public Rope[] ropes;
        public Animator stuff;
        /// <summary>
        /// -1 means nothing is selected; ResetState sets it back each round.
        /// </summary>
        private int selectedSafe = -1;

        public Vector3 monkeySafeBasePosition;
        public BonusWinAnimation[] ropeScores;
        /// <summary>
        /// Ropes pulled this round; its count lengthens the end delays.
        /// </summary>
        private List<Rope> openRopes = new List<Rope>();
        /// <summary>
        /// The safe monkey that played the last pull; SetupForWaiting uses its position as the
        /// reference.
        /// </summary>
        private GameObject curentAnimatedMonkey;

        public Animator[] monkeysDoor;
        private int selectedDoor = -1;

        public Table scoreboardLeft;
        public Table scoreboardRight;

        public GameObject FindPrize;
        #endregion
        /// <summary>
        /// Set from the bet at round start. A losing pull with the helmet clears it, which switches
        /// GetCurrentMonkey to the other variant.
        /// </summary>
        private bool isHelmet;
        /// <summary>
        /// Accumulates in FixedUpdate toward IDLE_DELAY.
        /// </summary>
        private float timer;

        #region Overrided methods
        /// <summary>
        /// openRopes is replaced before ResetState runs.
        /// </summary>
        public override void Init()
        {
            base.Init();

            openRopes = new List<Rope>();
            ResetState();
        }
        #endregion

        #region Service methods
        /// <summary>
        /// Order matters: both the stage and isHelmet must be set before GetCurrentMonkey is
        /// called, so that the right safe monkey is shown.
        /// </summary>
        private void ResetState()
        {
            SetCurrentBonusState(SAFE_STAGE);

            selectedSafe = -1;
            selectedDoor = -1;

            isHelmet = GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet;

            HideMonkey();
            GetCurrentMonkey().gameObject.SetActive(true);
            ResetMonkey();

            MoveToStartPosition();

            foreach (var item in ropes)
            {
                item.ResetRope();
            }

            SetEnableColliders(true);

            scoreboardLeft.ResetTable();
            scoreboardRight.ResetTable();
        }

        /// <summary>
        /// Activates only the matching stage object; currentStage changes only if the index exists
        /// in bonusStages.
        /// </summary>
        private void SetCurrentBonusState(int currentStage)
        {
            for (int i = 0; i < bonusStages.Length; i++)
            {
                if (i == currentStage)
                {
                    this.currentStage = currentStage;
                }
                bonusStages[i].SetActive(i == currentStage);
            }
        }

        /// <summary>
        /// Example: with the helmet on in the door stage, this returns monkeysDoor[1].
        /// </summary>
        private Animator GetCurrentMonkey()
        {
            var helmet = isHelmet ? 1 : 0;
            if (currentStage == SAFE_STAGE)
            {
                return monkeysSafe[helmet];
            }
            else
            {
                return monkeysDoor[helmet];
            }
        }

        private void MoveToStartPosition()
        {
            foreach (var item in monkeysSafe)
            {
                item.gameObject.transform.localPosition = monkeySafeBasePosition;
            }
        }

        private void HideMonkey()
        {
            foreach (var item in monkeysSafe)
            {
                item.gameObject.SetActive(false);
            }

            foreach (var item in monkeysDoor)
            {
                item.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Blow is cleared first so that a set hit trigger does not replay after the reset.
        /// </summary>
        private void ResetMonkey()
        {
            foreach (var item in monkeysSafe)
            {
                item.ResetTrigger("Blow");
                item.SetTrigger("Reset");
            }

            foreach (var item in monkeysDoor)
            {
                item.ResetTrigger("Blow");
                item.SetBool("Left", false);
                item.SetBool("Right", false);
                item.SetTrigger("Reset");
            }
        }

        private void MoveOnX(Transform what, float toX)
        {
            Vector3 vect = what.localPosition;
            vect.x = toX;
            what.localPosition = vect;
        }
        #endregion

        #region Request System
        /// <summary>
        /// Chooses the request by stage. Both requests share OnServerRequestResponse, and a failure
        /// ends the bonus through the slot controller.
        /// </summary>
        private void SendRequestToServer()
        {
			if (currentStage == SAFE_STAGE)
			{
			    RequestSafeGameStep(ServerHelper.SafeBonusGame, OnServerRequestResponse, () => {
					CommonHelper.SlotController.BonusGameEnded();
				}, "safe");
			}
			else
			{
			    RequestDoorGameStep(ServerHelper.DoorBonusGame, OnServerRequestResponse, () => {
					CommonHelper.SlotController.BonusGameEnded();
				}, "door");
			}
        }

        /// <summary>
        /// The argument is not read; the coroutines take the outcome from GameState.BonusGame.
        /// </summary>
        private void OnServerRequestResponse(BonusGameState bonusGameState)
        {
            if (currentStage == SAFE_STAGE)
            {
                StartCoroutine(OpenSafe(selectedSafe));
            }
            else
            {
                StartCoroutine(OpenDoor(selectedDoor));
            }
        }
        #endregion

        #region Safe Stage
        /// <summary>
        /// Describe logic of safe Stage
        /// </summary>
        /// <param name="selSafe"></param>
        /// <returns></returns>
        private IEnumerator OpenSafe(int selSafe)
        {
            // Runs the sequence only when that rope slot is assigned.
            if (ropes[selSafe] != null)
            {
                var currentRope = ropes[selSafe];
                var currentMonkey = GetCurrentMonkey();
                curentAnimatedMonkey = currentMonkey.gameObject;

                bool isWin = GameState.BonusGame.Score != 0;
                SetEnableColliders(false);

                // Move monkey on safe
                foreach (var item in monkeysSafe)
                {
                    // Every safe monkey moves, not only the visible one, so a later switch between
                    // helmet variants keeps the position. Example: a rope at x = 1.5 puts the
                    // monkeys at 0.73.
                    MoveOnX(item.transform, currentRope.transform.localPosition.x - DIFFERENT_WITH_ROPE);
                }

                MoveOnX(stuff.transform, currentRope.transform.localPosition.x);

                currentMonkey.SetTrigger("Pull");
                currentRope.Pull();
                openRopes.Add(currentRope);

                if (isWin)
                {
                    AnimateStuff(true);

                    currentMonkey.SetTrigger("Swallow");
                    currentRope.ShowScore(GameState.BonusGame.Score, GameState.BonusGame.Coef);

                    Invoke("PlayEatSound", 1.6f);
                    Invoke("PlayRaiseScoreSound", 2.2f);

                    // Polls each frame until the 2.2-second sound invoke has fired, then hands
                    // over to SetupForWaiting.
                    while (IsInvoking("PlayRaiseScoreSound"))
                    {
                        yield return null;
                    }

                    StartCoroutine(SetupForWaiting());
                }
                else
                {
                    // A lost pull with the helmet costs only the helmet: isHelmet becomes false
                    // and the round continues after 2 seconds.
                    if (isHelmet && !isWin)
                    {
                        AnimateStuff(false);
                        isHelmet = false;
                        currentMonkey.SetTrigger("Blow");
                        Invoke("PlayHitSound", 1.3f);

                        yield return new WaitForSeconds(2f);

                        StartCoroutine(SetupForWaiting());
                    }
                    else
                    {
                        AnimateStuff(false);
                        currentMonkey.SetTrigger("Blow");
                        Invoke("PlayHitSound", 1.3f);
                        Invoke("PlayRopeWinAnimations", 2.3f);

                        // Example: with three opened ropes, the bonus ends 5 seconds after the
                        // hit.
                        yield return new WaitForSeconds(2f + openRopes.Count);
                        CommonHelper.SlotController.BonusGameEnded();
                    }
                }
            }
        }

        /// <summary>
        /// Hides every monkey and shows GetCurrentMonkey at the x of the monkey that just played;
        /// after a helmet loss this swaps in the variant without the helmet.
        /// </summary>
        private IEnumerator SetupForWaiting()
        {
            // возвращаем всех обезьян на старые позиции и активируем текущую
            HideMonkey();

            foreach (var item in monkeysSafe)
            {
                MoveOnX(item.transform, curentAnimatedMonkey.transform.localPosition.x);
            }
            GetCurrentMonkey().gameObject.SetActive(true);

            // Colliders stay off while the door stage is pending.
            SetEnableColliders(!GameState.BonusGame.StartDoorGame);

            foreach (var rope in openRopes) // закрываем все веревочки
            {
                // Each rope needs a BoxCollider; turning it off keeps an opened rope from being
                // chosen again.
                rope.gameObject.GetComponent<BoxCollider>().enabled = false;
            }

			if (GameState.BonusGame.StartDoorGame)
			{
			    Invoke("PlayRopeWinAnimations", 2.3f);
			    // Uses the same wait rule as the final loss: 2 seconds plus one per opened rope.
			    yield return new WaitForSeconds(2f + openRopes.Count);

			    StartCoroutine(StartDoorGame());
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
        /// A win shows the banana; a loss picks one of three objects, since integer Random.Range
        /// excludes 3.
        /// </summary>
        private void AnimateStuff(bool win)
        {
            if (win)
            {
                stuff.SetTrigger("Banana");
            }
            else
            {
                switch (Random.Range(0, 3))
                {
                    case 0:
                        {
                            stuff.SetTrigger("Anvil");
                        }
                        break;
                    case 1:
                        {
                            stuff.SetTrigger("Cocos");
                        }
                        break;
                    case 2:
                        {
                            stuff.SetTrigger("Brick");
                        }
                        break;
                }
            }
        }
        #endregion

        #region Door Stage
        /// <summary>
        /// Describe logic of door Stage
        /// </summary>
        /// <returns></returns>
        private IEnumerator StartDoorGame()
        {
            // The stage must switch before GetCurrentMonkey is called, so that it returns a door
            // monkey.
            PlayDoorMusic();

            SetCurrentBonusState(DOOR_STAGE);
            GetCurrentMonkey().gameObject.SetActive(true);
            ResetMonkey();

            FindPrize.SetActive(true);

            SetEnableColliders(true);

            yield return new WaitForSeconds(1.2f);
        }

        /// <summary>
        /// Door 0 is the left scoreboard and any other value the right one. The monkey leans first,
        /// the result shows after 0.5 seconds, and the bonus ends 3.5 seconds later, about 4
        /// seconds in all.
        /// </summary>
        private IEnumerator OpenDoor(int selDoor)
        {
            var currentScoreboard = selDoor == 0 ?  scoreboardLeft : scoreboardRight;

            SetEnableColliders(false);
            StopDoorMusic();
            PlayDoorOpenSound();

            FindPrize.SetActive(false);

            // set animation for monkey
            if (selDoor == 0)
            {
                GetCurrentMonkey().SetBool("Left", true);
            } 
            else
            {
                GetCurrentMonkey().SetBool("Right", true);
            }

            yield return new WaitForSeconds(0.5f);

            if (GameState.BonusGame.Score != 0)
            {
                GetCurrentMonkey().SetTrigger("Win");
                // The coefficient is passed to Table.Win, which displays it.
                currentScoreboard.Win(GameState.BonusGame.Coef);

                Invoke("PlayEatSound", 1.6f);
                Invoke("PlayRaiseScoreSound", 2.2f);

                Invoke("PlayDoorWinSound", 1f);
            }
            else
            {
                currentScoreboard.Lose();
                GetCurrentMonkey().SetTrigger("Lose");

                Invoke("PlayDoorLoseSound", 1f);
            }

            yield return new WaitForSeconds(3.5f);
            CommonHelper.SlotController.BonusGameEnded();
        }
        #endregion

        #region Handle Presses
        /// <summary>
        /// Colliders go off before the request, so a second press cannot overwrite the selection
        /// while the request is pending.
        /// </summary>
        private void OnPressedSafe(int safe)
        {
            SetEnableColliders(false);
            selectedSafe = safe;
            SendRequestToServer();
        }

        private void OnPressedDoor(int door)
        {
            SetEnableColliders(false);
            selectedDoor = door;
            SendRequestToServer();
        }

        public void OnPressedLeftScoreboard()
        {
            OnPressedDoor(0);
        }

        public void OnPressedRightScoreboard()
        {
            OnPressedDoor(1);
        }

        /// <summary>
        /// Each press handler maps to a fixed rope index from 0 to 4, so ropes needs at least five
        /// entries for all handlers to work.
        /// </summary>
        public void PullRope1()
        {
            OnPressedSafe(0);
        }

        public void PullRope2()
        {
            OnPressedSafe(1);
        }

        public void PullRope3()
        {
            OnPressedSafe(2);
        }

        public void PullRope4()
        {
            OnPressedSafe(3);
        }

        public void PullRope5()
        {
            OnPressedSafe(4);
        }
        #endregion

        #region Sounds

        /// <summary>
        /// These methods are targets of the name-based Invoke calls above; renaming any of them
        /// breaks those calls without a compile error.
        /// </summary>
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

        #region Unity Callbacks

        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep. Idle animations run only
        /// in the safe stage, the first after 7 seconds.
        /// </summary>
        private void FixedUpdate()
        {
            if (currentStage == SAFE_STAGE)
            {
                timer += Time.deltaTime;

                if (timer > IDLE_DELAY)
                {
                    timer = 0f;
                    SetIdleAnimation();
                }
            }
        }

        private void SetIdleAnimation()
        {
            // Picks among three triggers; the default branch is unreachable.
            int numOfAnimation = Random.Range(0, 3);
            var monkey = GetCurrentMonkey();

            switch (numOfAnimation)
            {
                case 0:
                    monkey.SetTrigger("Air");
                    break;
                case 1:
                    monkey.SetTrigger("Tongue");
                    break;
                case 2:
                    monkey.SetTrigger("Scroll");
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
