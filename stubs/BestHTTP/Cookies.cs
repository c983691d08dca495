// Replacement for the BestHTTP plugin's cookie classes: a cookie, and the jar that keeps the cookies
// servers set and sends them back with every request until it is cleared.
namespace BestHTTP.Cookies
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;

    public class Cookie
    {
        public Cookie(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }

    public static class CookieJar
    {
        /// <summary>
        /// The jar keeps one value per cookie name for every host and path, and drops each cookie's
        /// attributes after the first ';', unlike the library's jar, which matches cookies to a
        /// request's domain and path.
        /// </summary>
        private static readonly Dictionary<string, string> Jar = new Dictionary<string, string>();

        public static void Clear()
        {
            lock (Jar)
            {
                Jar.Clear();
            }
        }

        internal static string Get(List<Cookie> own)
        {
            lock (Jar)
            {
                var all = new Dictionary<string, string>(Jar);
                foreach (var cookie in own)
                {
                    all[cookie.Name] = cookie.Value;
                }
                return string.Join("; ", all.Select(c => c.Key + "=" + c.Value));
            }
        }

        internal static List<Cookie> FromResponse(HttpResponseMessage answer)
        {
            var cookies = new List<Cookie>();
            IEnumerable<string> values;
            if (answer.Headers.TryGetValues("Set-Cookie", out values))
            {
                foreach (var value in values)
                {
                    var pair = value.Split(';')[0];
                    var at = pair.IndexOf('=');
                    if (at > 0)
                    {
                        cookies.Add(new Cookie(pair.Substring(0, at).Trim(), pair.Substring(at + 1).Trim()));
                    }
                }
            }
            lock (Jar)
            {
                foreach (var cookie in cookies)
                {
                    Jar[cookie.Name] = cookie.Value;
                }
            }
            return cookies;
        }
    }
}
