/*
 * Every frame, keeps the help animation object's active state matching whether the sprite renderer
 * is enabled.
 */
using UnityEngine;

public class InfoScreenAnimationHook : MonoBehaviour {

    [SerializeField]
    SpriteRenderer thisRenderer;

    [SerializeField]
    GameObject helpAnimation;

    void Update()
    {
        if(helpAnimation.activeSelf != thisRenderer.enabled)
            helpAnimation.SetActive(thisRenderer.enabled);
    }
}
