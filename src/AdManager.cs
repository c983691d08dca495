/// <summary>
/// Controller with no members of its own beyond what BaseController provides.
/// </summary>
public class AdManager : BaseController
{

}
