/*
 * Runs a two-stage bonus round: the player opens ovens one at a time, and once every oven is open
 * a second stage offers two bushes. Each pick disables input and sends a server request, a safe
 * step in stage one or a door step in stage two. The reply starts a coroutine that reads the
 * outcome and prize from GameState.BonusGame. Prizes are counted down one unit at a time, and each
 * unit adds the total bet to the info bar's win. A losing oven or any bush pick ends the bonus,
 * while a winning oven returns to SetupForWaiting for the next pick.
 */
using System.Collections;
using Slots.Scripts.UI;
using Slots.Scripts.UI.Slots.Keks;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Keks {
    public class BonusGame : BonusGameBase {
        [SerializeField]
        private GameObject[] bonusStages = null;

        [SerializeField]
        private Animator cat = null;
        [SerializeField]
        private Animator granny = null;
        [SerializeField]
        private Animator grannyBottom = null;
        [SerializeField]
        private Transform[] grannyPositions = null;
        [SerializeField]
        private Animator[] ovens = null;
        [SerializeField]
        private Animator[] ovenStuffs = null;
        [SerializeField]
        private SpriteNumber[] ovenPrizes = null;

        [SerializeField]
        private Animator[] grannies2 = null;
        [SerializeField]
        private Transform[] granny2Points = null;
        [SerializeField]
        private GameObject[] arrows = null;
        [SerializeField]
        private SpriteNumber stage2WinPrize = null;
        [SerializeField]
        private Transform[] wolfPoints = null;
        [SerializeField]
        private Animator wolf = null;
        /// <summary>
        /// Nonzero while the stage-two arrows should blink; FixedUpdate overwrites it with
        /// Time.time each step, and OpenBush sets it to 0 to stop the blinking.
        /// </summary>
        private float blinkArrowsTimer = 0;

        private int selectedOven = -1;
        /// <summary>
        /// One flag per oven, sized to ovens in Init. SetupForWaiting keeps the colliders of opened
        /// ovens off so the same oven cannot be picked twice.
        /// </summary>
        private bool[] openedOvens;
        /// <summary>
        /// Counts the ovens opened in stage one; when it reaches ovens.Length, the next
        /// SetupForWaiting moves the game to stage two.
        /// </summary>
        private int openedOvensCounter;

        private int currentStage = 0;
        
        /// <summary>
        /// Parallel arrays: triggers[k] is an idle animation and triggersTimeouts[k] is the number
        /// of seconds to wait before input comes back, so k must index both.
        /// </summary>
        string[] triggers = new string[] { "upHand", "fixGlasses", "blink"};
        float[] triggersTimeouts = new float[] { 3, 2, 1 };

        private double winTotal = 0;
        private double winCurrent = 0;

        int actualMan;

        /// <summary>
        /// Returns both stages to their starting look: all ovens closed and visible, prizes hidden,
        /// the stage-two granny idle at the first point, arrows off and the wolf hidden. The
        /// running total starts from the win already shown in the info bar, and SetupForWaiting
        /// then waits for the first pick.
        /// </summary>
        public override void Init() {
            base.Init();
            bonusStages[0].SetActive(true);
            bonusStages[1].SetActive(false);

            openedOvensCounter = 0;
            openedOvens = new bool[ovens.Length];
            for (int i = 0; i < openedOvens.Length; i++) {
                openedOvens[i] = false;
            }
            for (int i = 0; i < ovens.Length; i++) {
                ovens[i].GetComponent<Renderer>().enabled = true;
                ovens[i].SetTrigger("Reset");
                ovens[i].SetInteger("state", 0);
            }
            for (int i = 0; i < ovenPrizes.Length; i++) {
                ovenPrizes[i].gameObject.SetActive(false);
            }

            selectedOven = -1;

            currentStage = 0;
            winTotal = CommonHelper.SlotMenuInfoBar.Win;
            winCurrent = 0;
            SetGrannyPos(0);

            selectedBush = -1;
            SetGranny2Pos(0);
            grannies2[0].gameObject.SetActive(true);
            grannies2[0].SetTrigger("Reset");
            grannies2[1].gameObject.SetActive(false);
            grannies2[1].SetTrigger("Reset");
            arrows[0].SetActive(false);
            arrows[1].SetActive(false);
            blinkArrowsTimer = Time.time;
            stage2WinPrize.gameObject.SetActive(false);
            wolf.gameObject.SetActive(false);
            wolf.SetInteger("state", 1);
            
            LogUtil.D("[Keks.BonusGame] actualMan => " + actualMan);

            StartCoroutine(SetupForWaiting());
        }

        /// <summary>
        /// Plays one oven after the server reply. On a loss, every prize still shown, including
        /// those from earlier wins, is counted into the win and the bonus ends. On a win the prize
        /// stays on the oven, and only the last oven starts counting all prizes before
        /// SetupForWaiting runs.
        /// </summary>
        IEnumerator OpenOven(int selOven) {

            cat.SetInteger("state", 0);
            SetGrannyPos(selOven);
            yield return new WaitForSeconds(0.1f);
            GrannyPlayAni("openOven");
            yield return new WaitForSeconds(0.7f);
            SoundManager.Instance.Play("bonus:open");
            
            // BonusIsOver(false) decides whether this pick loses; oven state 1 plays the losing
            // animation and state 2 the winning one.
            bool lose = BonusIsOver(false);
            ovens[selOven].SetInteger("state", lose ? 1 : 2);
            if (lose) {
                ovenStuffs[selOven].SetInteger("state", 1);
                yield return new WaitForSeconds(1.5f);
                ovens[selOven].GetComponent<Renderer>().enabled = false;
                yield return new WaitForSeconds(1.0f);
                SoundManager.Instance.Play("bonus:win");
                ovenPrizes[selOven].gameObject.SetActive(true);
                ovenPrizes[selOven].Value = GameState.BonusGame.Coef;
                for (int i = 0; i < ovenPrizes.Length; i++) {
                    double coef = ovenPrizes[i].Value;
                    if (ovenPrizes[i].gameObject.activeSelf && coef > 0) {
                        // The per-unit delay makes a prize above 3 count down in about 1.7 s and a
                        // smaller one in about 0.7 s: coef 5 waits 0.34 s per unit and coef 2
                        // waits 0.35 s.
                        double time = (coef > 3 ? 1.7f : 0.7f) / coef;
                        while (ovenPrizes[i].Value > 0) {
                            ovenPrizes[i].Value--;
                            SoundManager.Instance.Play("move:num:bns");
                            // Each unit taken off the coefficient adds one TotalBet to the
                            // displayed win, so a prize of 4 adds 4 × TotalBet.
                            CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
                            yield return new WaitForSeconds((float)time);
                        }
                        yield return new WaitForSeconds(0.3f);
                    }
                }
                GrannyPlayAni("dropPoker");
                yield return new WaitForSeconds(2.5f);
                CommonHelper.SlotController.BonusGameEnded();
            } else {
                // The last oven always gets contents 7. The others get a random value from 2 to 6,
                // because the upper bound of the int Random.Range is exclusive.
                int stuffIndex = openedOvensCounter == ovens.Length ? 7 : Random.Range(2, 7);
                ovenStuffs[selOven].SetInteger("state", stuffIndex);
                yield return new WaitForSeconds(2.0f);
                SoundManager.Instance.Play("bonus:win");
                ovenPrizes[selOven].gameObject.SetActive(true);
                ovenPrizes[selOven].Value = GameState.BonusGame.Coef;
                yield return new WaitForSeconds(0.5f);
                granny.SetTrigger("happy");
                yield return new WaitForSeconds(2.1f);
                if (openedOvensCounter == ovens.Length) {
                    for (int i = 0; i < ovenPrizes.Length; i++) {
                        double coef = ovenPrizes[i].Value;
                        if (ovenPrizes[i].gameObject.activeSelf && coef > 0) {
                            double time = (coef > 3 ? 1.7f : 0.7f) / coef;
                            while (ovenPrizes[i].Value > 0) {
                                ovenPrizes[i].Value--;
                                SoundManager.Instance.Play("move:num:bns");
                                CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
                                yield return new WaitForSeconds((float)time);
                            }
                            yield return new WaitForSeconds(0.3f);
                        }
                    }
                    yield return new WaitForSeconds(1.0f);
                }
                
                StartCoroutine(SetupForWaiting());
            }
        }

        /// <summary>
        /// Plays the stage-two pick: the idle granny is swapped for the acting one at the chosen
        /// bush, and the arrows stop blinking. On a loss the wolf appears at that bush, rises 3.21
        /// units at 1.8 units per second, then drops to 1.2 units below its start while drifting
        /// left. In both cases the prize is then counted into the win and the bonus ends.
        /// </summary>
        IEnumerator OpenBush(int selBush) {
            grannies2[0].gameObject.SetActive(false);
            grannies2[1].gameObject.SetActive(true);
            SetGranny2Pos(selBush);
            blinkArrowsTimer = 0;
            arrows[0].SetActive(false);
            arrows[1].SetActive(false);
            bool win = !BonusIsOver(true);
            grannies2[1].SetInteger("state", win ? 2 : 1);
            if (win) {
                yield return new WaitForSeconds(3.0f);
                SoundManager.Instance.Play("bonus:stage2:win");
            } else {
                SoundManager.Instance.Play("bonus:stage2:lose");
                yield return new WaitForSeconds(1.5f);
                wolf.gameObject.SetActive(true);
                wolf.transform.parent = wolfPoints[selBush];
                wolf.transform.localPosition = Vector3.zero;
                wolf.SetInteger("state", 1);
                yield return new WaitForSeconds(0.2f);
                float downToY = wolf.transform.localPosition.y - 1.2f;
                float flyToY = wolf.transform.localPosition.y + 3.21f;
                while (wolf.transform.localPosition.y < flyToY) {
                    wolf.transform.Translate(0, 1.8f * Time.deltaTime, 0);
                    yield return null;
                }
                while (wolf.transform.localPosition.y > downToY) {
                    wolf.transform.Translate(-0.2f * Time.deltaTime, -2.8f * Time.deltaTime, 0);
                    yield return null;
                }
                wolf.gameObject.SetActive(false);
            }
            stage2WinPrize.gameObject.SetActive(true);
            stage2WinPrize.Value =GameState.BonusGame.Coef;
            yield return new WaitForSeconds(1.0f);
            double coef = stage2WinPrize.Value;
            while (stage2WinPrize.Value > 0) {
                stage2WinPrize.Value--;
                SoundManager.Instance.Play("move:num:bns");
                CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
                
                // Waiting 1/coef seconds per unit makes the whole countdown last about one second.
                // A coefficient of 0 skips the loop, so the division is never used.
                yield return new WaitForSeconds((float)(1 / coef));
            }
            yield return new WaitForSeconds(1.0f);
            CommonHelper.SlotController.BonusGameEnded();
        }

        /// <summary>
        /// Adds the step's Score to both running totals and starts the animation for the current
        /// stage, using the index the press handler stored.
        /// </summary>
        private void OnServerRequestResponse(BonusGameState bonusGameState) {
            winTotal += bonusGameState.Score;
            winCurrent += bonusGameState.Score;
            if (currentStage == 0) {
                StartCoroutine(OpenOven(selectedOven));
            } else {
                StartCoroutine(OpenBush(selectedBush));
            }   
        }

        private void SendRequestToServer() {
            if (currentStage == 0) {
                // Stage one uses the safe request and stage two the door request; both get the
                // same response handler and a callback that ends the bonus game.
                RequestSafeGameStep(ServerHelper.SafeBonusGame, OnServerRequestResponse, () => CommonHelper.SlotController.BonusGameEnded(), "safe");
            } else {
                RequestDoorGameStep(ServerHelper.DoorBonusGame, OnServerRequestResponse, () => CommonHelper.SlotController.BonusGameEnded(), "door");
            }
        }

        /// <summary>
        /// Disables every collider first, so no second pick can start while the request is pending.
        /// In stage one the oven is marked opened before the reply arrives.
        /// </summary>
        private void OnPressedOven(int oven) {
            SetEnableColliders(false);
            
            selectedOven = oven;
            if (currentStage == 0) {
                openedOvensCounter++;
                openedOvens[selectedOven] = true;
            }
            SendRequestToServer();
        }

        private int selectedBush = -1;
        private void OnPressedBush(int bush) {
            SetEnableColliders(false);
            selectedBush = bush;
            SendRequestToServer();
        }

        private void OnPressedBush1() { OnPressedBush(0); }
        private void OnPressedBush2() { OnPressedBush(1); }
        
        private void OnPressedOven1() { OnPressedOven(0); }
        private void OnPressedOven2() { OnPressedOven(1); }
        private void OnPressedOven3() { OnPressedOven(2); }
        private void OnPressedOven4() { OnPressedOven(3); }
        private void OnPressedOven5() { OnPressedOven(4); }

        /// <summary>
        /// Prepares for the next pick. In stage one the cat and granny play a random idle, and
        /// after that idle's timeout only the colliders of unopened ovens come back on; the loop
        /// assumes colliders[i] belongs to ovens[i]. In stage two all colliders are enabled.
        /// </summary>
        private IEnumerator SetupForWaiting() {
            if (currentStage == 0 && openedOvensCounter == ovens.Length) {
                currentStage = 1;
                bonusStages[0].SetActive(false);
                bonusStages[1].SetActive(true);
                SoundManager.Instance.Play("bonus:tostage2");
            }

            if (currentStage == 0) {
                cat.SetInteger("state", Random.Range(1, 4));
                granny.SetTrigger("Reset");
                grannyBottom.SetTrigger("Reset");
                int triggerIndex = Random.Range(0, 3);
                granny.SetTrigger(triggers[triggerIndex]);
                yield return new WaitForSeconds(triggersTimeouts[triggerIndex]);
                for (int i = 0; i < colliders.Length && i < openedOvens.Length; i++) {
                    colliders[i].enabled = !openedOvens[i];
                }
            } else {
                SetEnableColliders(true);
            }
        }

        private void SetGrannyPos(int index) {
            granny.transform.parent = grannyPositions[index];
            granny.transform.localPosition = Vector3.zero;
        }

        private void GrannyPlayAni(string trigger) {
            granny.SetTrigger(trigger);
            grannyBottom.SetTrigger(trigger);
        }

        private void SetGranny2Pos(int index) {
            grannies2[1].transform.parent = granny2Points[index];
            grannies2[1].transform.localPosition = Vector3.zero;
        }

        private void FixedUpdate() {
            if (blinkArrowsTimer != 0) {
                blinkArrowsTimer = Time.time;
                // Alternates the two arrows every half second: at Time.time 3.4, 6 % 2 = 0 shows
                // arrow 0, and at 3.6, 7 % 2 = 1 shows arrow 1.
                int frameNo = ((int)(blinkArrowsTimer * 2)) % 2;
                arrows[frameNo].SetActive(true);
                arrows[1 - frameNo].SetActive(false);
            }
        }
    }
}
