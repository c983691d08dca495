/*
 * Holds one immutable form field and converts int and double values to text at construction, so
 * HttpClient can add every parameter as a string field.
 */
namespace Core.Server.http
{
    using System;

    public sealed class HttpRequestParam
    {
        public HttpRequestParam(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public HttpRequestParam(string name, int value)
        {
            this.Name = name;
            this.Value = Convert.ToString(value);
        }

        public HttpRequestParam(string name, double value)
        {
            this.Name = name;
            this.Value = NumberUtil.FormatDouble(value);
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        /// <summary>
        /// True only when both name and value are non-null and non-empty, so a parameter whose
        /// value is "" counts as empty.
        /// </summary>
        public bool NotEmpty()
        {
            return !string.IsNullOrEmpty(this.Name) && !string.IsNullOrEmpty(this.Value);
        }

        public override string ToString()
        {
            // Produces name=value with no URL encoding, and HttpRequest.RequestParamsToStr joins
            // these with "&".
            return string.Format("{0}={1}", this.Name, this.Value);
        }
    }
}
