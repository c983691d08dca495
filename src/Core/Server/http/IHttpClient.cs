namespace Core.Server.http
{
    using BestHTTP;

    /// <summary>
    /// Sends an IHttpRequest and reports its outcome to the response handler.
    /// </summary>
    public interface IHttpClient
    {
        void SendRequest(IHttpRequest request, IResponseHandler responseHandler);

        void SendRequestWithUrl(bool sendUrl, IHttpRequest request, IResponseHandler responseHandler, OnDownloadProgressDelegate progressDelegate = null);
    }
}
