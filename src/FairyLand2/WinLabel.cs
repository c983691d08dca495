/*
 * Floating coefficient label. Show sets the coefficient text and an xBet variant, activates the
 * object and starts Animate. Animate slides the label toward target, then drifts it around target
 * in an endless loop until OnDisable stops it.
 */
using System.Collections;
using UnityEngine;
using UnitySlot;

namespace FairyLand2
{
    public class WinLabel : MonoBehaviour
	{
        [SerializeField] private UILabel xbet;
        [SerializeField] private UILabel coef;
        [SerializeField] private Vector3 from;
        [SerializeField] private Vector3 target;
        [SerializeField] private Vector2 maxSwim;

        public void OnDisable()
	    {
	        StopAllCoroutines();
	    }

		public void Show(string scoef)
        {
            coef.text = scoef;
            xbet.text = scoef + "xBet";
            xbet.gameObject.SetActive(false);
            coef.gameObject.SetActive(false);
            gameObject.SetActive(true);
            StartCoroutine(Animate());
        }

        IEnumerator Animate()
        {
            SoundManager.Instance.Play("bonus:showwin");
            
            var time = 0.5f;
		    var animateTime = 0f;
            coef.gameObject.SetActive(true);
            coef.transform.localPosition = from;
		    // With time 0.5 the slide lasts about 0.25 s, and Lerp reaches about t = 0.5, roughly
		    // halfway from from to target.
		    while(animateTime < time/2)
		    {
		        yield return new WaitForEndOfFrame();
		        animateTime += Time.deltaTime;                
		        coef.transform.localPosition = Vector3.Lerp(from, target, animateTime/time);
            }            

            var sign = 1;
            time = 0.7f;
            while (true)
            {
                animateTime = 0;
                // Flipping sign on each leg puts the random offset, up to maxSwim, alternately
                // above-right and below-left of target; each leg runs 0.7 s from the label's
                // current spot.
                sign *= -1;                
                Vector2 swim = target + new Vector3(Random.Range(0, maxSwim.x), Random.Range(0, maxSwim.y), 0) * sign;
			    var current = coef.transform.localPosition;
			    while(animateTime < time)
			    {                    
			        yield return new WaitForEndOfFrame();
			        animateTime += Time.deltaTime;
			        coef.transform.localPosition = Vector3.Lerp(current, swim, animateTime / time);
			    }
            }
        }
	}
}
