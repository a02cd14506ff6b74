/*
 * Shows the colour palette as paged grids and lets the player select an owned colour or buy a new
 * one with collected pickups. Init builds the back, characters and earn-more buttons, then
 * RebuildList creates one ItemCustomizeColor per listed colour into items. Enter and every
 * selection restyle all items from Statistics through UpdateItemStates. A purchase charges the
 * price at Statistics.priceIdx and then advances that index, so the next purchase uses the
 * following entry of DB.prices. SelectColor reapplies the colour through Main and copies the theme
 * colours from Config before restyling.
 */
using UnityEngine;

public class GuiStateCustomiseColors : GuiStateCustomise
{
	ItemCustomizeCharacter btnCharacters;
	ItemCustomizeColor[] items;

	int CHEAT_clickUnlockCount = 0;

	GameObject btnBack;

	public GuiStateCustomiseColors(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) : base (id, atlas, uiFontAlphabetical, uiFontNumeric)
	{}

	GameObject CreateItem(int idx, Transform parentTransform)
	{
		ItemCustomizeColor item = new ItemCustomizeColor(this, parentTransform, atlas, fontNumerical, idx, false, OnClickSelectColor);
		// items is indexed by the DB colour index, which the button name carries too; a colour
		// left out of the list keeps a null slot.
		items[idx] = item;
		return item.gameObject;
	}

	void OnClickCharacters(GameObject go)
	{
		Sfx.Play(Vector3.zero, "sfxUiBtn");
		Goto("characters");
	}

	public void OnClickSelectColor(GameObject go)
	{
		// The colour index is the button name after its first character; for example, a one-letter
		// prefix followed by 12 gives 12. A name whose tail is not a number makes int.Parse throw.
		int idx = int.Parse(go.name.Substring(1));
		// The selected colour or an owned one is selected again at no cost.
		if (idx == Statistics.colorSelected || Statistics.GetColorAquired(idx))
		{
			DB.tracking.select_item.Track("color", "" + idx);
			SelectColor(idx);
			if (idx == 0)
			{
			}
			else
				CHEAT_clickUnlockCount = 0;
			Sfx.Play("sfxUiBtn");
		}
		else if (Statistics.pickupsTotal >= DB.prices[Statistics.priceIdx].cost)
		{
			// The cost is read at the current priceIdx before the index is advanced, so tracking
			// and the deduction use the same price. For example, with 500 pickups and a cost of
			// 300, 200 remain and the next colour is priced from the following entry.
			DB.tracking.unlock_item.Track("color", "" + idx, DB.prices[Statistics.priceIdx].cost.ToString());
			Statistics.pickupsTotal -= DB.prices[Statistics.priceIdx].cost;
			Statistics.priceIdx++;
			Statistics.SetColorAqurired(idx, true);
			Statistics.aquiredColors++;
			SelectColor(idx);
			Sfx.Play("sfxUiPurchase");
		}
		else
		{
			// The colour is neither owned nor affordable, so only an error sound plays and no
			// state changes.
			Sfx.Play("sfxUiError");
		}
	}

	void SelectColor(int idx)
	{
		Main.instance.SetupColor(idx);
		// The three theme fields are copied from Config after Main.SetupColor has run, so they
		// take whatever that call leaves in Config.
		colorButtons = Config.color_buttons;
		colorFonts = Config.color_fonts;
		colorIcons = Config.color_icons;
		UpdateItemStates();
		Main.Clear();
	}

	void UpdateItemStates()
	{
		// Each non-null slot gets the first matching state: selected, owned, affordable
		// (bouncing), or unavailable. Affordability compares against the single current price, so
		// either every unowned colour is available or none is.
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] == null)
				continue;
			if (i == Statistics.colorSelected)
			{
				items[i].state = eCollectableType.selected;
				items[i].SetBouncing(false);
			}
			else if (Statistics.GetColorAquired(i))
			{
				items[i].state = eCollectableType.aquired;
				items[i].SetBouncing(false);
			}
			else if (Statistics.pickupsTotal >= DB.prices[Statistics.priceIdx].cost)
			{
				items[i].state = eCollectableType.available;
				items[i].SetBouncing(true);
			}
			else
			{
				items[i].state = eCollectableType.unavailable;
				items[i].SetBouncing(false);
			}
		}

		if (btnEarnMore != null)
			btnEarnMore.transform.localPosition = Vector3.up * Config.ui_pos_bottom;

		CheckEarnVisible();

		btnCharacters.state = eCollectableType.aquired;
	}

	public override void Init()
	{
		base.Init();
		btnBack = AddCircleButton("ui_buttonSmall", "fanhui", OnClickGoBack, false);

		btnCharacters = new ItemCustomizeCharacter(this, gameObject.transform, atlas, fontNumerical, 0, true, OnClickCharacters);
		SetBackButtonFunctionality(OnClickGoBack);

		CreateEarnMoreButton();

		Main.instance.SetupColor(Statistics.colorSelected);

		// Colour 0 is marked owned on every Init, so at least that colour can always be selected.
		Statistics.SetColorAqurired(0, true);

		RebuildList();
	}

	public void RebuildList()
	{
		System.Collections.Generic.List<int> colorIndexes = new System.Collections.Generic.List<int>();

		for (int i = 0; i < DB.colors.Length; i++)
		{
			// A hidden colour is listed only once it is owned.
			if (DB.colors[i].hidden == true && Statistics.GetColorAquired(i) == false)
				continue;
			colorIndexes.Add(i);
		}
		pages = SetupPages(colorIndexes.Count, 3, 4);
		// This is sized by the whole DB, not by colorIndexes.Count, so it can be indexed directly
		// by colour index.
		items = new ItemCustomizeColor[DB.colors.Length];
		BuildPageContent(colorIndexes.ToArray(), 3, 4, CreateItem);

		for (int i = 0; i < pages.Length; i++)
			pages[i].transform.localScale = Vector3.one;
	}

	public override void Enter()
	{
		base.Enter();
		Main.Clear();
		ArrangeHorizontal(Config.ui_pos_bottom, new GameObject[] { btnBack.gameObject, null, null, btnCharacters.gameObject}); 

		// States are refreshed on each entry because pickups and ownership may have changed since
		// the last visit.
		UpdateItemStates();

		foreach (ItemCustomizeColor item in items)
			if (item != null)
				item.FadeAlpha(0f, 1f, .3f);
		btnCharacters.FadeAlpha(0f, 1f, .3f);

		GotoPage(0);
	}

	public override void GotoPage(int idx)
	{
		// Every page change is tracked with its index, including the page 0 forced by Enter.
		DB.tracking.visit_customise_colors.Track("" + idx);
		base.GotoPage(idx);
	}

	public override void Exit()
	{
		base.Exit();
		foreach (ItemCustomizeColor item in items)
			if (item != null)
				item.FadeAlpha(1f, 0f, .3f);
		btnCharacters.FadeAlpha(1f, 0f, .3f);
	}

	public override void Update()
	{
		base.Update();
	}
}
