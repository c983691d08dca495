namespace Core.Server.http
{
    /// <summary>
    /// Get is the default, so a request that never sets its method is a GET.
    /// </summary>
    public enum RequestMethod
    {
        Get,
        Post,
        Put,
        Delete
    }
}
