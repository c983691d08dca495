/*
 * Builds the slot carousel from SessionData.SlotList and keeps one selected index in sync with it.
 * Start finds scene objects by name, sorts the list by Order, sizes the drag collider and starts
 * FillSlotsGrid. That coroutine spawns one tile, and optionally one radio selector, per slot,
 * subscribes each tile to Refreshed and restores the saved selection. Selection changes go through
 * SetCurrentPosition, which raises Refreshed and then updates the arrows, counter, selectors and
 * the selected tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.Server;
using Core.Server.http.impl;
using UnitySlot;
using UnityEngine;

public class SlotsList : MonoBehaviour {
	#region Serialized props
	public bool showSlotPosition = false;
	public bool showSlotRadioSelector = false;
	#endregion
	
	#region Private props
	private List<SlotInfo> slotsInfo;
	private List<GameObject> slotRadioSelectors;

	private UIScrollView _rootScrollView;
	private GameObject _rootGrid = null;
	private GameObject _prevSlotControl;
	private GameObject _nextSlotControl;
	private UILabel _selectedSlotPosition;
	private GameObject _slotRadioSelectorContainer;
	
	/// <summary>
	/// Index into slots; the arrow controls are disabled at both ends so NextSlot and PreviousSlot
	/// stay within 0 to Count-1.
	/// </summary>
	private int currentPosition = 0;
	/// <summary>
	/// Passed as the sound flag of Refreshed; it is false while the saved selection is restored so
	/// startup centering is silent.
	/// </summary>
	private bool _UseSoundSwitch = false;
	private bool swipeControlEnabled = true;
	private bool touched;

	#endregion

	#region Public props
	public List<GameObject> slots;
	public GameObject SlotItemPrefab;
	public GameObject SlotRadioSelectorPrefab;
	#endregion
	
	/// <summary>
	/// The empty default handler lets Refreshed be raised before any tile subscribes.
	/// </summary>
	public event SlotRefreshItemDelegate Refreshed = (a, b) => { };

	void Start() {
		LogUtil.D(string.Format("[SlotsList] swipeControlEnabled [{0}], touched [{1}]", swipeControlEnabled, touched));
		_rootGrid = GameObject.Find("Grid");
		_rootScrollView = GetComponent<UIScrollView>();

		_prevSlotControl = GameObject.Find("LeftControl");
		_nextSlotControl = GameObject.Find("RightControl");

		// Num of slot position
		var slotPositionObject = GameObject.Find("SlotPosition");
		if (slotPositionObject != null) {
			slotPositionObject.SetActive(showSlotPosition);
			if ((bool)slotPositionObject && showSlotPosition)
				_selectedSlotPosition = slotPositionObject.GetComponent<UILabel>();
		}

		// Slots radio-selectors
		if (showSlotRadioSelector && (bool)SlotRadioSelectorPrefab) {
			_slotRadioSelectorContainer = GameObject.Find("SlotRadioSelectorContainer");
			slotRadioSelectors = new List<GameObject>();
		}
		
		slots = new List<GameObject>();

		slotsInfo = SessionData.Instance.SlotList;
		
		LogUtil.D(this, string.Format("[SlotList] Load saved list, contain  => [{0}] slots", slotsInfo != null ? slotsInfo.Count : 0));
		// Sort runs inside the null check below, so a null list is skipped.
		
		if (slotsInfo != null) {
			slotsInfo.Sort(SortByOrder);
			StartCoroutine(FillSlotsGrid());
		}
		
		var box = GetComponent<BoxCollider>();
		if (box != null && _rootGrid != null) {
			var grid = _rootGrid.GetComponent<UIGrid>();
			
			// The collider spans one cell more than the slot count and is shifted left by 400,
			// e.g. cellWidth 300 and 4 slots give width 1500 and center x 350; the height term
			// works out to 20.
			float boxWidth = grid.cellWidth * ((slotsInfo != null ? slotsInfo.Count : 0) + 1);
			float boxHeight = grid.cellHeight + 20 - grid.cellHeight;

			box.center = new Vector3(boxWidth / 2 - 400, boxHeight, 1);
			box.size = new Vector3(boxWidth, grid.cellHeight, 1);

		} else {
            LogUtil.D(this, "Slot scroll view must contain collider and grid");
		}
	}

	private static int SortByLevel(SlotInfo si1, SlotInfo si2) {
		return si1.MinLevel.CompareTo(si2.MinLevel);
	}

	private static int SortByOrder(SlotInfo si1, SlotInfo si2) {
		return si1.Order.CompareTo(si2.Order);
	}

	private IEnumerator FillSlotsGrid() {

		// The grid stays hidden while children are added and laid out, and is shown only after
		// Reposition.
		_rootGrid.SetActive(false);

		int index = 0;
		
		foreach (var si in slotsInfo) {
			GameObject slot = NGUITools.AddChild(_rootGrid, SlotItemPrefab);
			slot.GetComponent<SlotItemCenterOnClick>().ItemIndex = index;
			slot.GetComponent<SlotItemCenterOnClick>().Item = slot;
			var actions = slot.GetComponent<SlotItemActions>();
			actions.SlotInfo = si;
			
			Refreshed += actions.OnRefresh;
			
			slot.SetActive(true);
			// Tiles are named by slot Id so a saved "selectedSlotId" can be matched below.
			slot.name = si.Id;

			slots.Add(slot);

			if ((bool)SlotRadioSelectorPrefab && (bool)_slotRadioSelectorContainer) {
				GameObject slotRadioSelector = NGUITools.AddChild(_slotRadioSelectorContainer, SlotRadioSelectorPrefab);
				slotRadioSelector.GetComponent<SlotItemCenterOnClick>().ItemIndex = index;
				slotRadioSelector.GetComponent<SlotItemCenterOnClick>().Item = slot;
				slotRadioSelector.name = si.Id;

				slotRadioSelectors.Add(slotRadioSelector);
			}

			index++;
		}

		// The end-of-frame waits split adding children, repositioning, showing and selecting
		// across separate frames.
		yield return new WaitForEndOfFrame();
		_rootGrid.GetComponent<UIGrid>().Reposition();
		if ((bool)_slotRadioSelectorContainer)
			_slotRadioSelectorContainer.GetComponent<UIGrid>().Reposition();

		yield return new WaitForEndOfFrame();
		_rootGrid.SetActive(true);
		
		var lastSlotIndex = GamePrefs.GetInt("selectedSlotIndex", 0);
		// A saved index outside the current list, e.g. 7 when there are 5 slots, falls back to 0.
		if (lastSlotIndex < 0 || lastSlotIndex >= slots.Count)
			lastSlotIndex = 0;
		var requiredSlotId = GamePrefs.GetString("selectedSlotId", string.Empty);

		if (!string.IsNullOrEmpty(requiredSlotId)) {
			foreach (var item in slots) {
				// A saved slot Id overrides the index and is matched case-insensitively; it is
				// then cleared so it applies only once.
				if (item.name.ToLower().Equals(requiredSlotId.ToLower())) {
					lastSlotIndex = item.GetComponent<SlotItemCenterOnClick>().ItemIndex;
				}
			}
			
			GamePrefs.Add("selectedSlotId", string.Empty);
		}
		yield return new WaitForEndOfFrame();
		_UseSoundSwitch = false;
		SetCurrentPosition(lastSlotIndex);
		_UseSoundSwitch = true;
	}

	public int GetCurrentPosition() {
		return currentPosition;
	}

	public void SetCurrentPosition(int position) {
		currentPosition = position;
		RefreshItems();
		ChangeStateScrollControll();
	}

	public void NextSlot() {
		LogUtil.D("Next slot action");
		SetCurrentPosition(currentPosition += 1);
	}

	public void PreviousSlot() {
		LogUtil.D("Prev slot action");
		SetCurrentPosition(currentPosition -= 1);
	}

	public void ChangeStateScrollControll() {

		// Previous is disabled at index 0 and next at the last index; both the button and its
		// collider are toggled so clicks stop too.
		var prevState = currentPosition == 0 ? false : true;
		_prevSlotControl.GetComponent<UIButton>().isEnabled = prevState;
		_prevSlotControl.GetComponent<BoxCollider>().enabled = prevState;

		var nextState = currentPosition < slots.Count - 1 ? true : false;
		_nextSlotControl.GetComponent<UIButton>().isEnabled = nextState;
		_nextSlotControl.GetComponent<BoxCollider>().enabled = nextState;

		if (showSlotPosition) {
			_selectedSlotPosition.text = string.Format("{0}/{1}", currentPosition + 1, slots.Count);
		}

		if (showSlotRadioSelector && slotRadioSelectors != null) {
			foreach (var item in slotRadioSelectors) {
				item.GetComponent<UIButton>().isEnabled = true;
				item.GetComponent<BoxCollider>().enabled = true;
			}

			// All selectors are re-enabled, then only the current one is disabled to mark it.
			slotRadioSelectors[currentPosition].GetComponent<UIButton>().isEnabled = false;
			slotRadioSelectors[currentPosition].GetComponent<BoxCollider>().enabled = false;
		}

		foreach (var item in slots) {
			// Every tile's download button is hidden before the selected tile refreshes itself.
			item.GetComponent<SlotItemActions>().DownloadButton.SetActive(false);
		}
		slots[currentPosition].GetComponent<SlotItemActions>().RefreshSlotItem();
	}

	private void RefreshItems() {
		Refreshed(currentPosition, _UseSoundSwitch);
	}
	
	void Update() {
		if (_rootScrollView != null && _rootScrollView.centerOnChild != null) {
			// Polls the centered child each frame so a swipe that recenters the carousel updates
			// the selection; the index comes from that tile's SlotItemCenterOnClick.
			int position = _rootScrollView.centerOnChild.centeredObject.GetComponent<SlotItemCenterOnClick>().ItemIndex;
			
			if (currentPosition != position)
				SetCurrentPosition(position);
		}
	}
}
