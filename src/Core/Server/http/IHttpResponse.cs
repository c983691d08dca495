namespace Core.Server.http
{
    /// <summary>
    /// A finished response with the name and URI of the request that got it.
    /// </summary>
    public interface IHttpResponse
    {
        int GetStatusCode();

        string GetRequestName();

        string GetRequestUri();

        string GetBodyAsText();

        string GetDecodedText();

        byte[] GetBodyAsBinary();
    }
}
