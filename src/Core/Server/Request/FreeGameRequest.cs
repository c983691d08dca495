/*
 * A slot request fixed to the "freegame" action, with no extra parameters.
 */
namespace Core.Server.Request
{
    public class FreeGameRequest : SlotRequest
    {
        public FreeGameRequest()
            : base("freegame")
        {
        }
    }
}
