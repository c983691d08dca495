// Stand-in for NGUI's UICenterOnChild: CenterOn records the centred object and springs the
// enclosing panel so that object sits in the middle of the panel's view.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public GameObject centeredObject;

    /// <summary>
    /// This stub only registers itself with the scroll view; NGUI's UICenterOnChild also recenters
    /// on the nearest child when enabled.
    /// </summary>
    private void OnEnable()
    {
        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (scrollView != null)
        {
            scrollView.centerOnChild = this;
        }
    }

    public void CenterOn(Transform target)
    {
        centeredObject = target != null ? target.gameObject : null;
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (target == null || panel == null)
        {
            return;
        }
        Transform panelTransform = panel.cachedTransform;
        Vector3 inPanel = panelTransform.InverseTransformPoint(target.position);
        float dx = inPanel.x - panel.clipOffset.x;
        float dy = inPanel.y - panel.clipOffset.y;
        UIScrollView scrollView = panel.GetComponent<UIScrollView>();
        if (scrollView != null)
        {
            dx = scrollView.canMoveHorizontally ? dx : 0f;
            dy = scrollView.canMoveVertically ? dy : 0f;
        }
        Vector3 pos = panelTransform.localPosition;
        SpringPanel.Begin(panel.cachedGameObject, new Vector3(pos.x - dx, pos.y - dy, pos.z), springStrength);
    }
}
