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

        private bool playing;
 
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
            // Stop clears playing and Play sets it, with the timer at Time.time.
            if (!playing) return;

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
            playing = false;
        }

        public void Play()
        {
            Show(defaultEnableFirst);   // первый раз мигает на основе заданного значения по умолчанию

            timer = Time.time;
            playing = true;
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
