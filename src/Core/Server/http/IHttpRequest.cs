namespace Core.Server.http
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// What a client needs to send one request. TimeOut and ConnectionTimeOut are in seconds.
    /// </summary>
    public interface IHttpRequest
    {
        string ClassName { get; }

        Uri RequestUri { get; }

        IList<HttpRequestParam> RequestParams { get; }

        RequestMethod RequestMethod { get; }

        IList<Cookies> Cookies { get; set; }

        IDictionary<string, string> Headers { get; set; }

        short? TimeOut { get; set; }

        short? ConnectionTimeOut { get; set; }
    }
}
