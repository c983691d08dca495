/*
 * Holds an attribution payload whose snake_case JSON keys map to properties through JsonProperty.
 * The campaign value arrives Base64-encoded and is decoded on demand.
 */
using Newtonsoft.Json;

namespace Analytics.Data
{
    public class ConversionData
    {
        [JsonProperty(PropertyName = "click_time")]
        public string ClickTime { get; set; }

        [JsonProperty(PropertyName = "campaign")]
        public string Referrer { get; set; }

        [JsonProperty(PropertyName = "clickid")]
        public string ClickId { get; set; }

        [JsonProperty(PropertyName = "install_time")]
        public string InstallTime { get; set; }


        /// <summary>
        /// Decodes again on every read; the result is not cached.
        /// </summary>
        public string GetReferrer
        {
            get { return StringUtil.FromBase64(Referrer); }
        }

        public override string ToString()
        {
            // Shows both the encoded and the decoded referrer, so decoding problems are visible in
            // logs.
            return string.Format(
                "ConversionData => Click time {0}, encoded referrer: {1}, decoded referrer: {2}, click id: {3}, install time: {4}",
                ClickTime, Referrer, GetReferrer, ClickId, InstallTime);
        }
    }
}
