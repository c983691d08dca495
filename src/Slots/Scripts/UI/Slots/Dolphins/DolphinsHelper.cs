/*
 * Static helpers that work out which of the 15 reel cells count as winning and then show, frame or
 * fade the matching WinningIcon and fade objects. Every method reads
 * GameState.CurrentGame.ReelSymbols, which is indexed by cell. CreateScattersWinInfo builds a win
 * entry for the scatter cells. GetWinSymbolsMap merges the cells of several win entries into one
 * map, adding scatters when at least two are on the reels. The show, hide and fade methods then
 * act either on that map or on the cells of a single entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public static class DolphinsHelper
    {
        public const int SCATTER_SYMBOL = 13;

        public const int SCATTERS_COUNT_FOR_FREE_GAMES=3;

        public const int FREE_GAMES_COUNT=15;

        /// <summary>
        /// Number of reel cells scanned by the loops below, so ReelSymbols is expected to hold at
        /// least this many entries.
        /// </summary>
        private const int SYMBOLS_COUNT=15;

        public static WMWinInfo CreateScattersWinInfo()
        {
            var info=new WMWinInfo();

            info.amount=GameState.FreeGame.ScatterScore;

            // Line -1 marks a scatter win: GetFrameIndexForLine maps it to frame 1, and
            // ShowWinLineState lights no pay line for it.
            info.line=-1;

            info.Risk=false;

            var symbols=new List<int>();
            for(var i=0;i < SYMBOLS_COUNT;i++)
            {
                if(GameState.CurrentGame.ReelSymbols[i] == SCATTER_SYMBOL)
                {
                    symbols.Add(i);
                }
            }

            info.symbols=symbols.ToArray();

            // Set to the number of scatter cells, so the capped loops over info.symbols walk every
            // scatter cell.
            info.winLinesCount=info.symbols.Length;

            return info;
        }

        public static void ShowSymbolsInLine(WinningIcon[] symbols,WMWinInfo info)
        {
            var i=0;

            // Only the first winLinesCount cells are used; if winLinesCount is 0, the break never
            // fires and every cell is walked.
            foreach(var indexReverse in info.symbols)
            {
                var index=GameState.CurrentGame.ReelSymbols[indexReverse];
                symbols[indexReverse].PlayWinClip(index);
                symbols[indexReverse].Show();
                i++;
                if(i == info.winLinesCount)
                {
                    break;
                }
            }
        }

        public static void ShowAndAnimateAllWinSymbols(WinningIcon[] symbols,Dictionary<int,bool> winSymbols)
        {
            for(var i=0;i < SYMBOLS_COUNT;i++)
            {
                if(winSymbols.ContainsKey(i))
                {
                    var index=GameState.CurrentGame.ReelSymbols[i];
                    symbols[i].PlayWinClip(index);
                    symbols[i].Show();
                }
            }
        }

        public static void ShowFramesInLine(WinningIcon[] symbols,Sprite[] frames,WMWinInfo info)
        {
            var i=0;
            foreach(var indexReverse in info.symbols)
            {
                var id=GetFrameIndexForLine(info.line);
                symbols[indexReverse].ShowFrame(frames[id]);
                i++;
                if(i == info.winLinesCount)
                {
                    break;
                }
            }
        }

        public static int GetFrameIndexForLine(int line)
        {
            return line == -1 ? 1 : line - 1;
        }

        public static void HideAll(WinningIcon[] symbols)
        {
            for(var i=0;i < symbols.Length;i++)
            {
                symbols[i].Hide();
            }
        }

        /// <summary>
        /// Hides frames only on cells missing from the map, so frames on winning cells stay
        /// visible.
        /// </summary>
        public static void HideFrames(WinningIcon[] symbols,Dictionary<int,bool> winSymbolsMap)
        {
            for(var i=0;i < symbols.Length;i++)
            {
                if(!winSymbolsMap.ContainsKey(i))
                {
                    symbols[i].HideFrame();
                }
            }
        }

        public static void ShowFadeForUnwinSymbols(GameObject[] symbolsFade,Dictionary<int,bool> winSymbolsMap)
        {
            for(var i=0;i < symbolsFade.Length;i++)
            {
                // The fade is on for losing cells and off for cells present in the map.
                symbolsFade[i].SetActive(!winSymbolsMap.ContainsKey(i));
            }
        }

        public static Dictionary<int,bool> GetWinSymbolsMap(List<WMWinInfo> infoList,FreeGameState freeGames=null)
        {
            var symbolsMap=new Dictionary<int,bool>();

            // With no reel data the map is empty, so every cell counts as losing.
            if(GameState.CurrentGame == null || GameState.CurrentGame.ReelSymbols == null || GameState.CurrentGame.ReelSymbols.Count == 0)
            {
                return symbolsMap;
            }

            foreach(var info in infoList)
            {
                var i=0;
                foreach(var index in info.symbols)
                {
                    symbolsMap[index]=true;
                    i++;

                    if(i == info.winLinesCount)
                    {
                        break;
                    }
                }
            }

            var scatters=new List<int>();
            for(var i=0;i < SYMBOLS_COUNT;i++)
            {
                if(GameState.CurrentGame.ReelSymbols[i] == SCATTER_SYMBOL)
                {
                    scatters.Add(i);
                }
            }

            // Scatters are highlighted only when at least two are on the reels; a single scatter
            // is left out of the map.
            if(scatters.Count >= 2)
            {
                for(var i=0;i < scatters.Count;i++)
                {
                    symbolsMap[scatters[i]]=true;
                }
            }

            return symbolsMap;
        }

        public static int GetScatterSymbols()
        {
            if(GameState.CurrentGame == null || GameState.CurrentGame.ReelSymbols == null)
            {
                // Returns -1 when there is no game data; otherwise it counts scatters over the
                // whole ReelSymbols collection, not just the first 15.
                return -1;
            }

            return GameState.CurrentGame.ReelSymbols.Count(i => i == SCATTER_SYMBOL);
        }
    }
}
