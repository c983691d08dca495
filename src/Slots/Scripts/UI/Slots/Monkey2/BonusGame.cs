using UnityEngine;
using System.Collections;
using System;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Monkey2
{
	public class BonusGame : BonusGameBase
	{
		[SerializeField]
		GameObject[] bonusStages;
		int currentStage;
		[SerializeField]
		SpriteNumber stage2prize;
		int actualMonkey;

		[SerializeField]
		Transform monkeysRoot;

		[SerializeField]
		Animator[] monkeys;

		[SerializeField]
		GameObject[] ropes;

	    [SerializeField]
	    Transform[] monkeyPos;

	    [SerializeField]
	    SpriteNumber[] ropePrizes;

		[SerializeField]
		SpriteRenderer fallingStuff;

		[SerializeField]
		Sprite[] fallingStuffSprites;

	    int selectedRope = -1;
	    int selectedPlace = -1;
	    bool[] openedRopes;

	    [SerializeField]
	    GameObject dareTitle;

		float timer;

		int openedRopesCounter;

		double winTotal;
		double winCurrent;


		public override void Init()
		{

			base.Init();
			openedRopesCounter = 0;
	        selectedRope = -1;
			bonusStages[0].SetActive (true);
			bonusStages[1].SetActive (false);
			openedRopes = new bool[monkeyPos.Length];
			for (int i = 0; i < openedRopes.Length; i++) {
				openedRopes[i] = false;
			}

			for (int i = 0; i < ropes.Length; i++) {
				ropes[i].SetActive(true);
			}
			for (int i = 0; i < ropePrizes.Length; i++) {
				ropePrizes[i].gameObject.SetActive(false);
			}
			selectedRope = -1;
            for (int i = 0; i < ropePrizes.Length; i++)
            {
                ropePrizes[i].gameObject.SetActive(false);
            }
			stage2prize.gameObject.SetActive (false);
			dareTitle.SetActive (true);
			currentStage = 0;
			winTotal = CommonHelper.SlotMenuInfoBar.Win;
			winCurrent = 0;

			SetMonkeyPos (0);

			if (GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet) {
				SetActualMonkey (1);
			} else {
				SetActualMonkey (0);
			}
			SetupForWaiting ();
#if DEBUG
			LogUtil.D ("[Monkey2.BonusGame] timer => " + timer);
#endif
        }

		IEnumerator OpenRope(int selRope)
		{
			SetMonkeyPos (selRope + 1);
			ropes[selRope].SetActive (false);
			GetActualMonkey ().SetInteger ("state", 1);
			yield return new WaitForSeconds (0.5f);
			GetActualMonkey ().SetInteger ("state", 0);

            bool bananaDropped = GameState.BonusGame.Score > 0;
			bool flagStartMonkeyAni = false;
            bool useHat = !bananaDropped && (GameState.BonusGame.Lives > 0 || GameState.BonusGame.StartDoorGame);

			SetStuffPos (selRope);
			fallingStuff.gameObject.SetActive (true);
            fallingStuff.sprite = fallingStuffSprites[bananaDropped ? 1 : 0];
			float fallingK = 0f;
			while (fallingK > -1.2f) {
				float speed = Time.deltaTime*1f*1.5f;
				fallingK -= speed;
				fallingStuff.transform.Translate (0,-speed,0);
                if (!flagStartMonkeyAni && fallingK < -1f)
				{
					flagStartMonkeyAni = true;
					if (bananaDropped) {
						GetActualMonkey ().SetInteger ("state", 2);
					}
				}
				yield return null;
			}
			GetActualMonkey ().SetInteger ("state", 0);
			fallingStuff.gameObject.SetActive (false);
            if (bananaDropped)
            {
                if (currentStage == 0 && openedRopesCounter == ropes.Length)
                {
                    yield return new WaitForSeconds(1f);
                    ropePrizes[selRope].Value = GameState.BonusGame.Coef;
                    ropePrizes[selRope].gameObject.SetActive(ropePrizes[selRope].Value > 0);
                    SoundManager.Instance.Play("bonus:eat");
                    yield return new WaitForSeconds(1f);
                    var dec = StartCoroutine(DecrementRopesScoreValue());
                    yield return dec;

                }
                else
                {
                    ropePrizes[selRope].Value = GameState.BonusGame.Coef;
                    ropePrizes[selRope].gameObject.SetActive(ropePrizes[selRope].Value > 0);
                    SoundManager.Instance.Play("bonus:eat");
                }

				yield return new WaitForSeconds (2f);
				SetupForWaiting ();
            }
            else if (useHat)
            {
                SoundManager.Instance.Play("bonus:hit");
                GetActualMonkey().SetInteger("state", 3);
                yield return new WaitForSeconds(0.5f);
                GetActualMonkey().SetInteger("state", 0);
                ropePrizes[selRope].Value = GameState.BonusGame.Coef;
                ropePrizes[selRope].gameObject.SetActive(ropePrizes[selRope].Value > 0);
                SetActualMonkey(0);

                if (currentStage == 0 && openedRopesCounter == ropes.Length) {
                    yield return new WaitForSeconds(1f);
                    var dec = StartCoroutine(DecrementRopesScoreValue());
                    yield return dec;
                    yield return new WaitForSeconds(0.5f);
                }
                SetupForWaiting();
            }
            else
            {
                SoundManager.Instance.Play("bonus:hit");
                GetActualMonkey().SetInteger("state", 3);
                yield return new WaitForSeconds(0.2f);
                GetActualMonkey().SetInteger("state", 0);
                ropePrizes[selRope].Value = GameState.BonusGame.Coef;
                ropePrizes[selRope].gameObject.SetActive(ropePrizes[selRope].Value > 0);
                yield return new WaitForSeconds(1f);
                var dec = StartCoroutine(DecrementRopesScoreValue());
                yield return dec;
                yield return new WaitForSeconds(0.5f);
                CommonHelper.SlotController.BonusGameEnded();
            }

		}

        IEnumerator DecrementRopesScoreValue()
        {
            for (int i=0;i < ropePrizes.Length; i++)
            {
                var coef = ropePrizes[i].Value;
                if (ropePrizes[i].gameObject.activeSelf && coef > 0)
                {
                    var time = (coef > 3 ? 1.7f : 0.7f) / coef;
                    while (ropePrizes[i].Value > 0)
                    {
                        ropePrizes[i].Value--;

                        SoundManager.Instance.Play("move:num:bns");
                        CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
                        yield return new WaitForSeconds((float)time);
                    }
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }

		IEnumerator OpenPlace(int selPlace)
		{
			dareTitle.SetActive (false);
			var bonusIsOver = BonusIsOver (true);
			monkey2.SetInteger ("state", selPlace == 0 ? 5 : 6);
			yield return new WaitForSeconds (0.5f);
			monkey2.SetInteger ("state", 0);
			yield return new WaitForSeconds (0.5f);

			idols [selPlace].SetInteger ("state", bonusIsOver ? 1 : 2);				
			SoundManager.Instance.Play (bonusIsOver ? "bonus:door:lose" : "bonus:door:win");
			yield return new WaitForSeconds (2f);

			var monkeyAniIndex = bonusIsOver ? 3 : 7;
			monkey2.SetInteger ("state", monkeyAniIndex);
			if (!bonusIsOver) {				
				stage2prize.gameObject.SetActive (true);
				stage2prize.Value = GameState.BonusGame.Coef;
				yield return new WaitForSeconds (1f);
				var coef = stage2prize.Value;
				while (stage2prize.Value > 0) {
					stage2prize.Value--;
					SoundManager.Instance.Play ("move:num:bns");
					CommonHelper.SlotMenuInfoBar.Win += GameState.CurrentGame.TotalBet;
					yield return new WaitForSeconds ((float)(3f / coef));
				}
			}
			yield return new WaitForSeconds (1.5f);
			CommonHelper.SlotController.BonusGameEnded();
		}

        [SerializeField]
        Animator[] idols;
        [SerializeField]
        Animator monkey2;

		void FixedUpdate()
		{
			if (currentStage != 1 || selectedPlace != -1) {
				return;
			}
			stage2MonkeyFunAniTimer += Time.deltaTime;
			if (stage2MonkeyFunAniTimer > 3) {
				StartCoroutine (StartStage2MonkeyAni ());
				stage2MonkeyFunAniTimer = 0;
			}
		}

		float stage2MonkeyFunAniTimer = 0f;

		IEnumerator StartStage2MonkeyAni()
		{
			monkey2.SetInteger ("state", UnityEngine.Random.Range (0, 100) < 50 ? 1 : 2);
			yield return new WaitForSeconds (0.5f);
			monkey2.SetInteger ("state", 0);
		}

        void SetMonkeyPos(int index)
	    {
	        monkeysRoot.parent = monkeyPos[index].transform;
	        monkeysRoot.localPosition = Vector3.zero;
	    }

		void SetStuffPos(int index)
		{
			fallingStuff.transform.parent = monkeyPos[index+1].transform;
			fallingStuff.transform.localPosition = new Vector3(0,4,0);
		}

		void OnServerRequestResponse(BonusGameState bonusGameState)
        {
			winTotal += bonusGameState.Score;
			winCurrent += bonusGameState.Score;

			if (currentStage == 0) {
                StartCoroutine(OpenRope(selectedRope));
            }
            else
            {
				StartCoroutine(OpenPlace (selectedPlace));
            }

        }

        void SendRequestToServer()
        {
            if (currentStage == 0) {
                RequestSafeGameStep(ServerHelper.SafeBonusGame, OnServerRequestResponse, () => CommonHelper.SlotController.BonusGameEnded(), "safe");
            } else {
                RequestDoorGameStep(ServerHelper.DoorBonusGame, OnServerRequestResponse, () => CommonHelper.SlotController.BonusGameEnded(), "door");
            }
        }


        void OnPressedRope (int rope)
		{
            SetEnableColliders (false);
			selectedRope = rope;
            if (currentStage == 0)
            {
                openedRopesCounter++;
                openedRopes[selectedRope] = true;
            }
            SendRequestToServer ();
	    }

		void OnPressedPlace (int place)
		{
			SetEnableColliders (false);
			selectedPlace = place;

			SendRequestToServer ();
		}

	    void OnPressedLeftPlace()
	    {
			OnPressedPlace (0);
	    }

		void OnPressedRightPlace()
	    {
			OnPressedPlace (1);
	    }

	    void OnPressedRope1()
	    {
	        OnPressedRope(0);
	    }

	    void OnPressedRope2()
	    {
	        OnPressedRope(1);
	    }

	    void OnPressedRope3()
	    {
	        OnPressedRope(2);
	    }

	    void OnPressedRope4()
	    {
	        OnPressedRope(3);
	    }

	    void OnPressedRope5()
	    {
	        OnPressedRope(4);
	    }

	    void SetupForWaiting()
	    {
			fallingStuff.gameObject.SetActive (false);
		    if (currentStage == 0 && openedRopesCounter == ropes.Length) {
			    currentStage = 1;
				bonusStages[0].SetActive (false);
				bonusStages[1].SetActive (true);
			}

			if (currentStage == 0) {
			    for (var i = 0; i < colliders.Length && i < openedRopes.Length; i++) {
                    colliders[i].enabled = !openedRopes[i];
                }
				StartCoroutine (WaitInitMonkeyAni ());
            } else {
				SetEnableColliders(true);
			}

	    }

		IEnumerator WaitInitMonkeyAni()
		{
			GetActualMonkey ().SetInteger ("state", 4);
			yield return new WaitForSeconds (0.5f);
			GetActualMonkey ().SetInteger ("state", 0);
		}

	    Animator GetActualMonkey()
	    {
	        return monkeys[actualMonkey];
	    }

	    void SetActualMonkey(int monkey)
	    {
	        actualMonkey = monkey;
	        monkeys[actualMonkey].gameObject.SetActive(true);
	        monkeys[1 - actualMonkey].gameObject.SetActive(false);
	    }

	}
}
