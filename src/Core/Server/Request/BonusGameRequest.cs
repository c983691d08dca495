/*
 * A slot request whose action string is supplied by the caller.
 */
namespace Core.Server.Request
{
    public class BonusGameRequest : SlotRequest
    {
        public BonusGameRequest(string action)
            : base(action)
        {
        }
    }
}
