/*
 * Turns on the first Lines indicator objects and turns off the rest, after a max bet or lines
 * message and two end-of-frame waits after each enable.
 */
using System.Collections;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public class LineNumController : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] linesPl;

        private void OnEnable()
        {
            StartCoroutine(PostEnable());
        }

        private IEnumerator PostEnable()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            LinesMessage();
        }

        private void MaxBetMessage()
        {
            LinesMessage();
        }

        private void LinesMessage()
        {
            for(var i=0;i < linesPl.Length;i++)
            {
                linesPl[i].SetActive(i < GameState.CurrentGame.Lines);
            }
        }
    }
}
