/*
 * Provides the shared base for customise screens: the collectable state enum, the item factory
 * delegate, a grid layout that spreads items over pre-built pages, and two purchase handlers. Each
 * handler spends 5 pickups to raise a counter that is kept both in PlayerPrefs and on
 * CmpBall.instence. A subclass must fill pages before calling BuildPageContent. Enter moves the
 * page indicator sprites and starts the menu music.
 */
using UnityEngine;

public class GuiStateCustomise : GuiStateBase 
{
	/// <summary>
	/// Item visuals depend on these values: aquired and selected show the character, while
	/// available and unavailable show a price.
	/// </summary>
	public enum eCollectableType
	{
		aquired 	= 0,
		selected	= 1,
		available	= 2,
		unavailable = 3
	}

    /// <summary>
    /// Receives an index into the data table and the page transform to parent under, and returns
    /// the created item object.
    /// </summary>
    public delegate GameObject dCreateItem(int idx, Transform parentTransform);

    public GuiStateCustomise(string id, UIAtlas atlas, UIFont uiFontAlphabetical, UIFont uiFontNumeric) : base(id, atlas, uiFontAlphabetical, uiFontNumeric)
    {
    }

    /// <summary>
    /// Places itemIndexes[i] on page i / (columns*rows), row-major. Example: 3 columns, 4 rows, i =
    /// 13 gives page 1, slot 1, column 1, row 0.
    /// </summary>
    public void BuildPageContent(int[] itemIndexes, int countColumns, int countRows, dCreateItem CreateItemMethod)
    {
        int countCollectablesPerPage = countColumns * countRows;
		// countPages comes from DB.colors, not itemIndexes, and is not read below; pages must
		// already hold enough entries for itemIndexes.
		int countPages = Mathf.CeilToInt((float)DB.colors.Length / countCollectablesPerPage);

		Vector2 parentSize = NGUI_Helper.GetScreenSize(guiManager.panelRoot.GetComponent<UIRoot>());

		float startY = 520;
		float spacingX = 190;
		float spacingY = 200;

		for (int i = 0; i < itemIndexes.Length; i++)
        {
            // Integer division already floors. With 12 items per page, i = 25 gives p = 2 and
            // idxCollectable = 1.
            int p = Mathf.FloorToInt(i / countCollectablesPerPage);
            int idxCollectable = i - p * countCollectablesPerPage;

            int x = idxCollectable % countColumns;
            int y = Mathf.FloorToInt(idxCollectable / countColumns);

			GameObject collectable =  CreateItemMethod(itemIndexes[i], pages[p].transform);

			// Lets a drag that starts on an item scroll the panel's UIScrollView instead of being
			// swallowed by the item's collider.
			UIDragScrollView scrollScript = collectable.AddComponent<UIDragScrollView>();
			scrollScript.scrollView = uiPanel.GetComponent<UIScrollView>();

			// The x term reduces to x*spacingX - (countColumns-1)*spacingX/2, so the grid is
			// centred regardless of screen width. With 3 columns, x is -190, 0 and 190. Rows step
			// down from 520, so row 3 sits at -80.
			collectable.transform.localPosition = new Vector3(
				-parentSize.x * 0.5f + (x * spacingX) + (parentSize.x - countColumns * spacingX + spacingX) / 2f, 
				startY + (y * -spacingY), 0 - 64f
			);
        }        
    }

    public override void Init()
    {
        base.Init();
    }


    /// <summary>
    /// With at least 5 pickups, it deducts 5, reloads "relivesnumber" from PlayerPrefs, adds one
    /// and saves it back. For example, 12 pickups and a stored 3 become 7 pickups and 4. With fewer
    /// than 5 pickups nothing changes, but the screen still refreshes.
    /// </summary>
    public void OnClickcoinfuhuo(GameObject go)
    {

        if(Statistics.pickupsTotal>=5)
        {
            Statistics.pickupsTotal = Statistics.pickupsTotal - 5;
            CmpBall.instence.relivesnumber = PlayerPrefs.GetInt("relivesnumber");
            CmpBall.instence.relivesnumber += 1;
            PlayerPrefs.SetInt("relivesnumber",CmpBall.instence.relivesnumber);
        }
        guiManager.RefreshScreen();
        Debug.Log("Statistics.pickupsTotal+OnClickcoinfuhuo" + Statistics.pickupsTotal);
    }
    /// <summary>
    /// Follows the same pattern as above, but for the "safeguard" key and field.
    /// </summary>
    public void OnClickcoinhudun(GameObject go)
    {
        if(Statistics.pickupsTotal>=5)
        {
            Statistics.pickupsTotal = Statistics.pickupsTotal - 5;
            CmpBall.instence.safeguard = PlayerPrefs.GetInt("safeguard");
            CmpBall.instence.safeguard +=1 ;
            PlayerPrefs.SetInt("safeguard", CmpBall.instence.safeguard);
        }
        guiManager.RefreshScreen() ;
        Debug.Log("Statistics.pickupsTotal"+Statistics.pickupsTotal);
    }

    public override void Enter()
    {
        base.Enter();


        uiPanel.Refresh();
			for(int i=0; i<sprPagesActive.Length; i++)
			{				
				Vector3 position = sprPagesActive[i].transform.localPosition;
				Transform tr = sprPagesActive[i].transform;
				// The y value is -350, raised by 0.8 × Config.adHeight when ads show; for example,
				// an adHeight of 100 gives -270. The x value is kept from the active sprite, and
				// both the active and inactive indicators receive the same position.
				Vector3 pageOffset = new Vector3(position.x, -350f + (Config.showAds == true ? Config.adHeight*0.8f : 0));
				sprPagesInactive[i].transform.localPosition = pageOffset;
				tr.localPosition = pageOffset;
			}


        Sfx.PlayMusic("musicMenu", true, false);
    }

    public override void Update()
    {
        base.Update();
    }
}
