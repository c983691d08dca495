namespace Core.Server.http
{
    using System;

    /// <summary>
    /// Receives the one outcome of a sent request.
    /// </summary>
    public interface IResponseHandler
    {
        void OnRequestFinished(IHttpResponse response);

        void OnRequestUrlFinished(IHttpResponse response, string url);

        void OnError(Exception e);

        void OnConnectionTimedOut();
    }
}
