/*
 * Shifts and scales the main texture of the sprite's shared material, tiling it by the given
 * offset and scale. Start caches the SpriteRenderer and applies the serialized values; after that,
 * setting Offset or Scale reapplies at once.
 */
namespace Slots.Scripts.UI.Slots.Dolphins
{
    using UnityEngine;

    /// <summary>
    /// Фрактальная заливка Sprite сдвигом и масштабированием
    /// </summary>
    public class SpriteTail : MonoBehaviour
    {
        private SpriteRenderer sprite;

        [SerializeField]
        private Vector2 offset = Vector2.zero;

        [SerializeField]
        private Vector2 scale = Vector2.one;

        public Vector2 Offset
        {
            get
            {
                return this.offset;
            }

            set
            {
                this.offset = value;
                this.Apply();
            }
        }

        public Vector2 Scale
        {
            get
            {
                return this.scale;
            }

            set
            {
                this.scale = value;
                this.Apply();
            }
        }

        private void Start()
        {
            this.sprite = this.GetComponent<SpriteRenderer>();
            this.Apply();
        }

        /// <summary>
        /// Does nothing until Start has cached the renderer, so values set earlier take effect in
        /// Start. The change goes to sharedMaterial, which every renderer using that material sees.
        /// </summary>
        private void Apply()
        {
            if (this.sprite != null && this.sprite.material != null)
            {
                this.sprite.gameObject.GetComponent<Renderer>().sharedMaterial.mainTextureOffset = this.offset;
                this.sprite.gameObject.GetComponent<Renderer>().sharedMaterial.mainTextureScale = this.scale;
            }
        }
    }
}
