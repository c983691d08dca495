/*
 * Plays a level-up effect. StartChangeLevelAnimation clears the flags, collapses the object to
 * zero width and runs an iTween scale to full size, whose oncomplete calls ShowBlick by name to
 * play the blick animation once and collapse the stripe again. Callers poll IsNewLevelAnimateEnd,
 * which turns true once the stripe has finished and the blick is no longer playing.
 */
using UnityEngine;

public class NewLevelAnimation : MonoBehaviour
{
    public UI2DSpriteAnimation blickAnimation;
    public float speed;

    private bool isAnimatedStripeEnded = false;
    private bool isAnimatedBlickEnded = false;

    void Update()
    {
        // Recomputed every frame, so the blick flag becomes true as soon as the animation stops or
        // when there is none; only the stripe flag holds completion back.
        if (blickAnimation != null && blickAnimation.isPlaying) 
        {
            isAnimatedBlickEnded = false;
        }
        else
        {
            isAnimatedBlickEnded = true;
        }
    }

    private void SetStartScale()
    {
        transform.localScale = new Vector3(0.0f, 1.0f, 1.0f); //Стартовые настройки
    }

    private void SetStartState()
    {
        ClearAnimationState();
        SetStartScale();
        gameObject.SetActive(true);
        if (blickAnimation != null)
	    {
		    blickAnimation.transform.gameObject.SetActive(false);
	    }
    }

    public void StartChangeLevelAnimation()
    {
        LogUtil.D(this, "StartChangeLevelAnimation");
        SetStartState();
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", speed, "oncomplete", "ShowBlick")); //Старт анимации
    }

    private void ShowBlick() //Показ анимации Блика
    {
        isAnimatedStripeEnded = true;
        if (blickAnimation != null)
	    {
		    isAnimatedBlickEnded = false;
		    blickAnimation.transform.gameObject.SetActive(true);
		    blickAnimation.enabled = true; //Старт анимации блика
            blickAnimation.loop = false;
            blickAnimation.ResetToBeginning();
		    blickAnimation.Play(); //Проигрывание кадров анимации
	    }
	    else
	    {
		    isAnimatedBlickEnded = true;
	    }
        SetStartScale(); //Сброс прогресса до исходной точки
    }

    public bool IsNewLevelAnimateEnd()
    {
        return isAnimatedStripeEnded && isAnimatedBlickEnded;
    }

    public void ClearAnimationState()
    {
        isAnimatedStripeEnded = false;
        isAnimatedBlickEnded = false;
    }
}
