using System;
using System.Linq;

using UnityEngine;

namespace Sharky
{
    using UnitySlot;

    /// <summary> 
    /// Класс, для управления подсказкой выигрыша в игре
    /// </summary>
    /// <seealso cref="UnityEngine.MonoBehaviour" />
    public class InfoPage : MonoBehaviour
    {
        /// <summary>
        /// Структура для хранения информации об отдельном блоке подсказки
        /// </summary>
        [System.Serializable]
        public class Info
        {
            // label с текстом подсказки
            public UILabel Label;

            // индекс комбинации, которую обозначает этот блок
            public int Index;

            // на какой коэффициент умножить ставку для определения размера приза за комбинацию
            public int Coef;

            // если true, то приз дополнительно умножается на количество линий
            public bool dependLineCount;
        }

        // всевозможные блоки подсказки
        [SerializeField] private Info[] infoList;

        // объект, через который осуществляется доступ к размерам призов
        private RewardInfo rewardInfo;

        /// <summary>
        /// При первом запуске подсказки создаем объект rewardInfo, потом, при повторных запусках, устанавливаем подсказку
        /// </summary>
        void OnEnable()
        {
            // Первое включение только создаёт rewardInfo; подсказка заполняется в Start, а при
            // повторных включениях здесь.
            if (rewardInfo == null)
            {
                rewardInfo = new RewardInfo();
            }
            else
            {
                Set();
            }
        }

        /// <summary>
        /// Обрабатываем подсказку в Start
        /// </summary>
        void Start()
        {
            Set();
        }

        /// <summary>
        /// При изменении ставки обновляем подсказку
        /// </summary>
        /// <param name="i">ставка</param>
        void BetMessage(int i)
        {
            Set();
        }

        /// <summary>
        /// При выставлении максимальной ставки обновляем подсказку
        /// </summary>
        /// <param name="i"></param>
        void MaxBetMessage(int i)
        {
            Set();
        }

        /// <summary>
        /// При изменении кол-ва линий обновляем подсказку
        /// </summary>
        /// <param name="i"></param>
        void LinesMessage(int i)
        {
            Set();
        }

        /// <summary>
        /// выставление подсказки
        /// </summary>
        private void Set()
        {
            // Призы за текущую ставку, например Coef 5, ставка 2 и 10 линий дают 100.
            int bet = (int)GameState.CurrentGame.Bet;

            int count = GameState.CurrentGame.Lines;

            foreach (Info i in infoList)
            {
                i.Label.text = rewardInfo.GetInfoLabel(i.Index, i.Coef * bet * (i.dependLineCount ? count : 1));
            }
        }
    }
}
