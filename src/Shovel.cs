/*
 * Each frame, shows the sprite only while TotalBet is at least SessionData LifeBet, the same rule
 * BonusController uses for its shovel.
 */
using UnitySlot;
using UnityEngine;
using Core.Server;

public class Shovel : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    private void Start()
    {
        this.spriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        this.spriteRenderer.enabled = GameState.CurrentGame.TotalBet >= SessionData.Instance.LifeBet;
    }
}
