using UnityEngine;

namespace Sharky
{
    public class LineScore : MonoBehaviour
    {
        //фрейм выигрышной линии
        [SerializeField]
        private UI2DSprite frameRenderer;

        //количество выигрыша на выигрышной линии
        [SerializeField]
        private UILabel label;

        /// <summary>
        /// Устанавливает результат вывода
        /// </summary>
        /// <param name="frame">фрейм</param>
        /// <param name="text">количество выигрыша</param>
        /// <param name="target">объект, над которым размещается результат</param>
        public void Set(Sprite frame, string text, Transform target)
        {
            Vector3 pos = target.localPosition;
            // Поднимает результат на 0.5 над центром целевого объекта.
            pos.y += 0.5f;
            transform.localPosition = pos;

            label.text = text;
            frameRenderer.sprite2D = frame;
        }
    }
}
