/*
 * Holds a serializable slot state made of a bet index, a line count and symbol ids. The symbols
 * list starts empty.
 */
namespace UnitySlot
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    [Serializable]
    public class SlotStateInfo
    {
        [SerializeField]
        public int betIndex;

        [SerializeField]
        public int lines;

        [SerializeField]
        public List<int> symbols = new List<int>();

        public SlotStateInfo()
        {
        }
    }
}
