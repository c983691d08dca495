/*
 * Shows two values scaled by the current line count in the scatter label, and refreshes them on
 * enable, on start and on the max-bet and lines messages.
 */
using UnityEngine;
using UnitySlot;

namespace SecretElixir
{
    /// <summary>
    /// 绑定8044-infobox base
    /// </summary>
    public class InfoPage : MonoBehaviour
    {
        [SerializeField] private UILabel scatter;

        void OnEnable()
        {
            
            Set();   
        }

        void Start()
        {
           
            Set();     
        }

        void MaxBetMessage()
        {
            Set();
        }

        void LinesMessage(int i)
        {
            Set();
        }
        
        void Set()
        {
            int line = GameState.CurrentGame.Lines;
            // With 10 lines the label reads 250 on the first row and 50 on the second.
            scatter.text = 25 * line + "\n" + 5 * line;
        }
    }
}
