/*
 * Runs the vault-picking bonus. OnEnable resets every vault, marker and character, and the bet
 * decides whether the bandits start armed. Each OpenVaultN click goes to OpenVault, which blocks
 * further clicks, calls ServerHelper.SafeBonusGame and branches on GameState.BonusGame. A key
 * hands over to the door game. Money adds to winScore and either unblocks after a second or ends
 * on the fifth pick. An empty vault costs the pistol or, when unarmed, ends in a catch scene.
 * Delayed steps run through Invoke by method name.
 */
using UnityEngine;
using UnitySlot;
using System.Collections.Generic;
using System;
using Core.Server;

namespace BigRobbery
{
	public class Safe : MonoBehaviour
	{
		[SerializeField]
		UILabel winScoreLabel;
		/// <summary>
		/// Total shown on the end screens. Each pick re-seeds it from the info bar's Win and then
		/// adds that vault's score.
		/// </summary>
		double winScore;

		[SerializeField]
		UILabel keysNotFoundScoreLabel;

		[SerializeField]
		List<GameObject> medals;

		[SerializeField]
		List<UILabel> coefs;

		[SerializeField]
		List<Animator> vaultDoors;

		[SerializeField]
		List<GameObject> Keys;

		[SerializeField]
		List<GameObject> Moneys;

		[SerializeField]
		List<BoxCollider> vaultColliders;

		[SerializeField]
		List<Animator> Detectives;

		[SerializeField]
		List<Animator> Policemans;

		[SerializeField]
		Animator bandit1;

		[SerializeField]
		Animator bandit2;

		/// <summary>
		/// pistol lets the bandits survive one empty vault by shooting. detective records which
		/// side was shot, or a random side when they start unarmed, and the other side makes the
		/// catch.
		/// </summary>
		bool pistol = true;
		bool detective;


		/// <summary>
		/// Set on each accepted pick and cleared only by Unblock. After a key, a catch or the fifth
		/// pick it stays set.
		/// </summary>
		bool block;

		[SerializeField]
		GameObject DetectiveEnd;

		[SerializeField]
		GameObject PolicemanEnd;

		[SerializeField]
		GameObject keysNotFoundEnd;

		[SerializeField]
		Door bonus2;

		public void OpenVault1()
		{
			OpenVault(0);
		}

		public void OpenVault2()
		{
			OpenVault(1);
		}

		public void OpenVault3()
		{
			OpenVault(2);
		}

		public void OpenVault4()
		{
			OpenVault(3);
		}

		public void OpenVault5()
		{
			OpenVault(4);
		}

		void OnEnable()
		{
			step = 0;
			winScore = 0;

			foreach (var item in medals)
			{
				item.SetActive(false);
			}

			foreach (var item in Keys)
			{
				item.SetActive(false);
			}

			foreach (var item in Moneys)
			{
				item.SetActive(false);
			}

			foreach (var item in vaultDoors)
			{
				item.Play("Close");
			}

			foreach (var item in Detectives)
			{
				item.gameObject.SetActive(false);
			}

			foreach (var item in Policemans)
			{
				item.gameObject.SetActive(false);
			}

			foreach (var item in vaultColliders)
			{
				item.enabled = true;
			}

			block = false;

			DetectiveEnd.SetActive(false);
			PolicemanEnd.SetActive(false);
			keysNotFoundEnd.SetActive(false);

			bandit1.gameObject.SetActive(true);
			bandit2.gameObject.SetActive(true);

			// A bet at or above LifeBet starts armed. A lower bet starts unarmed, so the first
			// empty vault already ends the round.
			if (GameState.CurrentGame.TotalBet >= SessionData.Instance.LifeBet)
			{
				pistol = true;
				bandit1.Play("PistolIdle");
				bandit2.Play("PistolIdle");
			}
			else
			{
				pistol = false;
				bandit1.Play("Idle");
				bandit2.Play("Idle");

				detective = UnityEngine.Random.value > 0.5f;
			}

			SoundManager.Instance.Play("bonus:background");
		}

		int step;

		int medalNum;

		void SetMedal()
		{
			// medalNum is set just before this is invoked, so the medal of the latest pick appears
			// one second later, together with its score on the info bar.
			medals[medalNum].SetActive(true);

			if (GameState.BonusGame.StartDoorGame)
			{
				SoundManager.Instance.Play("rewardKeys");
			}
			else
			{
				SoundManager.Instance.Play("reward");
			}

			CommonHelper.SlotMenuInfoBar.Win += GameState.BonusGame.Score;
		}

		private void OpenVault(int num)
		{
			if (block)
			{
				return;
			}

			block = true;

			// Example: the first pick scores 50, so winScore is 0 + 50. SetMedal raises Win to 50
			// before Unblock, so a second pick scoring 30 gives winScore 50 + 30 = 80.
			winScore = CommonHelper.SlotMenuInfoBar.Win;

			step++;
			// Disabling the collider keeps this vault from being picked again, even after Unblock.
			vaultColliders[num].enabled = false;

			SoundManager.Instance.Play("select");

			// The first callback applies the pick. The second cancels every pending Invoke on this
			// component and ends the bonus.
			ServerHelper.SafeBonusGame(() =>
			{
				vaultDoors[num].Play("Open");

				SoundManager.Instance.Play("open");

				//преобретание ключа
				if (GameState.BonusGame.StartDoorGame)
				{
					winScore += GameState.BonusGame.Score;
					coefs[num].text = GameState.BonusGame.Coef.ToString();
					Keys[num].SetActive(true);
					medalNum = num;
					Invoke("SetMedal", 1f);
					// SetMedal runs at 1 s. At 2 s this object is disabled and the door bonus is
					// enabled, with block still set.
					Invoke("StartDoorGame", 2f);
				}
				else
				{
					if (GameState.BonusGame.Score != 0)
					{
						winScore += GameState.BonusGame.Score;
						coefs[num].text = GameState.BonusGame.Coef.ToString();
						Moneys[num].SetActive(true);
						medalNum = num;
						Invoke("SetMedal", 1f);

						//если не 5 ключ, продолжаем
						if (step < 5)
						{
							Invoke("Unblock", 1f);
						}
						//иначе конец, ключи не найдены
						else
						{
							Invoke("KeysNotFoundEnd", 2f);
						}
					}
					else
					{
						//если нет денег, то стреляем по копам или детективам (перестрелка)
						if (pistol)
						{
							pistol = false;

							// Vaults 0 to 3 are shot at by bandit1, and vault 4 by bandit2.
							if (num < 4)
							{
								bandit1.Play("Shoot");
								bandit2.Play("Idle");
							}
							else
							{
								bandit2.Play("Shoot");
								bandit1.Play("Idle");
							}

							if (UnityEngine.Random.value > 0.5f)
							{
								Detectives[num].gameObject.SetActive(true);
								Detectives[num].Play("dead");
								detective = true;
							}
							else
							{
								Policemans[num].gameObject.SetActive(true);
								Policemans[num].Play("dead");
								detective = false;
							}

							//если не 5 ключ, продолжаем
							if (step < 5)
							{
								Invoke("Unblock", 1f);
							}
							else
							{
								Invoke("KeysNotFoundEnd", 2f);
							}
						}
						//иначе нет патронов, проиграли, полиция или детектив выйграли
						else
						{
							PlayLoseSound();

							//если перестрелка проиграна, выиграл другой
							if (detective)
							{
								Policemans[num].gameObject.SetActive(true);
								Policemans[num].Play("catch");
								Invoke("PolicemanCatch", 3f);
							}
							else
							{
								Detectives[num].gameObject.SetActive(true);
								Detectives[num].Play("catch");
								Invoke("DetectiveCatch", 3f);
							}
						}
					}
				}
			}, () =>
			{
				CancelInvoke();
				EndGame();
			}, "safe");
		}

		void Unblock()
		{
			block = false;
		}

		/// <summary>
		/// This end screen and the two below each show winScore, hide the medals and remove both
		/// bandits.
		/// </summary>
		void DetectiveCatch()
		{
			winScoreLabel.text = winScore.ToString();

			foreach (var item in medals)
			{
				item.SetActive(false);
			}

			bandit1.gameObject.SetActive(false);
			bandit2.gameObject.SetActive(false);

			DetectiveEnd.SetActive(true);
		}

		void PolicemanCatch()
		{
			winScoreLabel.text = winScore.ToString();

			foreach (var item in medals)
			{
				item.SetActive(false);
			}

			bandit1.gameObject.SetActive(false);
			bandit2.gameObject.SetActive(false);

			PolicemanEnd.SetActive(true);
		}

		void KeysNotFoundEnd()
		{
			keysNotFoundScoreLabel.text = winScore.ToString();

			foreach (var item in medals)
			{
				item.SetActive(false);
			}

			bandit1.gameObject.SetActive(false);
			bandit2.gameObject.SetActive(false);

			keysNotFoundEnd.SetActive(true);
		}

		public void EndingGame()
		{
			EndGame();
		}

		void StartDoorGame()
		{
			gameObject.SetActive(false);
			bonus2.gameObject.SetActive(true);
		}

		void EndGame()
		{
			CommonHelper.SlotController.BonusGameEnded();
		}

		public void PlayLoseSound()
		{
			SoundManager.Instance.Play("lose");
		}
	}
}
