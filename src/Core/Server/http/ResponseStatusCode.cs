namespace Core.Server.http
{
    /// <summary>
    /// HTTP status codes that the response handlers switch on.
    /// </summary>
    public static class ResponseStatusCode
    {
        public const int HTTP200 = 200;

        public const int HTTP304 = 304;

        public const int HTTP403 = 403;

        public const int HTTP404 = 404;

        public const int HTTP500 = 500;
    }
}
