/*
 * Plays a free-spin sequence for each wild position in turn: an angel flies in from the respawn
 * point, turns the reel cell under it into the heart symbol and flies off toward the exit. Start
 * caches the world positions of the winning icons once, and Play reads that cache, so the icons
 * are expected to stay where they were at Start. Each position goes through a horizontal flight, a
 * descent, the symbol swap with a reel redraw, and a horizontal exit.
 */
using UnityEngine;
using System.Collections;
using UnitySlot;
using System.Collections.Generic;

public class CustomAngelAnimation : CustomSlotAnimation
{
    [SerializeField]
    private Transform angelParent;

    [SerializeField]
    private GameObject angel;
    [SerializeField]
    private GameObject angelWithHeart;

    [SerializeField]
    private WinningIcon[] winningIcons;
    private Vector3[] icons;

    [SerializeField]
    private Transform respawn;
    [SerializeField]
    private Transform exit;
    [SerializeField]
    private float speed;

    /// <summary>
    /// Symbol id written into the reel cell where the angel lands.
    /// </summary>
    [SerializeField]
    private int heartIndex = 10;

    private void Start()
    {
        icons = new Vector3[winningIcons.Length];
        for(int i = 0; i < winningIcons.Length; i++)
        {
            icons[i] = winningIcons[i].transform.position;
        }
    }

    public override IEnumerator Play()
    {
        var wildPositions = GameState.FreeGame.WildPositions;
        
        foreach (int wildPos in wildPositions)
        {
            SoundManager.Instance.Play("freespin:fly");
            angelParent.position = respawn.position;
            angelWithHeart.SetActive(true);
            // Wild positions are 1-based: position 1 reads icons[0].
            Vector3 iconPosition = icons[wildPos - 1];

            Vector3 targetPosition = iconPosition;
            targetPosition.y = respawn.position.y;
            float time = 0;
            // Duration is distance over speed. For example, respawn x 10, target x 4 and speed 2
            // give 3 seconds, and at time 1.5 Lerp's t is 0.5 and x is 7. A zero or negative
            // result skips the loop.
            float timeLimit = (respawn.position.x - targetPosition.x) / speed;
            while (time < timeLimit)
            {
                time += Time.deltaTime;
                angelParent.position = Vector3.Lerp(respawn.position, targetPosition, time / timeLimit);
                yield return new WaitForEndOfFrame();
            }

            time = 0;
            // The descent runs from the respawn height down to the icon, and x stays fixed because
            // both ends share it.
            timeLimit = (targetPosition.y - iconPosition.y) / speed;
            while (time < timeLimit)
            {
                time += Time.deltaTime;
                angelParent.position = Vector3.Lerp(targetPosition, iconPosition, time / timeLimit);
                yield return new WaitForEndOfFrame();
            }
            angelWithHeart.SetActive(false);
            angel.SetActive(true);

            GameState.CurrentGame.ReelSymbols[wildPos - 1] = heartIndex;
            CommonHelper.SlotController.SlotReelsManager.RedrawReels();
            yield return new WaitForSeconds(1.0f);


            time = 0;
            targetPosition = exit.position;
            targetPosition.y = iconPosition.y;
            timeLimit = (iconPosition.x - targetPosition.x) / speed;
            while (time < timeLimit)
            {
                time += Time.deltaTime;
                angelParent.position = Vector3.Lerp(iconPosition, targetPosition, time / timeLimit);
                yield return new WaitForEndOfFrame();
            }
            angel.SetActive(false);


            yield return new WaitForSeconds(2.0f);            
            SoundManager.Instance.Stop("freespin:fly");
        }
    }
}
