/// <summary>
/// Plain data for one demo cashier offer: its id, coins and price text.
/// </summary>
public class DemoCashierItem
{
	public string Id { get; set; }

	public string Coins { get; set; }

	public string Price { get; set; }
}
