// Replacement for the BestHTTP plugin's HTTPManager: the one global setting that the game sets.
namespace BestHTTP
{
    using System;

    public static class HTTPManager
    {
        public static TimeSpan MaxConnectionIdleTime { get; set; }
    }
}
