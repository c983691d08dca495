/*
 * Holds one immutable name/value cookie pair. HttpClient copies these into BestHTTP cookie objects
 * before sending, and HttpResponse builds them from the cookies of a library response.
 */
namespace Core.Server.http
{
    using Core.Server.http.impl;

    using Newtonsoft.Json.Linq;

    public sealed class Cookies
    {
        private readonly string _name;

        private readonly string _value;

        public Cookies(string name, string value)
        {
            this._name = name;
            this._value = value;
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }

        public string Value
        {
            get
            {
                return this._value;
            }
        }

        public override string ToString()
        {
            return string.Format("Name: {0}, Value: {1}", this.Name, this.Value);
        }
    }
}
