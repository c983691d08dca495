/*
 * Runs a two-stage pick bonus: first a row of safes, then a choice between two doors. A click on a
 * safe or door turns off the colliders and sends a step request to the server. The response adds
 * the score to the win totals and starts OpenSafe or OpenDoor, chosen by currentStage. Safe picks
 * end in SetupForWaiting, which opens the door stage once every safe is open and otherwise
 * re-enables only the unopened safes. A loss, or any door pick, ends the bonus through the slot
 * controller. Init must run first, because it allocates openedSafes, which FixedUpdate and the
 * safe handlers index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Resident
{
    /// <summary>
    /// 绑定9042
    /// </summary>
    public class BonusGame : UnitySlot.BonusGameBase
    {
        /// <summary>
        /// Index 0 is the safe stage and index 1 the door stage; Init and SetupForWaiting switch
        /// them on and off.
        /// </summary>
        [SerializeField] private GameObject[] bonusStages;

        /// <summary>
        /// 0 while safes are being picked, 1 for the door pick; it decides both the server request
        /// and the coroutine that plays the result.
        /// </summary>
        private int currentStage = 0;
        /// <summary>
        /// 0 or 1. mans[actualMan] is the waiting figure and mans[2 + actualMan] the figure placed
        /// at a safe, so mans needs at least four entries.
        /// </summary>
        private int actualMan = 0;

        [SerializeField] private Animator[] mans;
        [SerializeField] private Animator[] safes;
        [SerializeField] private Transform[] safeManPositions;
        [SerializeField] private Animator[] stuffInSafe;
        [SerializeField] private UnitySlot.SpriteNumber[] safePrizes;
        /// <summary>
        /// Filled on the first Init and restored on later ones, since OpenSafe tweens each prize
        /// upward.
        /// </summary>
        private List<Vector3> safePrizesStartPos = null;

        /// <summary>
        /// -1 means no safe is chosen; FixedUpdate never blinks the chosen safe.
        /// </summary>
        private int selectedSafe = -1;

        /// <summary>
        /// Parallel to safes; an entry set true keeps that safe's collider off and stops it from
        /// blinking.
        /// </summary>
        private bool[] openedSafes;
        /// <summary>
        /// Builds up in FixedUpdate and is reset each time it passes 5 seconds, which triggers a
        /// blink.
        /// </summary>
        private float timer = 0.0f;

        /// <summary>
        /// Raised once per safe pick. When it equals safes.Length, the prizes are paid out and
        /// SetupForWaiting moves on to the doors.
        /// </summary>
        private int openedSafesCounter = 0;

        

        [SerializeField] private GameObject[] doors;
        [SerializeField] private Animator[] door_pers;
        [SerializeField] private Animator[] hearts;
        [SerializeField] private Animator man;
        [SerializeField] private Transform[] manPositions;
        private int selectedDoor = -1;

        /// <summary>
        /// Same capture-and-restore scheme as safePrizesStartPos, because OpenDoor lifts the chosen
        /// door.
        /// </summary>
        private List<Vector3> doorStartPos = null;

        [SerializeField] private GameObject[] doorWinTables;
        [SerializeField] private UnitySlot.SpriteNumber[] doorWinPrizes;

        /// <summary>
        /// winTotal starts at the info bar's win, and each server response adds its score to both
        /// totals.
        /// </summary>
        double winTotal = 0, winCurrent = 0;

        

        /// <summary>
        /// Puts every figure, safe, prize and door back to its opening look so the bonus can be
        /// replayed on the same objects.
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Variant 1 is used when the total bet reaches the session's LifeBet, otherwise
            // variant 0.
            SetActualMan((UnitySlot.GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet) ? 1 : 0);
            openedSafesCounter = 0;
            selectedDoor = -1;
            selectedSafe = -1;
            //first stage
            bonusStages[0].SetActive(true);
            bonusStages[1].SetActive(false);
            man.SetTrigger("Reset");
            man.SetInteger("state", -1);
            mans[actualMan].gameObject.SetActive(true);
            mans[1 - actualMan].gameObject.SetActive(false);

            // Entries from index 2 on are the at-safe figures; they stay hidden until OpenSafe
            // shows one.
            for (int i = 2; i < mans.Length; ++i)
            {
                mans[i].SetTrigger("Reset");
                mans[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < safes.Length; ++i)
            {
                safes[i].SetTrigger("Reset");
                safes[i].SetInteger("state", 0);
            }
            for (int i = 0, length = stuffInSafe.Length; i < length; ++i)
            {
                stuffInSafe[i].gameObject.SetActive(true);
                stuffInSafe[i].SetTrigger("Reset");
                stuffInSafe[i].SetInteger("state", -1);
            }
            // A fresh array each round, so no safe stays marked as opened from an earlier bonus.
            openedSafes = new bool[safes.Length];
            for (int i = 0, length = openedSafes.Length; i < length; ++i)
            {
                openedSafes[i] = false;
            }
            for (int i = 0; i < safes.Length; ++i)
            {
                safes[i].SetInteger("state", 0);
                safes[i].SetBool("lose", false);
            }
            selectedSafe = -1;
            for (int i = 0; i < safePrizes.Length; ++i)
            {
                safePrizes[i].gameObject.SetActive(false);
            }
            for (int i = 0, length = doors.Length; i < length; ++i)
            {
                doors[i].SetActive(true);
            }

            State2SetManPosition(0);
            hearts[0].gameObject.SetActive(false);
            hearts[1].gameObject.SetActive(false);

            for (int i = 0; i < doorWinPrizes.Length; ++i)
            {
                doorWinPrizes[i].gameObject.SetActive(false);
            }
            for (int i = 0, length = doorWinTables.Length; i < length; ++i) 
                doorWinTables[i].SetActive(false);
            currentStage = 0;
            
            winTotal = CommonHelper.SlotMenuInfoBar.Win;
            winCurrent = 0;
            
            //copies start pos
            if (safePrizesStartPos == null)
            {
                safePrizesStartPos = new List<Vector3>();
                for (int i = 0; i < safePrizes.Length; ++i)
                {
                    Vector3 pos = new Vector3();
                    pos.x = safePrizes[i].transform.localPosition.x;
                    pos.y = safePrizes[i].transform.localPosition.y;
                    pos.z = safePrizes[i].transform.localPosition.z;
                    safePrizesStartPos.Add(pos);
                }

            }
            else
            {
                for (int i = 0; i < safePrizesStartPos.Count; ++i)
                {
                    safePrizes[i].transform.localPosition = safePrizesStartPos[i];
                }
            }

            if (doorStartPos == null)
            {
                doorStartPos = new List<Vector3>();
                for (int i = 0; i < doors.Length; ++i)
                {
                    Vector3 pos = new Vector3();
                    pos.x = doors[i].transform.localPosition.x;
                    pos.y = doors[i].transform.localPosition.y;
                    pos.z = doors[i].transform.localPosition.z;
                    doorStartPos.Add(pos);
                }
            }
            else
            {
                for (int i = 0; i < doorStartPos.Count; ++i)
                {
                    doors[i].transform.localPosition = doorStartPos[i];
                }
            }



            // With no safe opened yet, this enables every safe collider and shows the waiting
            // figure.
            SetupForWaiting();
        }


        /// <summary>
        /// Plays the result of one safe pick, once the server has answered. There are three
        /// outcomes: a loss, dynamite put out with the extinguisher, or a prize.
        /// </summary>
        private IEnumerator OpenSafe(int selSafe)
        {
            UnitySlot.SoundManager.Instance.Play("bonus:opensafe");

            // Swaps the waiting figure for its at-safe counterpart and parents both at-safe
            // variants to the chosen safe's anchor, so either one appears in the right place.
            GetActualMan().gameObject.SetActive(false);
            GetActualMan2().gameObject.SetActive(true);
            GetActualMan2().SetInteger("state", 1);
            GetActualMan2().transform.parent = safeManPositions[selectedSafe];
            GetActualMan2().transform.localPosition = Vector3.zero;
            
            GetActualMan2(true).transform.parent = safeManPositions[selectedSafe];
            GetActualMan2(true).transform.localPosition = Vector3.zero;

            // A zero score shows dynamite. The extinguisher is used only when a life is left or
            // the door game is about to start.
            bool showDynamite = (UnitySlot.GameState.BonusGame.Score == 0) ? true : false;
            bool useFire = (showDynamite && (UnitySlot.GameState.BonusGame.Lives > 0 || UnitySlot.GameState.BonusGame.StartDoorGame)) ? true : false;
            // The base class's BonusIsOver(false) picks the losing branch ahead of both other
            // outcomes.
            bool lose = BonusIsOver(false);

            yield return new WaitForSeconds(0.5f);
            safes[selectedSafe].SetInteger("state", 2);
            if (lose)
            {
                stuffInSafe[selectedSafe].SetInteger("state", 1);
                safes[selectedSafe].SetBool("lose", true);
                yield return new WaitForSeconds(2.5f);
                GetActualMan2().SetInteger("state", 2);
                UnitySlot.SoundManager.Instance.Play("bonus:explosion");
                yield return new WaitForSeconds(1.0f);
                stuffInSafe[selectedSafe].gameObject.SetActive(false);


                // Waits for the whole prize count-up before the bonus is reported as ended.
                var openSafes = StartCoroutine(OpenSafes());
                yield return openSafes;


                yield return new WaitForSeconds(1.0f);
                CommonHelper.SlotController.BonusGameEnded();
                //bonus ended - lose or dynamite and zero score lives
            }
            else if (showDynamite && useFire)
            {
                stuffInSafe[selectedSafe].SetInteger("state", 1);
                yield return new WaitForSeconds(2.0f);
                GetActualMan2().SetInteger("state", 2);
                UnitySlot.SoundManager.Instance.Play("bonus:usefireex");
                yield return new WaitForSeconds(0.5f);
                stuffInSafe[selectedSafe].SetInteger("state", 4);//using fire
                yield return new WaitForSeconds(1.2f);

                //hide Safe man end show hero
                SetActualMan(0);
                mans[2 + actualMan].SetInteger("state", 3);
                mans[2 + actualMan].gameObject.SetActive(true);
                mans[3 - actualMan].gameObject.SetActive(false);
                // On the last safe, every revealed prize is paid before SetupForWaiting switches
                // to the door stage.
                if (openedSafesCounter == safes.Length)
                {
                    
                    var openSafes = StartCoroutine(OpenSafes());
                    yield return openSafes;

                    yield return new WaitForSeconds(1.0f);
                }
                SetupForWaiting();
            }
            else
            {
                // A random prize-content animation: one of the animator states 0, 2, 3 or 5.
                int[] stuff = { 0, 2, 3, 5 };
                var rndStuff = stuff[Random.Range(0, stuff.Length)];
                stuffInSafe[selectedSafe].SetInteger("state", rndStuff);
                yield return new WaitForSeconds(2.0f);


                GetActualMan2().SetInteger("state", 3);
                UnitySlot.SoundManager.Instance.Play("bonus:winprizeup");
                safePrizes[selectedSafe].gameObject.SetActive(true);
                // The shown coefficient is counted down and paid later by OpenSafes, not here.
                safePrizes[selectedSafe].Value = UnitySlot.GameState.BonusGame.Coef;
                // Moves the prize 0.2 units up in world space with a bounce; Init puts it back at
                // its start position.
                var toPos = safePrizes[selectedSafe].transform.position + new Vector3(0, 0.2f, 0);

                iTween.MoveTo(safePrizes[selectedSafe].gameObject, iTween.Hash(
                    "y", toPos.y,
                    "time", 1f,
                    "easetype", iTween.EaseType.easeOutBounce
                    ));

                yield return new WaitForSeconds(1.0f);

                if (openedSafesCounter == safes.Length)
                {
                    var openSafes = StartCoroutine(OpenSafes());
                    yield return openSafes;
                    yield return new WaitForSeconds(1.0f);
                }
                SetupForWaiting();
            }
        }

        /// <summary>
        /// Pays out every visible prize with a value above zero. Each step takes 1 off the shown
        /// value and adds TotalBet to the info bar's win. A step lasts 1.7/coef seconds when coef
        /// is above 3 and 0.7/coef otherwise. So coef 5 counts down in 0.34 s steps (1.7 s in all),
        /// and coef 2 in 0.35 s steps (0.7 s in all).
        /// </summary>
        private IEnumerator OpenSafes()
        {
            for (int i = 0; i < safePrizes.Length; ++i)
            {
                double coef = safePrizes[i].Value;
                if (safePrizes[i].gameObject.activeSelf && coef > 0)
                {
                    double time = (coef > 3 ? 1.7f : 0.7f) / coef;

                    while (safePrizes[i].Value > 0)
                    {
                        safePrizes[i].Value--;
                        UnitySlot.SoundManager.Instance.Play("move:num:bns");
                        CommonHelper.SlotMenuInfoBar.Win += UnitySlot.GameState.CurrentGame.TotalBet;

                        yield return new WaitForSeconds((float)time);
                    }
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }

        /// <summary>
        /// Anchor 0 is the starting spot that Init uses, so door n places the figure at anchor n +
        /// 1.
        /// </summary>
        private IEnumerator OpenDoor(int selDoor)
        {
            State2SetManPosition(selDoor + 1);
            man.SetInteger("state", 4);
            UnitySlot.SoundManager.Instance.Play("bonus:stage2:enterpicode");
            yield return new WaitForSeconds(1.3f);

            bool bonusIsOver = BonusIsOver(true);

            // The person behind the door plays state 3 when the bonus is lost and state 1 when it
            // is won.
            door_pers[selDoor].SetInteger("state", bonusIsOver ? 3 : 1);

            // Raises the door 1 unit over 1.5 s, which matches the wait that follows.
            var toPos = doors[selDoor].transform.position + new Vector3(0, 1, 0);
            iTween.MoveTo(doors[selDoor].gameObject, iTween.Hash(
                    "y", toPos.y,
                    "time", 1.5f,
                    "easetype", iTween.EaseType.linear
                ));

            yield return new WaitForSeconds(1.5f);

            if (bonusIsOver)
            {
                door_pers[selDoor].SetInteger("state", 4);
                man.SetInteger("state", 2);
                UnitySlot.SoundManager.Instance.Play("bonus:stage2:lose");
            }
            else
            {
                doorWinTables[selDoor].SetActive(true);
                doorWinPrizes[selDoor].gameObject.SetActive(true);
                doorWinPrizes[selDoor].Value = UnitySlot.GameState.BonusGame.Coef;
                yield return new WaitForSeconds(1.0f);
                // Unlike the safes, the count-up always takes about 2 s: coef 4 gives four 0.5 s
                // steps, each adding TotalBet to the win.
                double coef = doorWinPrizes[selDoor].Value;
                while (doorWinPrizes[selDoor].Value > 0)
                {
                    doorWinPrizes[selDoor].Value--;
                    UnitySlot.SoundManager.Instance.Play("move:num:bns");
                    CommonHelper.SlotMenuInfoBar.Win += UnitySlot.GameState.CurrentGame.TotalBet;
                    yield return new WaitForSeconds((float)(2.0f / coef));
                }

                UnitySlot.SoundManager.Instance.Play("bonus:stage2:win");
                door_pers[selDoor].SetInteger("state", 2);
                man.SetInteger("state", 3);
                hearts[selDoor].gameObject.SetActive(true);

            }
            // The door stage has a single pick, so the bonus ends after either outcome.
            yield return new WaitForSeconds(4.5f);

            //bonus ended
            CommonHelper.SlotController.BonusGameEnded();
        }




        /// <summary>
        /// Called by the base request helpers with the step result. The score is added before the
        /// animation starts.
        /// </summary>
        private void OnServerRequestResponse(UnitySlot.BonusGameState bonusGameState)
        {
            winTotal += bonusGameState.Score;
            winCurrent += bonusGameState.Score;
            if (currentStage == 0)
            {
                StartCoroutine(OpenSafe(selectedSafe));
            }
            else
            {
                StartCoroutine(OpenDoor(selectedDoor));
            }
        }

        /// <summary>
        /// Each stage has its own request, and a failed request ends the bonus straight away.
        /// </summary>
        private void SendRequestToServer()
        {
            if (currentStage == 0)
            {
                RequestSafeGameStep(ServerHelper.SafeBonusGame,
                    OnServerRequestResponse,
                    () => {
                        CommonHelper.SlotController.BonusGameEnded();
                    }, "safe");
            }
            else
            {
                RequestDoorGameStep(ServerHelper.DoorBonusGame, OnServerRequestResponse,
                    () => {
                        CommonHelper.SlotController.BonusGameEnded();
                    }, "door");
            }
        }



        private void OnPressedSafe(int safe)
        {
            // Colliders stay off until SetupForWaiting, so a second click can't send another
            // request during the animation.
            SetEnableColliders(false);
            selectedSafe = safe;
            if (currentStage == 0)
            {
                // The safe is marked as opened before the server answers, which keeps it out of
                // the blink loop and the re-enabled colliders.
                ++openedSafesCounter;
                openedSafes[selectedSafe] = true;
            }    
            SendRequestToServer();
        }

        private void OnPressedDoor(int door)
        {
            
            SetEnableColliders(false);
            selectedDoor = door;

            SendRequestToServer();
        }


        /// <summary>
        /// Index 0 is the left door and index 1 the right one, matching doors, door_pers, hearts
        /// and the door prize arrays.
        /// </summary>
        private void OnPressedLeftDoor()
        {
            OnPressedDoor(0);
        }

        private void OnPressedRightDoor()
        {
            OnPressedDoor(1);
        }
        /// <summary>
        /// Safe buttons 1 to 4 map to indices 0 to 3 of safes, safePrizes and the other safe
        /// arrays.
        /// </summary>
        private void OnPressedSafe1()
        {
            OnPressedSafe(0);

        }
        private void OnPressedSafe2()
        {
            OnPressedSafe(1);

        }
        private void OnPressedSafe3()
        {
            OnPressedSafe(2);

        }
        private void OnPressedSafe4()
        {
            OnPressedSafe(3);

        }



        private void SetupForWaiting()
        {
            GetActualMan().gameObject.SetActive(true);
            GetActualMan2().gameObject.SetActive(false);
            // Random.Range with int bounds excludes the upper bound, so the idle animation is
            // state 1 or 2.
            GetActualMan().SetInteger("state", Random.Range(1, 3));

            //setup stages
            if (currentStage == 0 && openedSafesCounter == safes.Length)
            {
                currentStage = 1;
                bonusStages[0].SetActive(false);
                bonusStages[1].SetActive(true);
                UnitySlot.SoundManager.Instance.Play("bonus:allopen");
            }

            if (currentStage == 0)
            {
                // colliders[i] is assumed to belong to safe i. Only unopened safes can be clicked,
                // and the loop stops at the shorter of the two arrays.
                for (int i = 0; i < colliders.Length && i < openedSafes.Length; ++i)
                    colliders[i].enabled = !openedSafes[i];
            }
            else
            {
                // In the door stage both doors can be clicked, and the door-stage figure starts
                // its waiting animation.
                SetEnableColliders(true);
                man.SetInteger("state", 1);
            }
        }

        /// <summary>
        /// About every 5 seconds in the safe stage, flashes one random safe that is neither opened
        /// nor chosen. Inside FixedUpdate, Time.deltaTime is the fixed step.
        /// </summary>
        private void FixedUpdate()
        {
            if (currentStage == 0)
            {
                timer += Time.deltaTime;
                if (timer > 5.0f)
                {
                    timer = 0;
                    IList<int> notOpenedIndexList = new List<int>();
                    //search exists not opened list
                    for (int i = 0, length = safes.Length; i < length; ++i)
                    {
                        if (openedSafes[i] == false && selectedSafe!=i)
                        {
                            notOpenedIndexList.Add(i);
                        }
                    }

                    if (notOpenedIndexList.Count > 0)
                    {
                        int i = notOpenedIndexList[Random.Range(0, notOpenedIndexList.Count)];
                        StartCoroutine(StartBlinkSafe(i));
                    }

                }
            }
        }

        /// <summary>
        /// Plays blink state 1 for half a second, then returns the safe to its resting state 0.
        /// </summary>
        private IEnumerator StartBlinkSafe(int index)
        {
            safes[index].SetInteger("state", 1);
            yield return new WaitForSeconds(0.5f);
            safes[index].SetInteger("state", 0);
        }


        /// <summary>
        /// Reparents the door-stage figure to the given anchor and puts it at the anchor's origin.
        /// </summary>
        private void State2SetManPosition(int pos_index)
        {
            man.transform.parent = manPositions[pos_index];
            man.transform.localPosition = Vector3.zero;
        }

        private void SetActualMan(int man)
        {
            actualMan = man;
        }

        private Animator GetActualMan()
        {
            return mans[actualMan];
        }

        /// <summary>
        /// With inverted set, this returns the other at-safe figure: for actualMan 1 the normal
        /// result is mans[3] and the inverted one mans[2].
        /// </summary>
        private Animator GetActualMan2(bool inverted = false)
        {
            return mans[2 + (inverted ? 1 - actualMan : actualMan)];
        }
    }
}
