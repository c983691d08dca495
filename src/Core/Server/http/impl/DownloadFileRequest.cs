/*
 * Describes a download of one absolute URL with no form parameters. HttpClient sends it like any
 * other IHttpRequest, and BaseResponseHandler recognises its ClassName so it skips logging the
 * body.
 */
namespace Core.Server.http.impl
{
    using System;
    using System.Collections.Generic;
    using Core.Server.Request;

    public class DownloadFileRequest : IHttpRequest
    {
        public DownloadFileRequest(string url)
        {
            // Uri throws UriFormatException when the string is relative or malformed.
            RequestUri = new Uri(url);
        }

        public Uri RequestUri { get; private set; }

        /// <summary>
        /// Never assigned here, so it stays null and HttpClient adds no form fields.
        /// </summary>
        public IList<HttpRequestParam> RequestParams { get; private set; }

        /// <summary>
        /// Never assigned here, so it keeps the enum's default value, and that value must be one
        /// FromRequestType maps.
        /// </summary>
        public RequestMethod RequestMethod { get; private set; }

        public IList<Cookies> Cookies { get; set; }

        public IDictionary<string, string> Headers { get; set; }

        public short? TimeOut { get; set; }

        public short? ConnectionTimeOut { get; set; }

        public string ClassName
        {
            get
            {
                // Must match the literal that BaseResponseHandler.OnRequestFinished compares
                // against to skip body logging.
                return "DownloadFileRequest";
            }
        }

        public override string ToString()
        {
            return string.Format(
                "URL {0}: [{1}], Cookies: {2}"+'\n'+", ConnectionTimeOut: {3}"+'\n'+", TimeOut: {4}"+'\n'+", Headers: {5}"+'\n'+"",
                RequestMethod,
                RequestUri,  
                Cookies, 
                ConnectionTimeOut,
                TimeOut,
                StringUtil.Dic2Str(Headers));
        }
    }
}
