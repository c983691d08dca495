using System.Collections;
using System.Collections.Generic;
using Core.Server;
using UnitySlot;
using UnityEngine;

/// <summary>
/// The slot machine, on the object tagged SlotMenuGameContainer. The slot menu's buttons broadcast
/// their messages to this object (SpinMessage, BetMessage(+1), LinesMessage(+1), MaxBetMessage,
/// AutoplayMessage, DoubleMessage, ShowInfoMessage); this class acts on them and tells the slot's
/// scripts what happens: SpinStartMessage, StopReelMessage(reel), SpinCompleteMessage,
/// WinSymbolsMessage(wins), WinMessage(win) per line and ShowWinLinesCompletedMessage, and
/// BonusMessage before the bonus games that a spin won open. The spins it starts itself (autoplay,
/// free games) are broadcast as SpinMessage, as a pressed spin is, when the slot is idle.
/// A spin's win stays pending for the risk game until the next spin, or leaving the slot, collects it.
/// </summary>
public class SlotController : BaseController
{
    private const float MinSpinTime = 1f;
    private const float ReelStopInterval = 0.3f;
    private const float NextSpinDelay = 0.5f;

    [SerializeField]
    private SlotReelsManager reelsManager;

    [SerializeField]
    private SlotLinesManager linesManager;

    // The parts of the slot scene that take turns: the reels, the risk game and the bonus games.
    public GameObject mainGame;
    public GameObject riskGame;
    public GameObject bonusGame;
    public GameObject infoPanel;

    public DoubleType doubleType;

    // Whether a scatter win starts free games; in some slots the scatters only pay.
    public bool scatterFreeGames = true;

    // The bonus games of this slot; a spin queues those that the server names.
    public BonusGameData[] bonusKeywords = new BonusGameData[0];

    private List<double> bets;
    private int betIndex;
    private bool isRoundOpen;
    private bool isWinPending;
    private bool isFreeGame;
    private bool isLastFreeGame;

    public SlotGameState slotState { get; private set; }

    public int RiskStep { get; set; }

    public bool IsAutoplay { get; private set; }

    public bool IsRiskWaiting { get; private set; }

    public SlotReelsManager SlotReelsManager
    {
        get { return reelsManager; }
    }

    public SlotLinesManager SlotLinesManager
    {
        get { return linesManager; }
    }

    public int MaxLines
    {
        get { return reelsManager.GetSlotInfo().linesIndex.Length; }
    }

    void Awake()
    {
        var game = GameState.CurrentGame;
        game.Game = GamePrefs.GetString("selectedSlot");
        game.FiveCardDouble = doubleType == DoubleType.FiveCards;
        game.BonusKeywords = bonusKeywords;
        game.Clear();
        bets = session.Bets;
        betIndex = System.Math.Max(0, bets.IndexOf(session.DefaultBet));
        game.Lines = MaxLines;
        game.Bet = bets[betIndex];
    }

    // Sent by OnSlotmenuLoaded once the slot menu has loaded: the saved bet, lines and symbols.
    private void RestoreSlotState()
    {
        var game = GameState.CurrentGame;
        var saved = session.GetSlotState(game.Game);
        if (saved != null)
        {
            betIndex = Mathf.Clamp(saved.betIndex, 0, bets.Count - 1);
            game.Lines = Mathf.Clamp(saved.lines, 1, MaxLines);
            game.ReelSymbols = new List<int>(saved.symbols);
            game.Bet = bets[betIndex];
            reelsManager.RedrawReels();
            ShowBet();
        }
    }

    // Leaving the slot collects a win left pending for the risk game.
    void OnDestroy()
    {
        Collect();
    }

    void Start()
    {
        SetActive(riskGame, false);
        SetActive(bonusGame, false);
        reelsManager.RedrawReels();
        ShowBet();
    }

    #region Slot menu messages

    private void SpinMessage()
    {
        if (slotState == SlotGameState.Idle)
        {
            StartCoroutine(Spin());
        }
    }

    private void BetMessage(int delta)
    {
        if (slotState == SlotGameState.Idle && !isFreeGame)
        {
            betIndex = (betIndex + delta % bets.Count + bets.Count) % bets.Count;
            ApplyBet();
        }
    }

    private void LinesMessage(int delta)
    {
        if (slotState == SlotGameState.Idle && !isFreeGame)
        {
            GameState.CurrentGame.Lines = (GameState.CurrentGame.Lines - 1 + delta % MaxLines + MaxLines) % MaxLines + 1;
            ApplyBet();
        }
    }

    /// <summary>
    /// All lines, and the highest bet whose total stays within the slot's maximum bet.
    /// </summary>
    private void MaxBetMessage()
    {
        if (slotState != SlotGameState.Idle || isFreeGame)
        {
            return;
        }
        GameState.CurrentGame.Lines = MaxLines;
        betIndex = bets.Count - 1;
        while (betIndex > 0 && session.MaxBet > 0 && bets[betIndex] * MaxLines > session.MaxBet)
        {
            betIndex--;
        }
        ApplyBet();
    }

    private void AutoplayMessage()
    {
        IsAutoplay = !IsAutoplay;
        if (IsAutoplay && slotState == SlotGameState.Idle)
        {
            gameObject.BroadcastMessage("SpinMessage", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void DisableAutoplayMessage()
    {
        IsAutoplay = false;
    }

    private void DoubleMessage()
    {
        if (slotState == SlotGameState.Idle && isWinPending && riskGame != null)
        {
            IsAutoplay = false;
            slotState = SlotGameState.Risk;
            SetActive(mainGame, false);
            SetActive(riskGame, true);
            StartCoroutine(InitRisk());
        }
    }

    // The risk game's scripts are set up once they have started.
    private IEnumerator InitRisk()
    {
        yield return null;
        foreach (var risk in riskGame.GetComponentsInChildren<RiskController>())
        {
            risk.InitScene();
        }
    }

    private void ShowInfoMessage()
    {
        if (slotState == SlotGameState.Idle && infoPanel != null)
        {
            infoPanel.SetActive(!infoPanel.activeSelf);
        }
    }

    #endregion

    #region Risk and bonus games

    /// <summary>
    /// While true the risk game shows a step's result and takes no new pick.
    /// </summary>
    public void RiskWait(bool wait)
    {
        IsRiskWaiting = wait;
    }

    /// <summary>
    /// Back from the risk game: what it left of the win is credited.
    /// </summary>
    public void RiskGameEnded()
    {
        if (slotState != SlotGameState.Risk)
        {
            return;
        }
        IsRiskWaiting = false;
        SetActive(riskGame, false);
        SetActive(mainGame, true);
        CommonHelper.SlotMenuInfoBar.Win = GameState.CurrentGame.TotalWinScore;
        Collect();
        slotState = SlotGameState.Idle;
    }

    /// <summary>
    /// Back from a bonus game: its win is credited, and the next queued bonus game starts.
    /// </summary>
    public void BonusGameEnded()
    {
        if (slotState != SlotGameState.Bonus)
        {
            return;
        }
        SetActive(bonusGame, false);
        var superGames = GameState.CurrentGame.CurrentSuperGames;
        if (superGames.Count > 0)
        {
            superGames.RemoveAt(0);
        }
        if (superGames.Count > 0)
        {
            SetActive(bonusGame, true);
            return;
        }
        SetActive(mainGame, true);
        isWinPending = false;
        Collect();
        EndSpin();
    }

    #endregion

    #region Spin

    private IEnumerator Spin()
    {
        var game = GameState.CurrentGame;
        if (!isFreeGame)
        {
            Collect();
            if (session.Balance < game.TotalBet)
            {
                RefuseSpin();
                yield break;
            }
            if (!session.IsRealMode || session.IsOfflineMode)
            {
                session.CurrentLevel = (int)game.TotalBet;
            }
        }
        slotState = SlotGameState.Spin;
        isRoundOpen = true;
        session.TempUserBalance = session.Balance;
        // A free-games series keeps the total from the spin that won it; the free spins add to it.
        var total = game.TotalWinScore;
        game.Clear();
        if (isFreeGame)
        {
            game.TotalWinScore = total;
        }
        CommonHelper.SlotMenuInfoBar.Win = 0;
        gameObject.BroadcastMessage("SpinStartMessage", SendMessageOptions.DontRequireReceiver);
        reelsManager.StartSpin();
        SoundManager.Instance.Play("reel:spin");

        float start = Time.time;
        bool answered = false;
        if (isFreeGame)
        {
            ServerHelper.FreeSpin(response =>
            {
                answered = true;
                isLastFreeGame = response.Last == 1;
            }, () => { });
        }
        else
        {
            ServerHelper.Spin(response => answered = true, error => { });
        }
        while (!answered && !game.IsError && !(isFreeGame && GameState.FreeGame.IsDone))
        {
            yield return null;
        }
        while (Time.time - start < MinSpinTime)
        {
            yield return null;
        }

        for (int reel = 0; reel < reelsManager.GetReelsSize().x; reel++)
        {
            reelsManager.StopReel(reel);
            if (!game.IsError)
            {
                gameObject.BroadcastMessage("StopReelMessage", reel, SendMessageOptions.DontRequireReceiver);
            }
            yield return new WaitForSeconds(ReelStopInterval);
        }
        SoundManager.Instance.Stop("reel:spin");
        if (game.IsError)
        {
            LogUtil.W(this, "Spin failed: " + game.LastResponse);
            if (isFreeGame)
            {
                gameObject.BroadcastMessage("CloseFreeSpinMessage", SendMessageOptions.DontRequireReceiver);
            }
            isFreeGame = false;
            IsAutoplay = false;
            slotState = SlotGameState.Idle;
            yield break;
        }

        gameObject.BroadcastMessage("SpinCompleteMessage", SendMessageOptions.DontRequireReceiver);
        var wins = WinInfos();
        gameObject.BroadcastMessage("WinSymbolsMessage", wins, SendMessageOptions.DontRequireReceiver);
        if (wins.Count > 0)
        {
            linesManager.ShowWinLines(wins, reelsManager.GetSlotInfo().lineDelay);
            while (linesManager.IsShowing)
            {
                yield return null;
            }
        }
        else
        {
            gameObject.BroadcastMessage("ShowWinLinesCompletedMessage", SendMessageOptions.DontRequireReceiver);
        }
        // The slot's scripts hold IsDone false while they present the result.
        yield return null;
        while (!game.IsDone)
        {
            yield return null;
        }

        CommonHelper.SlotMenuInfoBar.Win = game.TotalWinScore;
        isWinPending = game.TotalWinScore > 0 && !isFreeGame;
        if (isFreeGame && isLastFreeGame)
        {
            isFreeGame = false;
        }
        else if (!isFreeGame && scatterFreeGames && !session.IsOfflineMode && GameState.FreeGame.ScatterScore > 0)
        {
            // A scatter win starts the free games; they are played until the server says the last.
            // Offline there is no server to play them, so the scatter win only pays.
            isFreeGame = true;
            isWinPending = false;
        }
        session.SetSlotState(game.Game, new SlotStateInfo { betIndex = betIndex, lines = game.Lines, symbols = game.ReelSymbols });
        if (session.IsLevelChanged && session.IsRealMode)
        {
            // Autoplay stops for the popup; its close button resumes it.
            session.IsAutoplayWasStopped = IsAutoplay;
            PopupManager.Open("NewLevel");
        }
        else if ((!session.IsRealMode || session.IsOfflineMode) && TopBarDemo.Instance != null)
        {
            // Reading the demo level opens NewLevelDemo when this spin's bet raised it.
            TopBarDemo.Instance.Refresh();
        }
        if (session.ReceivedBonus != null)
        {
            PopupManager.Open("GetBonusPopup");
        }
        if (game.CurrentSuperGames.Count > 0)
        {
            IsAutoplay = false;
            slotState = SlotGameState.Bonus;
            // The slot's scripts announce the bonus as its part opens.
            gameObject.BroadcastMessage("BonusMessage", SendMessageOptions.DontRequireReceiver);
            SetActive(mainGame, false);
            SetActive(bonusGame, true);
            yield break;
        }
        EndSpin();
    }

    /// <summary>
    /// The balance cannot pay the total bet: the bet comes down to what it can pay, or, when it pays
    /// no bet at all, the bankrupt popup offers more money.
    /// </summary>
    private void RefuseSpin()
    {
        IsAutoplay = false;
        LogUtil.D(this, string.Format("Balance {0} does not pay the bet {1}", session.Balance, GameState.CurrentGame.TotalBet));
        while (betIndex > 0 && bets[betIndex] * GameState.CurrentGame.Lines > session.Balance)
        {
            betIndex--;
        }
        if (bets[betIndex] * GameState.CurrentGame.Lines > session.Balance)
        {
            PopupManager.Open("Bankrupt");
            return;
        }
        ApplyBet();
        PopupManager.Open("NotEnoughMoney");
    }

    private void EndSpin()
    {
        if (!isWinPending)
        {
            Collect();
        }
        slotState = SlotGameState.Idle;
        if (isFreeGame || IsAutoplay)
        {
            StartCoroutine(SpinAfterDelay());
        }
    }

    private IEnumerator SpinAfterDelay()
    {
        yield return new WaitForSeconds(NextSpinDelay);
        if ((isFreeGame || IsAutoplay) && slotState == SlotGameState.Idle)
        {
            gameObject.BroadcastMessage("SpinMessage", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Credits the round: the balance becomes what the last answer left it at.
    /// </summary>
    private void Collect()
    {
        if (!isRoundOpen)
        {
            return;
        }
        isRoundOpen = false;
        isWinPending = false;
        session.Balance = session.TempUserBalance;
        if (session.IsRealMode && !session.IsOfflineMode)
        {
            if (TopBar.Instance != null)
            {
                TopBar.Instance.Refresh(false);
            }
        }
        else if (TopBarDemo.Instance != null)
        {
            TopBarDemo.Instance.Refresh();
        }
    }

    /// <summary>
    /// One entry per won line: its cells from the line's pattern (from the right for a negative
    /// length), the length and the score; then the scatter win, as line 0.
    /// </summary>
    public List<WMWinInfo> WinInfos()
    {
        var game = GameState.CurrentGame;
        var wins = new List<WMWinInfo>();
        var size = reelsManager.GetReelsSize();
        int cellsCount = (int)(size.x * size.y);
        for (int i = 0; i < game.WinLines.Count; i++)
        {
            int line = game.WinLines[i];
            var cells = new List<int>();
            for (int cell = 0; cell < cellsCount; cell++)
            {
                if ((reelsManager.GetSlotInfo().linesIndex[line - 1] & 1 << cell) != 0)
                {
                    cells.Add(cell);
                }
            }
            int length = game.WinLinesLength[i];
            if (length < 0)
            {
                cells.Reverse();
            }
            wins.Add(new WMWinInfo { line = line, symbols = cells.ToArray(), winLinesCount = length, amount = game.LinesScore[line] });
        }
        if (GameState.FreeGame.ScatterScore > 0)
        {
            wins.Add(new WMWinInfo { line = 0, symbols = new int[0], winLinesCount = 0, amount = GameState.FreeGame.ScatterScore });
        }
        return wins;
    }

    #endregion

    private void ApplyBet()
    {
        GameState.CurrentGame.Bet = bets[betIndex];
        ShowBet();
        session.SetSlotState(GameState.CurrentGame.Game, new SlotStateInfo { betIndex = betIndex, lines = GameState.CurrentGame.Lines, symbols = GameState.CurrentGame.ReelSymbols });
    }

    private void ShowBet()
    {
        var infoBar = CommonHelper.SlotMenuInfoBar;
        if (infoBar != null)
        {
            infoBar.Bet = GameState.CurrentGame.Bet;
            infoBar.Lines = GameState.CurrentGame.Lines;
            infoBar.BetSum = GameState.CurrentGame.TotalBet;
        }
    }

    private static void SetActive(GameObject part, bool active)
    {
        if (part != null)
        {
            part.SetActive(active);
        }
    }
}
