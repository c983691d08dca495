// Stand-in for NGUI's UITable: Reposition stacks the active children in sibling order as one
// column, each as tall as its widget (if it has one).
using UnityEngine;

public class UITable : MonoBehaviour
{
    public void Reposition()
    {
        float y = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            UIWidget widget = child.GetComponent<UIWidget>();
            float height = widget != null ? widget.height : 0f;
            child.localPosition = new Vector3(0f, y - height * 0.5f, child.localPosition.z);
            y -= height;
        }
    }
}
