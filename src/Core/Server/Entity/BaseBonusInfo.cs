/*
 * Holds one bonus's settings. Only subclasses can assign them through the protected setters, while
 * Sum stays publicly writable.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Entity
{
    [Serializable]
    public class BaseBonusInfo
    {
        public string Name { get; protected set; }
        public long Interval { get; protected set; }
        public string Title { get; protected set; }
        public string PayType { get; protected set; }
        public List<string> Messages { get; protected set; }
        public List<string> ImageUrls { get; protected set; }
        public IDictionary<string, int> Sums { get; protected set; }
        public int Sum { get; set; }

        public override string ToString()
        {
            // Leaves Messages, ImageUrls and Sums out of the text. Null strings render as empty.
            return $"[name={Name}, interval={Interval}, title={Title}, sum={Sum}, payType={PayType}]";
        }
    }
}
