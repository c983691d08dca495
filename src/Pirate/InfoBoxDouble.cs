using UnityEngine;

namespace Pirate
{
public class InfoBoxDouble : MonoBehaviour {

    /// <summary>
    /// Пустой спрайт
    /// </summary>
    [SerializeField]
    Sprite emptySprite;

    /// <summary>
    /// Массив спрайтов. Первые 10 - цифры от 0 до 9.
    /// Далее - общеиспользуемые знаки разделения и валюты
    /// </summary>
    [SerializeField]
    Sprite[] numSprites;

    /// <summary>
    /// Массив сеттеров спрайтов
    /// </summary>
    [SerializeField]
    UI2DSprite[] spriteFields;

    /// <summary>
    /// Объект информационного окна множителя
    /// </summary>
    [SerializeField]
    GameObject infoBox;
	
    /// <summary>
    /// Отвечает за форматирование числа и преобразование его в спрайты
    /// </summary>
    [SerializeField]
    UnitySlot.SpriteNumber sn = null;

	void Start () {
        ResetState();
    }

    public void DoubleNextStepMessage()
    {
        // The offer shown is twice the current total win: a win of 150 shows 300.
        ShowDouble(UnitySlot.GameState.CurrentGame.TotalWinScore * 2);        
    }

    public void ChoiceIsMade()
    {
        infoBox.SetActive(false);
    }

    public void ShowDouble(double value)
    {
        ResetState();
        SetDoubleValue(value);
        infoBox.SetActive(true);
    }

    private void SetDoubleValue(double value)
    {
        sn.Value = value;
        // The sprite number is formatted differently when the session is not in USD.
        sn.SetFormat(!Core.Server.SessionData.Instance.IsUSD);
    }

    private void ResetState()
    {
        // Despite its name this shows the info box; ShowDouble relies on that to make it visible.
        infoBox.SetActive(true);
    }
}
}
