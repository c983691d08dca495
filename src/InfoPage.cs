/*
 * Fills paytable labels with each entry's rewards, one per line, multiplied by its coefficient
 * and, when dependLineCount is set, by the current line count. Labels are recomputed on enable, on
 * Start and on the lines and max-bet messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

public class InfoPage : MonoBehaviour
{
    [System.Serializable]
    public class Info
    {
        public UILabel Label;
        public int Index;
        public int Coef;
        public bool dependLineCount;
        public List<int> reward;
    }

    [SerializeField]
    private Info[] infoList;

    public string GetInfoLabel(Info info)
    {
        int lines = GameState.CurrentGame.Lines;
        List<int> reward = info.reward;
        // For example, Coef 2 with dependLineCount and 10 lines gives 20, so rewards [5,10] become
        // "100\n200\n".
        int coef = info.Coef * (info.dependLineCount ? lines : 1);
        string labelKeeper = string.Empty;
        for (int i = 0; i < reward.Count; i++)
        {
            labelKeeper += reward[i] * coef;
            // The newline is skipped only after index 3, so four rewards end without a trailing
            // newline and other counts end with one.
            if (i != 3)
            {
                labelKeeper += "\n";
            }
        }

        return labelKeeper;
    }

    void OnEnable()
    {
        Set();
    }

    void Start()
    {
        Set();
    }

    /// <summary>
    /// Both handlers ignore their input and recompute every label from the current game state.
    /// </summary>
    private void LinesMessage(int i)
    {
        Set();
    }

    private void MaxBetMessage()
    {
        Set();
    }

    void Set()
    {
        foreach (Info item in infoList)
        {
			item.Label.text = GetInfoLabel (item);
        }
    }
}
