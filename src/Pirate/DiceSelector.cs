using UnityEngine;

/// <summary>
/// Контроллер кости выбора бонусов
/// </summary>
namespace Pirate
{
public class DiceSelector : MonoBehaviour
{
    /// <summary>
    /// Plays the dice sound, likely driven by an animation event.
    /// </summary>
    public void PlayDiceSound()
    {
        UnitySlot.SoundManager.Instance.Play("bonus:barrel:dice");
    }
}
}
