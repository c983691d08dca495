/*
 * Decorates the reels after a spin. WinSymbolsMessage stores the spin's symbols and shades every
 * cell when there is any win. Each WinMessage then highlights one win with its line renderer,
 * frames on its cells and a score label. Update cycles through all the collected wins once per
 * timer interval. Line-count messages and enabling show or hide the paylines and their markers
 * after waiting for the end of a frame. Reset clears the wins and every frame on enable, spin and
 * spin start. The fields currentInfoIndex, time and currentLine are shared by WinMessage, Update
 * and ApplyWinInfo.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitySlot;

namespace BigRobbery
{
	public class ReelsDecor : MonoBehaviour
	{
		/// <summary>
		/// Symbol id counted on the reels. Exactly two of it play the key2 sound. Two or more add
		/// its win clip in PlayWinAnimation.
		/// </summary>
		const int Key = 13;

		[SerializeField]
		Sprite shadow;

		[SerializeField]
		GameObject[] linesPl;

		List<WMWinInfo> winLinesInfo = new List<WMWinInfo>();
		float timer = 1f;

		SpriteRenderer currentLine;

		[SerializeField]
		SpriteRenderer[] lines;

		[SerializeField]
		Material lineMaterialBase;

		[SerializeField]
		Sprite[] frames;

		[SerializeField]
		WinningIcon[] winningOverlay;

		[SerializeField]
		LineScore lineScoreObject;

		const int reelsNum = 5;
		const int rowsNum = 3;

		bool timerActive;

		/// <summary>
		/// Used for the line shader's _xMin: reelXStart + reelXDelta * winLinesCount. For example,
		/// a 3-symbol win gives -1.16 + 0.36 * 3 = -0.08.
		/// </summary>
		float reelXDelta = 0.36f;
		float reelXStart = -1.16f;
		float time;

		/// <summary>
		/// -1 means no win is displayed yet. WinMessage increments it before applying, so the first
		/// win sits at index 0.
		/// </summary>
		int currentInfoIndex = -1;

		CurrentSlotInfo slotInfo;
		List<WMWinInfo> infoList;
		List<int> symbols = new List<int>();
		int spinSoundIndex;

		void Start()
		{
			var slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
			slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();

			HideAllFrames(true);

			foreach (var line in lines)
			{
				// Each line gets its own material copy, so setting _xMin on one line does not move
				// the others. _xMax is pushed far to the right.
				line.GetComponent<SpriteRenderer>().material = new Material(lineMaterialBase);
				line.GetComponent<SpriteRenderer>().material.SetFloat("_xMax", 1000);
			}
		}


		public void StopReelMessage(int key)
		{
			SoundManager.Instance.Play("reel:stop");
			if (key == 4)
			{
				SoundManager.Instance.Stop("reel:spin");
			}
		}

		void SpinMessage()
		{
			Reset();
			SoundManager.Instance.Stop("risk:wait");
		}

		void MaxBetMessage()
		{
			StartCoroutine(ShowGameLines(false));
		}

		void LinesMessage(int delta)
		{
			StartCoroutine(ShowGameLines(true));
		}

		IEnumerator ShowGameLines(bool showLines)
		{
			yield return new WaitForEndOfFrame();
			int count = GameState.CurrentGame.Lines;
			for (int n = 0; n < lines.Length; n++)
			{
				// Lines past the current count are hidden. With showLines false (the max-bet path)
				// every line renderer is hidden, but the markers still follow the count.
				lines[n].enabled = n < count && showLines;
				lines[n].GetComponent<SpriteRenderer>().material.SetFloat("_xMax", 1000);
				linesPl[n].SetActive(n < count);
			}
		}

		public void WinSymbolsMessage(List<WMWinInfo> infoList)
		{
			LogUtil.D("[ReelDecor] infoList => " + (this.infoList == null ? 0 : this.infoList.Count));
			LogUtil.D("[ReelDecor] slotInfo => " + slotInfo);

			this.infoList = infoList;

			symbols = GameState.CurrentGame.ReelSymbols;

			// Two Key symbols play key2. Three or more play nothing here.
			if (symbols.Count(x => x == Key) > 1)
			{
				if (symbols.Count(x => x == Key) == 2)
				{
					SoundManager.Instance.Play("key2");
				}
			}

			HideAllFrames();

			// Every cell gets the shadow frame. The partial HideAllFrames leaves shadow frames
			// alone, so only frames drawn by ApplyWinInfo are cleared between wins.
			if (infoList.Count > 0)
			{
				for (int n = 0; n < symbols.Count; n++)
				{
					winningOverlay[n].ShowFrame(shadow);
				}
			}
		}

		void PlayWinAnimation(WMWinInfo info)
		{
			for (int n = 0; n < reelsNum; n++)
			{
				// info.symbols holds cell indexes along the line, and only the first
				// |winLinesCount| of them are animated.
				if (n < Mathf.Abs(info.winLinesCount))
				{
					int num = info.symbols[n];
					int symbol = GameState.CurrentGame.ReelSymbols[num];

					winningOverlay[num].PlayWinClip(symbol);
					winningOverlay[num].Show();
				}

				// This checks only the first reelsNum entries of symbols, and only when two or
				// more Keys are on the reels.
				if (symbols[n] == Key)
				{
					if (symbols.Count(x => x == Key) > 1)
					{
						winningOverlay[n].PlayWinClip(Key);
						winningOverlay[n].Show();
					}
				}
			}
		}

		public void WinMessage(WMWinInfo info)
		{
			PlayWinAnimation(info);

			timerActive = true;

			winLinesInfo.Add(info);

			// A line-0 win gets no count sound. A 3-symbol line win plays win:3.
			if (info.line != 0)
			{
				string sound = info.winLinesCount.ToString();
				sound = "win:" + sound;
				SoundManager.Instance.Play(sound);
			}

			currentInfoIndex++;
			ApplyWinInfo(info);
		}

		void Update()
		{
			int count = winLinesInfo.Count;
			if (count > 0)
			{
				time += Time.deltaTime;
				// Every second the display advances to the next stored win and wraps with modulo.
				// ApplyWinInfo zeroes time, so a fresh WinMessage also restarts the interval.
				if (time >= timer)
				{
					time = 0;

					currentInfoIndex++;
					currentInfoIndex = currentInfoIndex % count;

					ApplyWinInfo(winLinesInfo[currentInfoIndex]);
				}
			}
		}



		void OnEnable()
		{
			Reset();
			StartCoroutine(PostEnable());

			SoundManager.Instance.Stop("risk:wait");
			SoundManager.Instance.Stop("bonus:background");
			SoundManager.Instance.Stop("superbonus:background");
		}

		IEnumerator PostEnable()
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			int linesCount = GameState.CurrentGame.Lines;
			for (int n = 0; n < lines.Length; n++)
			{
				linesPl[n].SetActive(n < linesCount);
			}
		}


		void Reset()
		{
			LogUtil.D("[ReelsDecor] Reset, timer active => " + timerActive);

			lineScoreObject.gameObject.SetActive(false);

			timerActive = false;

			currentInfoIndex = -1;
			winLinesInfo = new List<WMWinInfo>();
			HideAllFrames(true);
		}

		void SpinStartMessage()
		{
			Reset();

			// Rotates 1, 2, 0, 1 and so on, so consecutive spins alternate among spin:start0,
			// spin:start1 and spin:start2.
			spinSoundIndex++;
			spinSoundIndex %= 3;
			SoundManager.Instance.Play("spin:start" + spinSoundIndex);
		}

		public void ShowWinLinesCompletedMessage()
		{
			StartCoroutine(PostSpin());
		}

		IEnumerator PostSpin()
		{
			// A line win or a free-game scatter score keeps IsDone false for one second. Otherwise
			// nothing yields, so IsDone becomes true inside StartCoroutine itself.
			GameState.CurrentGame.IsDone = false;

			if (GameState.CurrentGame.WinLinesLength.Count > 0 || GameState.FreeGame.ScatterScore > 0)
			{
				yield return new WaitForSeconds(1f);
			}

			GameState.CurrentGame.IsDone = true;
		}

		IEnumerator OverrideInfoBar()
		{
			yield return new WaitForEndOfFrame();
		}


		void ApplyWinInfo(WMWinInfo info)
		{
			time = 0;

			HideAllFrames();

			if (info.line > 0)
			{
				var frame = frames[info.line - 1];
				var line = info.symbols;

				currentLine = lines[info.line - 1];

				currentLine.enabled = true;

				if (!lineScoreObject.gameObject.activeSelf)
				{
					lineScoreObject.gameObject.SetActive(true);
				}

				// The score label is anchored to the overlay of the line's first cell.
				lineScoreObject.Set(frame, StringUtil.FormatMoney(info.amount, false), winningOverlay[line[0]].transform);

				for (int n = 0; n < reelsNum; n++)
				{
					if (n < Mathf.Abs(info.winLinesCount))
					{
						winningOverlay[line[n]].ShowFrame(frame);
					}
				}

				// Moves the line's clip start past the winning run, using the value derived from
				// reelXStart and reelXDelta.
				currentLine.GetComponent<SpriteRenderer>().material.SetFloat("_xMin", reelXStart + reelXDelta * info.winLinesCount);
			}
			else
			{
				lineScoreObject.gameObject.SetActive(false);

				var scatterFrame = frames[1];

				for (int n = 0; n < symbols.Count; n++)
				{
					if (symbols[n] == Key)
					{
						winningOverlay[n].ShowFrame(scatterFrame);
					}
				}
			}
		}

		/// <summary>
		/// full also hides the score label and deactivates every overlay. Without it, only
		/// non-shadow frames are cleared, so shaded cells stay shaded.
		/// </summary>
		void HideAllFrames(bool full = false)
		{
			if (currentLine != null)
			{
				currentLine.enabled = false;
				currentLine = null;
			}

			if (full)
				lineScoreObject.gameObject.SetActive(false);

			foreach (SpriteRenderer line in lines)
			{
				line.enabled = false;
				line.GetComponent<SpriteRenderer>().material.SetFloat("_xMin", reelXStart);
			}

			foreach (WinningIcon iconOver in winningOverlay)
			{
				if (full)
					iconOver.Hide();
				else
				{
					if (iconOver.frameRenderer.sprite != shadow)
					{
						iconOver.HideFrame(null);
					}
				}
			}
		}
	}
}
