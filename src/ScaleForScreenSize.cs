using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the scale is also applied while the scene is open in the editor.
/// </summary>
[ExecuteInEditMode]
public class ScaleForScreenSize : MonoBehaviour {
    /// <summary>
    /// Ширина экрана.
    /// </summary>
    private float screenWidth;
    /// <summary>
    /// Высота экрана.
    /// </summary>
    private float screenHeight;
    /// <summary>
    /// Обычный масштаб.
    /// </summary>
    private float normalScale = 1.0f;
    /// <summary>
    /// Масштаб для устройств со средними экранами.
    /// </summary>
    private float middleScale = 1.2f;
    /// <summary>
    /// Масштаб для устройств с большими экранами.
    /// </summary>
    private float bigScale = 1.3f;
    /// <summary>
    /// Граница соотношения сторон экрана, начиная с которой применяется большой масштаб.
    /// </summary>
    private float screenSizeLimit = 1.7f;
    /// <summary>
    /// Соотношение сторон экрана iphone 4/4s.
    /// </summary>
    private float screenRatioIpnone4 = 1.5f;
    // Use this for initialization
    void Start () {
        SetScale();
    }
    // Update is called once per frame
    void Update () {
        // Only a width change triggers rescaling; a height-only change keeps the previous scale.
        if (screenWidth != Screen.width) {
            SetScale();
        }
    }

    /// <summary>
    /// Picks one uniform scale from the width-to-height ratio. For example, 1136x640 gives 1.775,
    /// which is at least 1.7, so 1.3. 960x640 gives exactly 1.5, so 1.2. 1024x768 gives about 1.33,
    /// so 1.0.
    /// </summary>
    void SetScale() {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        // Portrait screens give a ratio below 1.5 and always get the normal scale.
        float screenRatio = screenWidth / screenHeight;
        if (screenRatio >= screenSizeLimit) {
            gameObject.transform.localScale = new Vector3(bigScale, bigScale, bigScale);
        } else if (screenRatio < screenSizeLimit && screenRatio >= screenRatioIpnone4) {
            gameObject.transform.localScale = new Vector3(middleScale, middleScale, middleScale);
        } else {
            gameObject.transform.localScale = new Vector3(normalScale, normalScale, normalScale);
        }
    }
}
