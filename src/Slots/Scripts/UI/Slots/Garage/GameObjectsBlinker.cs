using UnityEngine;

namespace Slots.Scripts.UI.Slots.Garage
{
    /// <summary>
    /// Swaps two objects on a fixed period: blinkShow is on while blinkHide is off, and the other
    /// way round.
    /// </summary>
    public class GameObjectsBlinker : MonoBehaviour
    {
        [SerializeField] private GameObject blinkShow;       // надпись "ВЫ ВЫИГРАЛИ"
        [SerializeField] private GameObject blinkHide;       // Texte "DAS GEGNER GEWONNEN"
 
        private float timer;                        // Таймер
 
        [SerializeField] private bool defaultEnableFirst = true;         // Блинкер за последнего игрока изначально зажжен, или нет
        [SerializeField] private float blinkTime = 0.5f;

        private void Start()
        {
            Play();
        }
 
        // простая реализация мигания объекта
        private bool nowEnableFlag = true;

        private void Update()
        {
            // A timer of zero means stopped; Stop sets it to zero and Play sets it to Time.time.
            if (timer == 0) return;

            if (Time.time - timer >= blinkTime)
            {
                // The timer restarts from now instead of adding blinkTime, so a slow frame pushes
                // later flips back rather than catching up.
                timer = Time.time;

                Show(!nowEnableFlag);
            }
        }

        public void Stop()
        {
            // Stop leaves the objects in the default state, not in whatever phase the blink was
            // in.
            Show(defaultEnableFirst);

            timer = 0;
        }

        public void Play()
        {
            Show(defaultEnableFirst);   // первый раз мигает на основе заданного значения по умолчанию

            timer = Time.time;
        }

        private void Show(bool flag)
        {
            nowEnableFlag = flag;

            if (blinkShow != null)
            {
                blinkShow.SetActive(nowEnableFlag);
            }

            if (blinkHide != null)
            {
                blinkHide.SetActive(!nowEnableFlag);
            }
        }

    }
}
