/*
 * Shows one demo cashier offer and keeps a single selection across offers through the
 * "deselectDemoCashierItem" event. Selecting an item clears every highlight, lights its own, and
 * stores its Id as the session's demo purchase item.
 */
using UnityEngine;

public class DemoCashierItemController : MonoBehaviour
{
	private DemoCashierItem Item;

	public GameObject Background;

	public GameObject SelectedCheckbox;

	public UILabel CoinsAmount;

	public UILabel Price;

	private void Start()
	{
		EventMessenger.Instance.AddListener("deselectDemoCashierItem", DeselectItem);
	}

	private void OnDestroy()
	{
		EventMessenger.Instance.RemoveListener("deselectDemoCashierItem", DeselectItem);
	}

	public void Init(bool selected, DemoCashierItem item)
	{
		Item = item;
		CoinsAmount.text = item.Coins;
		Price.text = item.Price;
		if (selected)
		{
			SelectItem();
		}
	}

	public void SelectItem()
	{
		if (EventMessenger.Instance.IsEventExist("deselectDemoCashierItem"))
		{
			// The broadcast runs before this item turns its highlight on, because this item
			// listens too and would otherwise clear its own selection.
			EventMessenger.Instance.Broadcast("deselectDemoCashierItem");
		}
		Background.SetActive(true);
		SelectedCheckbox.SetActive(true);
		Core.Server.SessionData.Instance.DemoPurchaseItem = Item.Id;
	}

	private void DeselectItem()
	{
		Background.SetActive(false);
		SelectedCheckbox.SetActive(false);
	}
}
