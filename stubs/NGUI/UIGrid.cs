// Stand-in for NGUI's UIGrid: Reposition lays the active children out in sibling order as one
// column, cellHeight apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(0f, -cellHeight * row, child.localPosition.z);
            row++;
        }
    }
}
