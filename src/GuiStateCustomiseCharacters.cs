/*
 * Runs the character selection screen. Init adds the back, colors and earn-more buttons, marks
 * character 0 as owned and builds the character grid. A click on an item either selects it, if it
 * is the current character or already owned, or buys it at the current price, or plays an error
 * sound when pickups fall short. Every selection goes through SelectCharacter, which saves
 * "characterSelected", sets up the in-game character and recomputes all item states. Prices climb
 * along DB.prices: each purchase advances Statistics.priceIdx, so the next unowned character costs
 * the next entry.
 */
using UnityEngine;

public class GuiStateCustomiseCharacters : GuiStateCustomise
{	
	UIFont fontAlphabetical;
	UIFont fontNumerical;

	GameObject btnBack;
	ItemCustomizeColor btnColors;

	/// <summary>
	/// Indexed by character index, not grid position. Slots for hidden characters that are not
	/// owned stay null, so every loop over this array skips nulls.
	/// </summary>
	ItemCustomizeCharacter[] items;

	public GuiStateCustomiseCharacters(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) 
	: base(id, atlas, uiFontAlphabetical, uiFontNumeric)
	{
		fontAlphabetical = uiFontAlphabetical;
		fontNumerical = uiFontNumeric;
	}

	GameObject CreateItem(int idx, Transform parentTransform)
	{
		ItemCustomizeCharacter character = new ItemCustomizeCharacter(this, parentTransform, atlas, fontNumerical, idx, false, OnClickSelectCharacter);
		items[idx] = character;
		return character.gameObject;
	}

	void OnClickColors(GameObject go)
	{
		Sfx.Play(Vector3.zero, new string[]{"sfxUiBtn"});
		Goto("colors", false);
	}

	public void OnClickSelectCharacter(GameObject go)
	{
		// Item objects are named "C" plus the character index, so Substring(1) recovers that
		// index; for example, "C7" gives 7.
		int idxClicked = int.Parse(go.name.Substring(1));


		// The currently selected character counts as usable even if its aquired flag is not set.
		if (idxClicked == PlayerPrefs.GetInt("characterSelected", 0) 
			|| Statistics.GetCharacterAquired(idxClicked))
		{
			DB.tracking.select_item.Track(new string[]{"character", idxClicked.ToString()});
			
			SelectCharacter(idxClicked);
			Sfx.Play(new string[]{"sfxUiBtn"});
		}
		else if (Statistics.pickupsTotal >= DB.prices[Statistics.priceIdx].cost)
		{
			DB.tracking.unlock_item.Track(new string[]{"character", idxClicked.ToString(), DB.prices[Statistics.priceIdx].cost.ToString()});

			// The cost is deducted before priceIdx advances, so the current price is charged. For
			// example, with prices 100 and 200, priceIdx 0 and 150 pickups, this leaves 50 pickups
			// and priceIdx 1. The remaining unowned items then show 200.
			Statistics.pickupsTotal -= DB.prices[Statistics.priceIdx].cost;
            Statistics.priceIdx += 1;
            
            Statistics.SetCharacterAqurired(idxClicked, true);
            Statistics.aquiredAvatars += 1;

			SelectCharacter(idxClicked);		
			Sfx.Play(new string[]{"sfxUiPurchase"});
		}
		else
		{
			Sfx.Play(new string[]{"sfxUiError"});
		}		
	}

	void SelectCharacter(int idx)
	{
		PlayerPrefs.SetInt("characterSelected", idx);
		Main.instance.SetupCharacter(idx);
		UpdateItemStates();
		Main.Clear();
	}	

	void UpdateItemStates()
	{	
		for (int i=0; i<items.Length; i++)
		{
			if (items[i] == null) continue;
			// Checks run in this order: selected, then owned, then affordable. Every unowned item
			// uses the same current price, so all of them turn available or unavailable together,
			// and only available ones bounce.
			if (i == PlayerPrefs.GetInt("characterSelected", 0))
			{
				items[i].state = eCollectableType.selected;
				items[i].SetBouncing(false);
			}
			else if (Statistics.GetCharacterAquired(i))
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
		
		if(btnEarnMore!=null)
			btnEarnMore.transform.localPosition = Vector3.up * Config.ui_pos_bottom;
		
		CheckEarnVisible();
		// The colors button is forced to the aquired look on every refresh, so its character
		// sprite stays visible.
		btnColors.state = eCollectableType.aquired;
	}

	public override void Init()
	{
		base.Init();

		Debug.Log("scale: " + gameObject.transform.localScale);

		SetBackButtonFunctionality(OnClickGoBack);

		CreateEarnMoreButton();

		btnBack = AddCircleButton("ui_buttonSmall", "fanhui", OnClickGoBack, false);
		
		btnColors = new ItemCustomizeColor(this, gameObject.transform, atlas, fontNumerical, 0, true, OnClickColors);

		// The saved character is set up first, and character 0 is marked owned so the default is
		// always listed, even if it is flagged hidden.
		Main.instance.SetupCharacter(PlayerPrefs.GetInt("characterSelected", 0));
		Statistics.SetCharacterAqurired(0, true);
		RebuildList();
	}

	/// <summary>
	/// Lists non-hidden characters plus hidden ones already owned. items is sized by the whole
	/// character table and indexed by character index in CreateItem; a character left out keeps a
	/// null slot.
	/// </summary>
	public void RebuildList()
	{
		System.Collections.Generic.List<int> validIndices = new System.Collections.Generic.List<int>();

		for (int i=0; i<DB.characters.Length; i++)
		{
			if (!DB.characters[i].hidden || Statistics.GetCharacterAquired(i))
			{
				validIndices.Add(i);
			}
		}

		// pages must be filled before BuildPageContent places items into them. items must be
		// allocated before that call because CreateItem writes into it.
		pages = SetupPages(validIndices.Count, 3, 4);
		items = new ItemCustomizeCharacter[DB.characters.Length];

		BuildPageContent(validIndices.ToArray(), 3, 4, CreateItem);

		for (int i=0; i<pages.Length; i++)
		{
			pages[i].transform.localScale = Vector3.one;
		}	
	}


	public override void Enter()
	{
		base.Enter();
		Main.Clear();

		btnBack.transform.localPosition = new Vector3(-200, Config.ui_pos_bottom);

		ArrangeHorizontal(Config.ui_pos_bottom, new GameObject[]{btnBack, null, null, btnColors.gameObject});
		UpdateItemStates();
		
		// Character materials fade from transparent to opaque over 0.3 s; Exit runs the reverse
		// fade.
		foreach(ItemCustomizeCharacter item in items) if (item != null) item.FadeAlpha(0, 1, 0.3f);
		btnColors.FadeAlpha(0, 1, 0.3f);

		// The base GotoPage is overridden below, so a tracking event is sent for page 0 on every
		// Enter.
		GotoPage(0);		
	}

	public override void GotoPage(int idx)
	{
		DB.tracking.visit_customise_characters.Track(new string[]{idx.ToString()});
		base.GotoPage(idx);		
	}

	public override void Exit()
	{
		base.Exit();

		foreach(ItemCustomizeCharacter item in items) if (item != null) item.FadeAlpha(1, 0, 0.3f);
		btnColors.FadeAlpha(1, 0, 0.3f);		
	}

	public override void Update()
	{
		base.Update();
	}
}
