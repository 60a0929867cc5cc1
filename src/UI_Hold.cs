/*
 * Drives one inventory window that works in three modes, chosen by the static WindowType: the ship
 * hold, the market and storage. Each opening resets the category buttons and then disables some
 * from the static flag arrays, draws the capacity bar, and selects category 1. SelectCategory asks
 * ConfigPanel to fill ContentList and sets a flag, so the next LateUpdate copies those entries
 * into a three-column grid under ItemList. The amount buttons set currentAmountValue, which
 * SellOne and SellTen pass to ConfigPanel actions before the capacity bar and the shown counts are
 * redrawn. LateUpdate also moves a market tutorial forward through the shared TUT.step values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Hold : MonoBehaviour {

    public static UI_Hold singletne;

    public static int WindowType = 0; // 0: Ship, 1: Market, 2: Storage.

    /// <summary>
    /// SellOne and SellTen overwrite both statics from ConfigPanel.__Mass and __TrumExtension
    /// before the transfer runs, so they hold the totals from before the latest action. The 2000
    /// defaults stand until the first transfer.
    /// </summary>
    public static int currentCapacity = 2000;
    public static int maxCapacity = 2000;

    /// <summary>
    /// Each window type has eight flags, one per item group index 0 to 7. CheckCategorys reads them
    /// to decide which category buttons stay usable.
    /// </summary>
    public static bool[] categorysHoldEnabled = new bool[8];
    public static bool[] categorysMarketEnabled = new bool[8];
    public static bool[] categorysStorageEnabled = new bool[8];

    public Image WindowBG;
    public Image WindowUpPanel;
    public Image ItemsPanel;
    public Image WindowDownPanel;

    public Text ItemName;
    public Text ItemDescription;
    public Text ItemParamsTitle;
    public Text ItemParamsTitleOLD;
    public Text ItemParams;
    public Text ItemParamsOLD;
    public Text ItemParamsTitle2;
    public Text ItemParams2;
    private Color colorCategotyText = new Color(196f / 255f, 168f / 255f, 95f / 255f, 1f);

    /// <summary>
    /// EnableCategorys uses indices 0 to 5. CheckCategorys disables only indices 1 to 5, so index 0
    /// always stays enabled.
    /// </summary>
    public GameObject[] Trum_Categories;
    private Color colorCategotyEnable = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
    private Color colorCategotyDisable = new Color(0.5f, 0.5f, 0.5f, 1f);

    public GameObject All;
    public GameObject Cannons;
    public GameObject Rigging;
    public GameObject Artefacts;
    public GameObject Equipment;
    public GameObject Goods;
    public GameObject SellWindow;
    public GameObject ItemList;
    public GameObject CapacityBegun;
    public GameObject CapacityTXT;
    public GameObject SellOneBTN;
    public GameObject SellOneShortBTN;
    public GameObject SellTenBTN;
    public Text SellOneTXT;
    public Text SellTenTXT;
    public Text SellOneTitle;
    public Text SellTenTitle;
    public Text SellOneShortTitle;
    public GameObject SellWeightTXT;
    public GameObject SellWeightICN;
    public GameObject ContentList;
    public Text ItemAmountParam;
    public Text ItemPriceParam;
    public Text ItemWeightParam;

    /// <summary>
    /// Holds the category number from SelectCategory. AddItems reads it to choose the second item
    /// group for merged categories.
    /// </summary>
    public int selectedCategory = 1;
    public int itemInline = 1;
    /// <summary>
    /// Current width of the capacity fill bar. It is kept between 0 and CapacityWidthFull, which is
    /// 459, the width of a full hold.
    /// </summary>
    private float CapacityWidth = 459f;
    private float CapacityWidthFull = 459f;
    /// <summary>
    /// Set by SelectAmount to 1, 10 or 50. SellOne uses it, and so do the ship and storage branches
    /// of SellTen.
    /// </summary>
    public int currentAmountValue = 1;

    /// <summary>
    /// SelectAmount dereferences this without a check, so an item must be selected before it runs.
    /// SellOne does the same for ship and storage.
    /// </summary>
    public Hold_Item seletdedItem;
    public string SelectedTXT = string.Empty;

    public Sprite HoldBack;
    public Sprite MarketBack;
    public Sprite StorageBack;

    public Sprite HoldUpPanel;
    public Sprite HoldItemsPanel;
    public Sprite HoldDownPanel;

    public Sprite MarketUpPanel;
    public Sprite MarketItemsPanel;
    public Sprite MarketDownPanel;

    public Sprite StorageUpPanel;
    public Sprite StorageItemsPanel;
    public Sprite StorageDownPanel;

    public Scrollbar ItemsWindowScroll;
    public Scrollbar ItemDescriptionScroll;

    public GameObject AmountLeftBTN;
    public GameObject AmountCenterBTN;
    public GameObject AmountRightBTN;

    /// <summary>
    /// Button 0 picks 1, button 1 picks 10, and any other value picks 50. All three plates are
    /// first reset to 151 by 71, and the chosen one grows to 151 by 91. The price label uses _Price
    /// with a minus sign in the market and _Price_SELL with a plus sign elsewhere, so a market
    /// price of 12 at amount 10 shows -120.
    /// </summary>
    public void SelectAmount(int button) {

        //Set Default Plates.
        AmountLeftBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(151f, 71f);
        AmountCenterBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(151f, 71f);
        AmountRightBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(151f, 71f);

        //Set LeftAmount.
        if (button == 0) {
            AmountLeftBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(AmountLeftBTN.GetComponent<RectTransform>().sizeDelta.x, AmountLeftBTN.GetComponent<RectTransform>().sizeDelta.y + 20f);
            currentAmountValue = 1;
        }

        //Set CenterAmount.
        else if (button == 1) {

            // Tutorial step 10 is the highlighted center amount button. Pressing it moves the
            // tutorial to 11, which LateUpdate handles next.
            if (TUT.step == 10f && TUT.TUT_market_enabled) {
                TUT.step++;
            }

            AmountCenterBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(AmountCenterBTN.GetComponent<RectTransform>().sizeDelta.x, AmountCenterBTN.GetComponent<RectTransform>().sizeDelta.y + 20f);
            currentAmountValue = 10;
        }

        //Set RightAmount.
        else {
            AmountRightBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(AmountRightBTN.GetComponent<RectTransform>().sizeDelta.x, AmountRightBTN.GetComponent<RectTransform>().sizeDelta.y + 20f);
            currentAmountValue = 50;
        }



        //Update Buttons On Amount Changes.
        SellOneTXT.text = ((WindowType == 1) ? "-" : "+") + ((WindowType == 1 ? seletdedItem.GetComponent<Hold_Item>().t_curr._Price : seletdedItem.GetComponent<Hold_Item>().t_curr._Price_SELL).Get() * currentAmountValue).ToString();


        //Update Buttons On Amount Changes.
        if (WindowType == 0) {
            // Weight is _Mass / 100 times the amount, rounded to two decimals. For example, _Mass
            // 250 at amount 10 shows -25 in the ship window. Market and storage show the same
            // value with a plus sign.
            SellTenTXT.text = "-" + System.Math.Round(((seletdedItem.GetComponent<Hold_Item>().t_curr._Mass / 100f) * currentAmountValue), 2);


            // In the ship window the first button sells while Events reports being in town, and
            // throws the goods away otherwise. Its title follows the same test.
            if (Events.Singletone != null && Events.InTown) {
                SellOneTitle.text = (GetSellLocalization() + " " + currentAmountValue).ToUpper();

            } else {
                SellOneTitle.text = (GetThrowAwayLocalization() + " " + currentAmountValue).ToUpper();
            }
            SellTenTitle.text = (GetToWarehouseLocalization() + " " + currentAmountValue).ToUpper(); //To Storge.

        } else if (WindowType == 1) {
            SellOneShortTitle.text = (GetBuyLocalization() + " " + currentAmountValue).ToUpper();
            singletne.SellWeightTXT.GetComponent<Text>().text = "+" + System.Math.Round(((seletdedItem.GetComponent<Hold_Item>().t_curr._Mass / 100f) * currentAmountValue), 2);
        } else if (WindowType == 2) {
            SellTenTXT.text = "+" + System.Math.Round(((seletdedItem.GetComponent<Hold_Item>().t_curr._Mass / 100f) * currentAmountValue), 2);
            SellOneTitle.text = (GetSellLocalization() + " " + currentAmountValue).ToUpper();
            SellTenTitle.text = (GetToShipLocalization() + " " + currentAmountValue).ToUpper(); //To Tum.
        }


        //Recalculate Craft Components If it is for Market.
        if (WindowType == 1) {
            // We need current amount, or this will not work.
            seletdedItem.CraftComponents();
        }
    }

    /// <summary>
    /// In ship and storage this sells (in town) or throws away (elsewhere); in the market it buys.
    /// Every branch uses currentAmountValue. After the ConfigPanel call, the capacity text and bar
    /// are redrawn from the updated totals. Ship and storage then lower the shown count of the
    /// selected entry, and the market refreshes the stored amount, price and weight fields.
    /// </summary>
    public void SellOne() {

        // Tutorial step 13 is the highlighted buy button. This press moves it to 14, so LateUpdate
        // can remove the highlight.
        if (TUT.step == 13f && TUT.TUT_market_enabled) {
            TUT.step++;
        }

        maxCapacity = ConfigPanel.__TrumExtension;
        currentCapacity = ConfigPanel.__Mass;

        if (WindowType == 0 || WindowType == 2) { //Sell Only In Trum And Strg.
            if (Events.Singletone != null && Events.InTown) {
                ConfigPanel.Singleton.SELL_Selected(currentAmountValue);
            } else {
                ConfigPanel.Singleton.Click_Throw_Away(currentAmountValue);
            }

        } else { //Buy towar in Market.
            ConfigPanel.Singleton.BUY_DEFAULT(currentAmountValue);
        }

        // The text is __Mass times 0.01 rounded up, over __TrumExtension. For example, __Mass
        // 12345 with __TrumExtension 200 shows 124 / 200.
        CapacityTXT.GetComponent<Text>().text = System.Math.Ceiling(ConfigPanel.__Mass * 0.01f) + " / " + ConfigPanel.__TrumExtension;

        // Width is the fill share of 459 units. With __Mass 12345 and __TrumExtension 200 it is
        // 12345 * 459 / 200 / 100 = 283.3. The two checks below clamp it to the range 0 to 459.
        CapacityWidth = (ConfigPanel.__Mass * CapacityWidthFull) / ConfigPanel.__TrumExtension / 100f;
        if (CapacityWidth >= CapacityWidthFull) {
            CapacityWidth = CapacityWidthFull;
        }
        if (CapacityWidth <= 0f) {
            CapacityWidth = 0f;
        }
        CapacityBegun.GetComponent<RectTransform>().sizeDelta = new Vector2(CapacityWidth, CapacityBegun.GetComponent<RectTransform>().sizeDelta.y);

		if (WindowType == 0 || WindowType == 2) { //Sell From Trum
			// Only the label changes here: the parsed text minus the amount. Convert.ToInt32 needs
			// plain integer text, which is why AddItems turns a blank count into 1.
			// SelectItem(true) then reselects the entry.
			singletne.seletdedItem.itemAmount.text = (System.Convert.ToInt32(singletne.seletdedItem.itemAmount.text) - currentAmountValue).ToString();
			singletne.seletdedItem.SelectItem(true);
		} else if (WindowType == 1) {

			#region Recalculate Storage Values.

			// Stays 0 when no table entry matches, so price and weight then show 0.
			int storageAmount = 0;

			// Scans the whole table and keeps the count of the last entry whose item equals the
			// selected _SysIndex. For example, matching counts of 5 and then 8 leave 8.
			for (int i = 0; i < ConfigPanel.Unvrs_item_Where.Length; i++) {
				if (ConfigPanel.Unvrs_item_Towar[i].Get() == singletne.seletdedItem.t_curr._SysIndex) {
					storageAmount = ConfigPanel.Unvrs_item_Count[i].Get();
				}
			}

			singletne.ItemAmountParam.text = singletne.seletdedItem.itemAmount.text;
			// Price and weight cover the whole stored amount. Price is the sell price times
			// storageAmount, and weight is _Mass / 100 times storageAmount, rounded up.
			singletne.ItemPriceParam.text = (singletne.seletdedItem.t_curr._Price_SELL.Get()*storageAmount).ToString();
			singletne.ItemWeightParam.text = System.Math.Ceiling(singletne.seletdedItem.t_curr._Mass/100f*storageAmount).ToString();
            #endregion
        }



    }
    /// <summary>
    /// The ship window moves currentAmountValue to storage, and storage moves it to the ship. Any
    /// other window type buys exactly 10, whatever amount is selected. Capacity is redrawn as in
    /// SellOne. For ship and storage, the selected entry's shown count then drops by
    /// currentAmountValue before it is reselected.
    /// </summary>
    public void SellTen() {

        maxCapacity = ConfigPanel.__TrumExtension;
        currentCapacity = ConfigPanel.__Mass;

        if (WindowType == 0) { //Sell To Stoarge
            ConfigPanel.Singleton.Click_To_STORAGE(currentAmountValue);
        } else if (WindowType == 2) { //Sell To Ship
            ConfigPanel.Singleton.Click_To_TRUM(currentAmountValue);
        } else { //Buy for 10.
            ConfigPanel.Singleton.BUY_DEFAULT(10);
        }

        CapacityTXT.GetComponent<Text>().text = System.Math.Ceiling(ConfigPanel.__Mass * 0.01f) + " / " + ConfigPanel.__TrumExtension.ToString();

        CapacityWidth = (ConfigPanel.__Mass * CapacityWidthFull) / ConfigPanel.__TrumExtension / 100f;
        if (CapacityWidth >= CapacityWidthFull) {
            CapacityWidth = CapacityWidthFull;
        }
        if (CapacityWidth <= 0f) {
            CapacityWidth = 0f;
        }
        CapacityBegun.GetComponent<RectTransform>().sizeDelta = new Vector2(CapacityWidth, CapacityBegun.GetComponent<RectTransform>().sizeDelta.y);


        if ((WindowType == 0 || WindowType == 2)){
            singletne.seletdedItem.itemAmount.text = (System.Convert.ToInt32(singletne.seletdedItem.itemAmount.text) - currentAmountValue).ToString();
            singletne.seletdedItem.SelectItem(true);
        }

    }

    /// <summary>
    /// Clears the text, hides the sell window and resets every category label to the gold colour.
    /// It turns off the first child of each entry and destroys every entry except the template at
    /// index 0. The grid cursor then returns to the template's anchored position at column 1, so
    /// the next AddItems starts at the top-left.
    /// </summary>
    public void Unselect() {
        this.ItemDescription.text = this.ItemName.text = string.Empty;
        ItemsWindowScroll.value = 1f;
        this.SellWindow.SetActive(false);
        this.All.transform.GetChild(0).GetComponent<Text>().color = this.colorCategotyText;
        this.Cannons.transform.GetChild(0).GetComponent<Text>().color = this.colorCategotyText;
        this.Rigging.transform.GetChild(0).GetComponent<Text>().color = this.colorCategotyText;
        this.Artefacts.transform.GetChild(0).GetComponent<Text>().color = this.colorCategotyText;
        this.Equipment.transform.GetChild(0).GetComponent<Text>().color = this.colorCategotyText;
        this.Goods.transform.GetChild(0).GetComponent<Text>().color = this.colorCategotyText;
        for (int i = 0; i < ItemList.transform.childCount; i++) {
            ItemList.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
        }
        // Starts at 1 so the template at index 0 survives for later cloning. Unity's Destroy takes
        // effect at the end of the frame, so childCount does not shrink inside this loop.
        for (int i = 1; i < ItemList.transform.childCount; i++) {
            Destroy(ItemList.transform.GetChild(i).gameObject);
        }
        itemXPos = ItemList.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
        itemYPos = ItemList.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y;
        itemInline = 1;
    }

    public void UnselectItems() {
        for (int i = 0; i < ItemList.transform.childCount; i++) {
            ItemList.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the list, whitens the chosen label, and requests one item group from the source for
    /// this window type. Ship uses Show_TRUMED_TOWAR, market uses Show_MARKET_TOWAR, and storage
    /// uses Show_STORED_TOWAR. The group numbers are: category 1 gives 25, 2 gives 6, 3 gives 3, 4
    /// gives 5, 5 gives 2 and 6 gives 0. A value outside 1 to 6 requests nothing. The entries are
    /// copied later, in LateUpdate.
    /// </summary>
    public void SelectCategory(int category) {
        this.Unselect();
        switch (category) {
            case 1:
                this.All.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(25);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(25);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(25);
                }

                break;
            case 2:
                this.Cannons.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(6);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(6);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(6);
                }

                // Marks a merged category, so AddItems requests a second group (7 here) after this
                // one is placed. The same applies to categories 3 and 5.
                uniteCategorys = true;
                break;
            case 3:
                this.Rigging.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(3);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(3);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(3);
                }

                uniteCategorys = true;
                break;
            case 4:
                this.Artefacts.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(5);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(5);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(5);
                }

                break;
            case 5:
                this.Equipment.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(2);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(2);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(2);
                }

                uniteCategorys = true;
                break;
            case 6:
                this.Goods.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(0);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(0);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(0);
                }

                break;
            default:
                break;
        }
        this.SellWindow.SetActive(false);
        selectedCategory = category;
        // Defers AddItems to LateUpdate instead of calling it here.
        this.addInlist = true;
    }


    //Old Close Menu Button.
    private void CloseHold() {
        // Registered as the mobile back action in OnEnable. Deactivating the object makes Unity
        // call OnDisable, which clears the list and panels.
        SellWindow.SetActive(false);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Set by SelectCategory, and by AddItems for a second group. LateUpdate clears it and runs
    /// AddItems once.
    /// </summary>
    private bool addInlist;
    public float itemListSize;
    /// <summary>
    /// Grid cursor for the next entry. Only Unselect resets it, so a second batch for a merged
    /// category continues after the first.
    /// </summary>
    public float itemXPos;
    public float itemYPos;
    private bool uniteCategorys;
    // Add all towars from Ship or Market, or Stoarge.
    public void AddItems() {
        // Each call first restores the height recorded in Start. The check near the end of the
        // loop adds 100 whenever the cursor nears the bottom.
        ItemList.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemList.GetComponent<RectTransform>().sizeDelta.x, itemListSize);
        for (int a = 0; a < ContentList.transform.childCount; a++) {
            // Copies only ContentList children tagged ItemInventory whose item index is not -1.
            if (ContentList.transform.GetChild(a).tag.Equals("ItemInventory") && ContentList.transform.GetChild(a).GetComponent<PredlogItem>().MyIndex_Item != -1) {

                Tovar t = null;
                // In the market, the slot index looks up the town sale list, and ships and decor
                // items are left out of the grid.
                if (WindowType == 1) { //Check if it is Ship Or Decor.
                    int sellListIndex = ContentList.transform.GetChild(a).GetComponent<PredlogItem>().MyIndex_Slot;
                    t = Events.InTown_sale_list[sellListIndex];
                    if (t._Type == AWE_global.SlotType.SHIP || t.IsDecor) {
                        continue;
                    }
                }

                // Each entry is a clone of the template at index 0, parented to ItemList. It takes
                // the source icon, the count text and both PredlogItem indices.
                GameObject go = Instantiate(ItemList.transform.GetChild(0).gameObject, ItemList.transform.GetChild(0).transform.position, ItemList.transform.GetChild(0).transform.rotation, ItemList.transform);
                go.name = "Item" + a;
                go.transform.GetChild(1).GetComponent<Image>().sprite = ContentList.transform.GetChild(a).GetChild(0).GetComponent<Image>().sprite;
                if (WindowType == 1) { 
					go.GetComponent<Hold_Item>().itemAmountBG.SetActive(false);
				}
                go.GetComponent<Hold_Item>().itemAmount.text = ContentList.transform.GetChild(a).GetChild(1).GetComponent<Text>().text;

                // A single-space count becomes 1, which keeps the text parseable for SellOne and
                // SellTen.
                if (go.GetComponent<Hold_Item>().itemAmount.text.Equals(" ")) {
                    go.GetComponent<Hold_Item>().itemAmount.text = "1";
                }

                go.GetComponent<PredlogItem>().MyIndex_Item = ContentList.transform.GetChild(a).GetComponent<PredlogItem>().MyIndex_Item;
                go.GetComponent<PredlogItem>().MyIndex_Slot = ContentList.transform.GetChild(a).GetComponent<PredlogItem>().MyIndex_Slot;
                go.SetActive(true);
                go.GetComponent<RectTransform>().anchoredPosition = new Vector2(itemXPos, itemYPos);

                // Three columns, 200 units apart. After the third entry in a row, x returns to the
                // template's x and y drops by 200, so the fourth entry lands at (x0, y0 - 200).
                itemXPos += 200.0f;
                itemInline += 1;

                if (itemInline > 3) {
                    itemXPos = ItemList.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
                    itemYPos -= 200.0f;
                    itemInline = 1;
                }

                // Grows the list by 100 once |y| + 260 reaches its height. For example, with
                // height 600 and y at -400 the sum is 660, so the height becomes 700.
                if (Mathf.Abs(itemYPos) + 260f >= ItemList.GetComponent<RectTransform>().sizeDelta.y) {
                    ItemList.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemList.GetComponent<RectTransform>().sizeDelta.x, ItemList.GetComponent<RectTransform>().sizeDelta.y + 100f);
                }

                // After each added entry, the entry at index 1 goes through SelectItem(false) and
                // ClickOnMe.
                if (ItemList.transform.GetChild(1) != null) {
                    ItemList.transform.GetChild(1).GetComponent<Hold_Item>().SelectItem(false);
                    ItemList.transform.GetChild(1).GetComponent<PredlogItem>().ClickOnMe();
                }

                // t is assigned only in the market, and WindowType is tested before t is read, so
                // other windows never dereference it. When several cannonball entries exist, the
                // last one becomes the tutorial target.
                if (TUT.TUT_market_enabled && WindowType == 1 && t._Type == AWE_global.SlotType.Canonballs) { //Get tut ellement if market enabled.
                    TUT_Coord_Item = go.transform;
                }
            }
        }

        // Merged categories request their second group after the first batch: 2 adds 7, 3 adds 1,
        // and 5 adds 4, from the same window source. Setting addInlist makes the next LateUpdate
        // run this method again without Unselect, so the grid continues. Clearing uniteCategorys
        // prevents a third pass.
        if (uniteCategorys) {

            if (selectedCategory == 2) {

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(7);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(7);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(7);
                }

            } else if (selectedCategory == 3) {

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(1);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(1);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(1);
                }

            } else if (selectedCategory == 5) {

                if (WindowType == 0) { //Ship
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR(4);
                } else if (WindowType == 1) { //Market
                    ConfigPanel.Singleton.Show_MARKET_TOWAR(4);
                } else { //Storage
                    ConfigPanel.Singleton.Show_STORED_TOWAR(4);
                }

            }
            this.addInlist = true;
            uniteCategorys = false;
        }
    }


    //Disable a [X] Category Button, on spawn.
    public void DisableCategory(int category) {
        // Greys the button and hides its first child. Turning raycastTarget off makes the image
        // ignore pointer clicks.
        Trum_Categories[category].GetComponent<Image>().raycastTarget = false;
        Trum_Categories[category].GetComponent<Image>().color = colorCategotyDisable;
        Trum_Categories[category].transform.GetChild(0).gameObject.SetActive(false);
    }

    //Enable a all Category Buttons, on spawn.
    public void EnableCategorys() {
        // OnEnable calls this before CheckCategorys, so buttons disabled during an earlier opening
        // are clickable again before the flags are checked.
        for (int i = 0; i < 6; i++) {
            Trum_Categories[i].GetComponent<Image>().raycastTarget = true;
            Trum_Categories[i].GetComponent<Image>().color = colorCategotyEnable;
            Trum_Categories[i].transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    //Disable categorys on spawn, by weapon type.
    public void CheckCategorys() {

        // Every window type uses the same mapping over its own flag array. Button 1 needs flag 6
        // or 7, button 2 needs 1 or 3, button 3 needs 5, button 4 needs 2 or 4, and button 5 needs
        // 0. A window type outside 0 to 2 disables nothing.
        if (WindowType == 0) { //For ship

            if (!categorysHoldEnabled[6] && !categorysHoldEnabled[7]) {
                DisableCategory(1);
            }

            if (!categorysHoldEnabled[1] && !categorysHoldEnabled[3]) {
                DisableCategory(2);
            }

            if (!categorysHoldEnabled[5]) {
                DisableCategory(3);
            }

            if (!categorysHoldEnabled[2] && !categorysHoldEnabled[4]) {
                DisableCategory(4);
            }

            if (!categorysHoldEnabled[0]) {
                DisableCategory(5);
            }

        } else if (WindowType == 1) { //For Market

            if (!categorysMarketEnabled[6] && !categorysMarketEnabled[7]) {
                DisableCategory(1);
            }

            if (!categorysMarketEnabled[1] && !categorysMarketEnabled[3]) {
                DisableCategory(2);
            }

            if (!categorysMarketEnabled[5]) {
                DisableCategory(3);
            }

            if (!categorysMarketEnabled[2] && !categorysMarketEnabled[4]) {
                DisableCategory(4);
            }

            if (!categorysMarketEnabled[0]) {
                DisableCategory(5);
            }
        } else if (WindowType == 2) { //For Storage

            if (!categorysStorageEnabled[6] && !categorysStorageEnabled[7]) {
                DisableCategory(1);
            }

            if (!categorysStorageEnabled[1] && !categorysStorageEnabled[3]) {
                DisableCategory(2);
            }

            if (!categorysStorageEnabled[5]) {
                DisableCategory(3);
            }

            if (!categorysStorageEnabled[2] && !categorysStorageEnabled[4]) {
                DisableCategory(4);
            }

            if (!categorysStorageEnabled[0]) {
                DisableCategory(5);
            }
        }

    }

    private bool updateDescription;
    private float ScrollTime;

    private void Awake() {

    }

    // Use this for initialization
    private void Start() {
        // Stores this instance for static access, clamps the bar width as the other methods do,
        // and records the starting list height. AddItems runs from LateUpdate, which comes after
        // Start, so it sees that height.
        singletne = this;

        SellWindow.SetActive(false);
        CapacityWidth = Mathf.Clamp((ConfigPanel.__Mass * CapacityWidthFull) / ConfigPanel.__TrumExtension / 100f, 0f, CapacityWidthFull);
        CapacityBegun.GetComponent<RectTransform>().sizeDelta = new Vector2(CapacityWidth, CapacityBegun.GetComponent<RectTransform>().sizeDelta.y);
        itemListSize = ItemList.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// <summary>
    /// Set by AddItems during the market tutorial. LateUpdate runs the tutorial steps only while
    /// this is set.
    /// </summary>
    public Transform TUT_Coord_Item;

    public CraftComponentMobile craftComponentPrefab;
    public RectTransform craftComponentsPanel;

    /// <summary>
    /// Runs on every opening. It registers CloseHold as the back action, resets and re-checks the
    /// category buttons, hides all action buttons and redraws capacity. It then selects category 1,
    /// so the list fills on the next LateUpdate. The block below picks the sprites, the title and
    /// the visible buttons for each window type.
    /// </summary>
    private void OnEnable() {



        ConfigPanel.Singleton.PushBackActionMobile(CloseHold);
        ConfigPanel.Singleton.SelectorCONFIG.SetActive(false);
        EnableCategorys();
        CheckCategorys();
        SellOneBTN.SetActive(false);
        SellOneShortBTN.SetActive(false);
        SellWeightTXT.SetActive(false);
        SellWeightICN.SetActive(false);

        #region Set Capacity To Panel.
        CapacityTXT.GetComponent<Text>().text = System.Math.Ceiling(ConfigPanel.__Mass * 0.01f) + " / " + ConfigPanel.__TrumExtension;
        CapacityWidth = (ConfigPanel.__Mass * CapacityWidthFull) / ConfigPanel.__TrumExtension / 100f;
        if (CapacityWidth >= CapacityWidthFull) { 
			CapacityWidth = CapacityWidthFull; 
		}
        if (CapacityWidth <= 0f) {
            CapacityWidth = 0f;
        }
        CapacityBegun.GetComponent<RectTransform>().sizeDelta = new Vector2(CapacityWidth, CapacityBegun.GetComponent<RectTransform>().sizeDelta.y);
        #endregion

        #region Set All Button On Not Selected.
        SelectCategory(1);

        #endregion


        if (WindowType == 0) { //Ship

            WindowUpPanel.sprite = HoldUpPanel;
            ItemsPanel.sprite = HoldItemsPanel;
            WindowDownPanel.sprite = HoldDownPanel;

			NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_title_5"));
            SellOneBTN.SetActive(true);

            if (Events.Singletone != null && Events.InTown) {
                SellOneTitle.text = (GetSellLocalization() + " " + currentAmountValue).ToUpper();
            } else {
                SellOneTitle.text = (GetThrowAwayLocalization() + " " + currentAmountValue).ToUpper();
            }

            // The to-warehouse button shows only while the Storage object of Trum_managment_new is
            // active.
            if (Trum_managment_new.singletone.Storage.activeSelf) {
                SellTenBTN.SetActive(true);
                SellTenTitle.text = (GetToWarehouseLocalization() + " " + currentAmountValue).ToUpper();
            } else {
                SellTenBTN.SetActive(false);
            }


        } else if (WindowType == 1) { //Market

            WindowUpPanel.sprite = MarketUpPanel;
            ItemsPanel.sprite = MarketItemsPanel;
            WindowDownPanel.sprite = MarketDownPanel;

			NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_title_6"));

            SellOneShortTitle.text = (GetBuyLocalization() + " " + currentAmountValue).ToUpper();
            SellOneShortBTN.SetActive(true);

            // The market's second button gets a fixed buy-10 title but stays hidden.
            SellTenTitle.text = (GetBuyLocalization() + " 10").ToUpper();
            SellTenBTN.SetActive(false);

            SellWeightTXT.SetActive(true);
            SellWeightICN.SetActive(true);

        } else if (WindowType == 2) { //Stoarge

            WindowUpPanel.sprite = StorageUpPanel;
            ItemsPanel.sprite = StorageItemsPanel;
            WindowDownPanel.sprite = StorageDownPanel;

			NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_title_4"));

            SellOneTitle.text = (GetSellLocalization() + " " + currentAmountValue).ToUpper();
            SellOneBTN.SetActive(true);

            SellTenTitle.text = (GetToShipLocalization() + " " + currentAmountValue).ToUpper();
            SellTenBTN.SetActive(true);

        }

    }

    /// <summary>
    /// Clears the list through Unselect, hides the shared detail, offer and progress panels, and
    /// resets the top title. It also destroys every child of the craft components panel when that
    /// panel is assigned.
    /// </summary>
    private void OnDisable() {
        Unselect();
        NEW_UI_aditional.singletne.UI_slot_details.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_predlog.SetActive(false);
        NEW_UI_aditional.singletne.FF_PANEL.SetActive(false);
        NEW_UI_aditional.singletne.FF_Progressbar.SetActive(false);
        NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("trading"));

        if (craftComponentsPanel != null) {
            for (int i = 0; i < craftComponentsPanel.childCount; i++) {
                Destroy(craftComponentsPanel.GetChild(i).gameObject);
            }
        }
    }

    // Update is called once per frame
    private void Update() {

    }

    /// <summary>
    /// First runs any pending AddItems. While the market tutorial is on and a target exists,
    /// TUT.step advances as follows. Step 6 shows a scaled copy of the target and waits at 7. Step
    /// 8 clicks the real entry and sets a 0.5 timer. Step 9 highlights the amount 10 button once
    /// the timer is below zero. Step 11 applies amount 10. Step 12 highlights the buy button. Step
    /// 14 removes the highlight, and step 15 finishes.
    /// </summary>
    void LateUpdate() {
        if (this.addInlist) {
            this.addInlist = false;
            this.AddItems();
        }



        if (TUT.TUT_market_enabled && TUT_Coord_Item != null) {

            if (TUT.step == 6f) { // 1. Step - Select Item.
                TUT.singletone.TutorImportant.SetActive(true);

                // The copy is made only once. TempObject stays set until a cleanup step destroys
                // it and sets it to null, so highlight copies never stack.
                if (TUT.TempObject == null) {
                    TUT.TempObject = Instantiate(TUT_Coord_Item.gameObject, TUT_Coord_Item.position, TUT_Coord_Item.rotation, TUT.singletone.TutorImportant.transform);
                    TUT.TempObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

                    TUT.singletone.ButtonHighlight.transform.parent = TUT.TempObject.transform;
                    TUT.singletone.ButtonHighlightFallow = null;
                    TUT.singletone.ButtonHighlight.SetActive(true);
                    TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().anchoredPosition = new Vector2((0f), (0f));
                    TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 300f);
                    TUT.singletone.ButtonHighlight.transform.localScale = new Vector3(1f, 1f, 1f);
                }

                TUT.step = 7f;
            }

            if (TUT.step == 8f) { // 2

                if (TUT.TempObject != null) {
                    TUT_Coord_Item.GetComponent<Button>().onClick.Invoke();

                    TUT.singletone.TutorImportant.SetActive(false);
                    // The highlight is moved back under this object before the copy is destroyed.
                    // Otherwise Unity would destroy it along with its parent.
                    TUT.singletone.ButtonHighlight.transform.parent = this.gameObject.transform;
                    TUT.singletone.ButtonHighlight.SetActive(false);
                    Destroy(TUT.TempObject);
                    TUT.TempObject = null;
                }


                TUT.step = 9f;
                // Step 9 waits until TUT.timerANY falls below zero.
                TUT.timerANY = 0.5f;
            }

            if (TUT.step == 9f && TUT.timerANY < 0f) { // 3 - Select Amount.
                TUT.singletone.TutorImportant.SetActive(true);

                if (TUT.TempObject == null) {

                    TUT.TempObject = Instantiate(AmountCenterBTN, AmountCenterBTN.transform.position, AmountCenterBTN.transform.rotation, TUT.singletone.TutorImportant.transform);
                    TUT.TempObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

                    TUT.singletone.ButtonHighlight.transform.parent = TUT.TempObject.transform;
                    TUT.singletone.ButtonHighlightFallow = null;
                    TUT.singletone.ButtonHighlight.SetActive(true);
                    TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().anchoredPosition = new Vector2((0f), (0f));
                    TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
                    TUT.singletone.ButtonHighlight.transform.localScale = new Vector3(1f, 1f, 1f);
                }

                TUT.step = 10f;
            }

            if (TUT.step == 11f) { // 4

                if (TUT.TempObject != null) {

                    // SelectAmount(1) picks amount 10. TUT.step is already 11 here, so the step-10
                    // check inside it does not fire again.
                    SelectAmount(1);

                    TUT.singletone.TutorImportant.SetActive(false);
                    TUT.singletone.ButtonHighlight.transform.parent = this.gameObject.transform;
                    TUT.singletone.ButtonHighlight.SetActive(false);
                    Destroy(TUT.TempObject);
                    TUT.TempObject = null;
                }


                TUT.step = 12f;
                TUT.timerANY = 0.5f;
            }

            if (TUT.step == 12f && TUT.timerANY < 0f) { // 5 - Select Buy.
                TUT.singletone.TutorImportant.SetActive(true);

                if (TUT.TempObject == null) {

                    TUT.TempObject = Instantiate(SellOneShortBTN, SellOneShortBTN.transform.position, SellOneShortBTN.transform.rotation, TUT.singletone.TutorImportant.transform);
                    TUT.TempObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

                    TUT.singletone.ButtonHighlight.transform.parent = TUT.TempObject.transform;
                    TUT.singletone.ButtonHighlightFallow = null;
                    TUT.singletone.ButtonHighlight.SetActive(true);
                    TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().anchoredPosition = new Vector2((0f), (0f));
                    TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 300f);
                    TUT.singletone.ButtonHighlight.transform.localScale = new Vector3(1f, 1f, 1f);
                }

                TUT.step = 13f;
            }

            if (TUT.step == 14f) { // 6

                if (TUT.TempObject != null) {
                    TUT.singletone.TutorImportant.SetActive(false);
                    TUT.singletone.ButtonHighlight.transform.parent = this.gameObject.transform;
                    TUT.singletone.ButtonHighlight.SetActive(false);
                    Destroy(TUT.TempObject);
                    TUT.TempObject = null;
                }


                TUT.step = 15f;
            }


            if (TUT.step == 15f) { // 7 - At End.
                // Resets the step to 0, turns the market tutorial off and marks it done. It then
                // returns the highlight to the tutorial object at scale 1 before saving.
                TUT.step = 0f;
                TUT.TUT_market_enabled = false;
                TUT.TUT_market = true;

                TUT.singletone.ButtonHighlight.transform.parent = TUT.singletone.gameObject.transform;
                TUT.singletone.ButtonHighlight.transform.localScale = new Vector3(1f, 1f, 1f);


                //Save Data.
                H_Core.GLOBAL_SAVE(true, false, false, false);

                //Close Tutorial.
                H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
            }
        }
    }


    #region Localization.
    /// <summary>
    /// Each helper returns the localized text for one key. The callers append the amount and
    /// upper-case the result.
    /// </summary>
    private string GetBuyLocalization() {
        return H_Localization.GetTextLang("buy");
    }

    private string GetSellLocalization() {
        return H_Localization.GetTextLang("sell");
    }

    private string GetThrowAwayLocalization() {
        return H_Localization.GetTextLang("throw_away");
    }

    private string GetToWarehouseLocalization() {
        return H_Localization.GetTextLang("to_warehouse");
    }

    private string GetToShipLocalization() {
        return H_Localization.GetTextLang("to_ship");
    }
    #endregion
}
