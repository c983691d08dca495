/*
 * Extends GameBaseResponse with the win value of a red-black double round.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    public class RedBlackDoubleResponse : GameBaseResponse
    {
        public RedBlackDoubleResponse()
        {
        }

        [JsonProperty(PropertyName = "win")]
        public int Win { get; set; }

        /// <summary>
        /// Only exactly 1 counts as a win; 0 or any other value gives false.
        /// </summary>
        public bool IsWin { get { return Win == 1; } }

        public override string ToString()
        {
            return string.Format("Balance: {0}, IsWin: {1}", Balance, Win);
        }
    }
}
