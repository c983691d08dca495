/*
 * Controls one winning-symbol overlay. It plays win, tunnel or free-game clips on an animation
 * player, and places a background tail from the row and column read from the object's name.
 * ShowFrame raises the sorting orders to 11 and 12 to draw the icon over the frame layer;
 * HideFrame restores 1 and 2, and Hide also stops the animation and deactivates the object.
 */
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public class WinningIcon : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer frameRenderer;
        [SerializeField] private SlotAnimationPlayer iconAnimationPlayer;
        [SerializeField] private SpriteTail        back;
        [SerializeField] private SpriteRenderer    icon;

        public void PlayWinClip(int symbol)
        {
            gameObject.SetActive(true);
            // A clip that is already playing is left running, so repeated win calls don't restart
            // it.
            if (iconAnimationPlayer.Animate)
                return;

            iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
        }

        public void PlayTunnelClip()
        {
            gameObject.SetActive(true);
            iconAnimationPlayer.TryPlayClip("tunnel");
        }

        public void Show()
        {
            icon.enabled = true;
            back.gameObject.SetActive(true);
            // Takes the three characters before the last one: a name such as "Icon(1:4)" gives
            // "1:4", which is row 1 and column 4; a failed parse leaves 0.
            var pos = name.Substring(name.Length - 4, 3);
            var coordIndexes = pos.Split(':');

            var index1 = 0;
            int.TryParse(coordIndexes[0], out index1);
            var index2 = 0;
            int.TryParse(coordIndexes[1], out index2);

            const float iconWidth = 0.151515f;
            const float iconHeight = 0.25641f;
            var offset = Vector2.one;
            // Offsets are fractions of the icon size. Column 3 gives x = 0.5*0.151515 +
            // 1.15*3*0.151515 ≈ 0.598, and row 2 gives y = 0.45*0.25641 ≈ 0.115, because rows
            // count down from 2.
            offset.x = 0.5f*iconWidth + 1.15f*index2*iconWidth;
            offset.y = 0.45f*iconHeight + (2 - index1)*iconHeight;
            var scale = new Vector2(iconWidth, iconHeight);
            back.Offset = offset;
            back.Scale = scale;
        }

        public void PlayFreeGameClip(int symbol)
        {
            gameObject.SetActive(true);
            iconAnimationPlayer.TryPlayClip(symbol + ":freegame");
            // Free-game clips replace the static icon, so the icon and its tail are hidden.
            icon.enabled = false;
            back.gameObject.SetActive(false);
        }

        public void ShowFrame(Sprite frame)
        {
            gameObject.SetActive(true);
            frameRenderer.sprite = frame;
            back.GetComponent<Renderer>().sortingOrder = 11;
            icon.sortingOrder = 12;            
        }

        public void HideFrame()
        {
            frameRenderer.sprite = null;
            back.GetComponent<Renderer>().sortingOrder = 1;
            icon.sortingOrder = 2;  
        }

        public void Hide()
        {
            HideFrame();
            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
            gameObject.SetActive(false);
        }
    }
}
