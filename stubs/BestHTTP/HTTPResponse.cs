// Replacement for the BestHTTP plugin's HTTPResponse: the status code, body and cookies of a finished request.
namespace BestHTTP
{
    using System.Collections.Generic;
    using System.Text;
    using BestHTTP.Cookies;
    using UnityEngine;

    public class HTTPResponse
    {
        public HTTPResponse(int statusCode, byte[] data, List<Cookie> cookies)
        {
            StatusCode = statusCode;
            Data = data;
            Cookies = cookies;
        }

        public int StatusCode { get; private set; }

        public byte[] Data { get; private set; }

        public List<Cookie> Cookies { get; private set; }

        public string DataAsText
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }

        public Texture2D DataAsTexture2D
        {
            get
            {
                // Builds a new texture on every read; BestHTTP caches one.
                var texture = new Texture2D(0, 0);
                texture.LoadImage(Data);
                return texture;
            }
        }
    }
}
