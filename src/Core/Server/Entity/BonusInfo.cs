/*
 * Holds one bonus's popup configuration: interval, title, messages, sum, pay type, image URLs and
 * per-image sums. It is either built empty or read from a JSON object. PrepareRandomImageUrl picks
 * one image URL and keeps it in Url. GetBonusSum then uses the file name at the end of that Url to
 * look up an image-specific sum, falling back to Sum, so Url has to be prepared first.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Core.Server.Entity
{
    public class BonusInfo : BaseBonusInfo
    {
        public BonusInfo()
        {
            Name = string.Empty;
            Interval = 0L;
            Title = string.Empty;
            Sum = 0;
            PayType = string.Empty;
            Messages = new List<string>();
            ImageUrls = new List<string>();
            Sums = new Dictionary<string, int>();
        }

        public BonusInfo(string name, JObject o)
        {
            Name = name;
            Interval = JsonUtil.GetInt(o, "interval");
            Title = JsonUtil.GetString(o, "title");
            Messages = JsonUtil.JarrayToList<string>(o, "messages");
            Sum = (int) JsonUtil.GetInt(o, "sum");
            PayType = JsonUtil.GetString(o, "payType");
            ImageUrls = JsonUtil.JarrayToList<string>(o, "imageUrls");
            Sums = new Dictionary<string, int>();
            var jsums = JsonUtil.GetJObject(o, "sums");
            if (jsums != null)
            {
                // Keys of 'sums' are matched against image file names by GetBonusSum; without that
                // object Sums stays empty.
                Sums = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, int>>(jsums.ToString());
            }
        }

        public string Url { get; set; }

        public Texture2D Image { get; set; }

        public string GetRandomMessage()
        {
            string msg = string.Empty;
            if (Messages != null && Messages.Count > 0)
            {
                // Next(Count) returns 0 to Count - 1, so any message can be picked; with no
                // messages the result is an empty string.
                int idx = new System.Random().Next(Messages.Count);
                msg = Messages[idx];
            }
            return msg;
        }

        public string PrepareRandomImageUrl(string additionalName = "")
        {
            string url = string.Empty;
            if (ImageUrls != null && ImageUrls.Count > 0)
            {
                int idx = new System.Random().Next(ImageUrls.Count);
                url = ImageUrls[idx];
            }
            // The result is kept in Url so GetBonusSum can later match its file name.
            Url = additionalName.Equals(string.IsNullOrEmpty(additionalName)) ? url : string.Format(url, additionalName);
            return Url;
        }

        public int GetBonusSum()
        {
            // Takes the text after the last '/', e.g. '.../promo/a1.png' gives 'a1.png'; with no
            // '/', LastIndexOf returns -1 and the whole Url is used.
            string imageName = Url.Substring(Url.LastIndexOf("/") + 1);
            var hasName = Sums.ContainsKey(imageName);
            return hasName ? Sums[imageName] : Sum;
        }

        public override string ToString()
        {
            return string.Format("Name: {0}, Interval: {1}, Title: {2}, Sum: {3}, PayType: {4}, RandomMessage: {5}", Name, Interval, Title, Sum, PayType, GetRandomMessage());
        }
    }
}
