/*
 * Lists slots, each with a string id and a full size stored as a long. ToString wraps both values
 * in square brackets.
 */
using System.Collections.Generic;

namespace UnitySlot
{
    public class SlotItemsList
    {
        public List<SlotItemInfo> Slots { get; set; }

        public class SlotItemInfo
        {
            public string SlotId { get; set; }

            public long SlotFullSize { get; set; }

            public override string ToString()
            {
                return $"<SlotId: [{SlotId}], SlotFullSize: [{SlotFullSize}]>";
            }
        }
    }
}
