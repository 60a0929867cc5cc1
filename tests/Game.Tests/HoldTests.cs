/*
 * Checks the hold, market and town-storage window by driving it through its public calls and
 * reading back counts, piastres, mass and label texts. Each test opens the window through
 * Trum_managment_new, picks a row with Tap, then acts with UI_Hold's amount and sell calls. The
 * same SellOne throws a unit away at sea, sells from the hold in town and buys in the market. Rows
 * and Tap read the live children of UI_Hold.singletne.ItemList, so they must come after any call
 * that rebuilds that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class HoldTests : GameScene
	{
		public HoldTests() : base(true)
		{
		}

		// The window's rows, after the frames that list them (the first row is the template).
		static List<Hold_Item> Rows()
		{
			Frames(2);
			List<Hold_Item> rows = new List<Hold_Item>();
			Transform list = UI_Hold.singletne.ItemList.transform;
			// Starts at child 1 to skip the template row; a window with no goods gives an empty
			// list, not null.
			for (int i = 1; i < list.childCount; i++) rows.Add(list.GetChild(i).GetComponent<Hold_Item>());
			return rows;
		}

		// A tap on a row: what its button does.
		static Hold_Item Tap(string id)
		{
			// Find calls SelectItem(false) on each row it visits before reading its t_curr, and
			// stops at the first matching _ID; with no match it returns null and the next line
			// throws NullReferenceException.
			Hold_Item row = Rows().Find(r => { r.SelectItem(false); return r.t_curr._ID == id; });
			row.SelectItem(false);
			row.GetComponent<PredlogItem>().ClickOnMe();
			return row;
		}

		[Fact]
		public void TheHoldListsByCategoryThrowsAwayAtSeaAndSellsInTown()
		{
			Frames(40, 0.05f);
			ConfigPanel.AddTovarUNIVERSAL(Item("Rum")._SysIndex, 5);
			ConfigPanel.AddTovarUNIVERSAL(Item("Parus02")._SysIndex, 1);
			int rum = Count("Rum"), piastres = ConfigPanel.Piastr.Get();
			Trum_managment_new.singletone.OpenHold();
			List<Hold_Item> all = Rows();
			Assert.Equal(H_Localization.GetTextLang("conf_title_5"), NEW_UI_aditional.singletne.TopTitleMobile.text);
			// The label shows the hold's mass in hundredths, rounded up, against __TrumExtension:
			// a __Mass of 1234 reads 13 / extension.
			Assert.Equal(Math.Ceiling(ConfigPanel.__Mass * 0.01f) + " / " + ConfigPanel.__TrumExtension, UI_Hold.singletne.CapacityTXT.GetComponent<Text>().text);
			Assert.Contains(all, r => r.GetComponent<PredlogItem>().MyIndex_Item >= 0 && ConfigPanel.Unvrs_item_Towar[r.GetComponent<PredlogItem>().MyIndex_Item].Get() == Item("Parus02")._SysIndex);
			UI_Hold.singletne.SelectCategory(6);
			Assert.All(Rows(), r => { r.SelectItem(false); Assert.Equal(AWE_global.SlotType.NONE, r.t_curr._Type); });

			Tap("Rum");
			// At sea the sale throws one unit away: the count drops by one and the piastres stay
			// the same.
			UI_Hold.singletne.SellOne();
			Assert.Equal(rum - 1, Count("Rum"));
			Assert.Equal(piastres, ConfigPanel.Piastr.Get());
			ConfigPanel.Singleton.Call_BACK();
			EnterTown();
			Trum_managment_new.singletone.OpenHold();
			Tap("Rum");
			// Amount index 1 means ten units: with the one already thrown away the rum is 11
			// short, and the piastres rise by 10 × _Price_SELL, so 40 at a sell price of 4.
			UI_Hold.singletne.SelectAmount(1);
			UI_Hold.singletne.SellOne();
			Assert.Equal(rum - 11, Count("Rum"));
			Assert.Equal(piastres + 10 * Item("Rum")._Price_SELL.Get(), ConfigPanel.Piastr.Get());
			Assert.Equal((rum - 11).ToString(), Tap("Rum").itemAmount.text);
		}

		[Fact]
		public void AnEmptiedStackOrAnotherCategoryListsItsRowsWithTheFirstSelected()
		{
			Frames(40, 0.05f);
			Trum_managment_new.singletone.OpenHold();
			int rows = Rows().Count;
			Tap("AmmoB01_free");
			UI_Hold.singletne.SelectAmount(2);
			UI_Hold.singletne.SellOne();
			Frames(1);
			UI_Hold.singletne.SellOne();
			List<Hold_Item> left = Rows();
			Assert.Equal(0, Count("AmmoB01_free"));
			// The emptied stack's row is gone and the first remaining row becomes seletdedItem.
			Assert.Equal(rows - 1, left.Count);
			Assert.Same(left[0], UI_Hold.singletne.seletdedItem);

			UI_Hold.singletne.SelectCategory(6);
			List<Hold_Item> goods = Rows();
			Assert.Same(goods[0], UI_Hold.singletne.seletdedItem);
			Assert.Equal(AWE_global.SlotType.NONE, goods[0].t_curr._Type);
			// Changing category also sets ConfigPanel.TowIndex to the new first row's item, the
			// index that BUY_DEFAULT buys in the other tests.
			Assert.Equal(goods[0].t_curr._SysIndex, ConfigPanel.Unvrs_item_Towar[ConfigPanel.TowIndex].Get());
		}

		[Fact]
		public void TheMarketListsTheTownsGoodsAndBuysForPiastresAndGoods()
		{
			EnterTown();
			ConfigPanel.Piastr.Set(1000);
			int rum = Count("Rum");
			Trum_managment_new.singletone.OpenMarket();
			Assert.Equal(Events.InTown_sale_list.Length, Rows().Count);
			Assert.True(UI_Hold.categorysMarketEnabled[6]);
			Assert.False(UI_Hold.categorysMarketEnabled[7]);
			Tap("Rum");
			UI_Hold.singletne.SelectAmount(1);
			// In the market SellOne buys: ten rum at a _Price of 8 take the piastres from 1000 to
			// 920.
			UI_Hold.singletne.SellOne();
			Assert.Equal(rum + 10, Count("Rum"));
			Assert.Equal(1000 - 10 * Item("Rum")._Price.Get(), ConfigPanel.Piastr.Get());

			// goods in the price: the wounded healed for medicine
			Tovar crew = Item("Team_W1");
			ConfigPanel.AddTovarUNIVERSAL(Item("Medicine")._SysIndex, 2);
			int medicine = Count("Medicine"), gunners = Count("Team_W1");
			ConfigPanel.TowIndex = crew._SysIndex;
			ConfigPanel.Singleton.BUY_DEFAULT(2);
			Assert.Equal(gunners + 2, Count("Team_W1"));
			Assert.Equal(medicine - 2, Count("Medicine"));
		}

		[Fact]
		public void OnlyATownsStorageTakesGoodsFromTheHoldAndGivesThemBack()
		{
			Frames(40, 0.05f);
			int rum = Count("Rum");
			Trum_managment_new.singletone.OpenHold();
			Frames(2);
			// At sea the storage button stays hidden and OpenStorage leaves the window closed.
			Assert.False(UI_Hold.singletne.SellTenBTN.activeSelf);
			ConfigPanel.Singleton.Call_BACK();
			Trum_managment_new.singletone.OpenStorage();
			Assert.False(UI_Hold.singletne.gameObject.activeSelf);

			EnterTown();
			Assert.True(Trum_managment_new.singletone.Storage.activeSelf);
			Trum_managment_new.singletone.OpenHold();
			Tap("Rum");
			Assert.True(UI_Hold.singletne.SellTenBTN.activeSelf);
			UI_Hold.singletne.SelectAmount(1);
			ConfigPanel.RecalcMass();
			int mass = ConfigPanel.__Mass;
			// With amount index 1, SellTen moves ten rum out of the hold into the storage kept
			// under InTown_SAVEINDEX.
			UI_Hold.singletne.SellTen();
			Assert.Equal(rum - 10, Count("Rum"));
			Assert.Equal(10, Count("Rum", Events.InTown_SAVEINDEX));
			// the hold's weight leaves the storage out
			ConfigPanel.RecalcMass();
			Assert.True(ConfigPanel.__Mass < mass);

			ConfigPanel.Singleton.Call_BACK();
			Assert.False(UI_Hold.singletne.gameObject.activeSelf);
			Trum_managment_new.singletone.OpenStorage();
			Assert.Equal(H_Localization.GetTextLang("conf_title_4"), NEW_UI_aditional.singletne.TopTitleMobile.text);
			Assert.Single(Rows());
			Tap("Rum");
			// Amount index 0 moves one unit back, so the hold ends 9 below its start and the
			// storage keeps 9.
			UI_Hold.singletne.SelectAmount(0);
			UI_Hold.singletne.SellTen();
			Assert.Equal(rum - 9, Count("Rum"));
			Assert.Equal(9, Count("Rum", Events.InTown_SAVEINDEX));
		}

		[Fact]
		public void AnItemsDetailsShowItsParametersAndEscapeClosesTheWindow()
		{
			Frames(40, 0.05f);
			ConfigPanel.AddTovarUNIVERSAL(Item("Parus02")._SysIndex, 1);
			Trum_managment_new.singletone.OpenHold();
			Assert.True(ConfigPanel.Singleton.BackBtn.activeSelf);
			Tap("Parus02");
			Assert.StartsWith(H_Localization.GetTextLang("Parus02"), ConfigPanel.Singleton.Describe.text);
			// Titles and values are newline-separated columns, with Speed on the first line of
			// each.
			Assert.StartsWith(H_Localization.GetTextLang("_Speed") + "\n", ConfigPanel.Singleton.DescribeParam_title.text);
			Assert.StartsWith(Item("Parus02")._Speed + "\n", ConfigPanel.Singleton.DescribeParam_1.text);
			Assert.Equal(H_Localization.GetTextLang("Parus02"), UI_Hold.singletne.ItemName.text);
			Assert.True(NEW_UI_aditional.singletne.UI_slot_details.activeSelf);
			ConfigPanel.Singleton.HideEquipmentDialog();
			Assert.False(NEW_UI_aditional.singletne.UI_slot_details.activeSelf);

			Engine.Press(KeyCode.Escape);
			Frames(1);
			Engine.Release(KeyCode.Escape);
			Assert.False(UI_Hold.singletne.gameObject.activeSelf);
			Assert.False(ConfigPanel.Singleton.BackBtn.activeSelf);
		}

		[Fact]
		public void TheShipViewShowsTheShipsParametersAndTheChangeOfASailBoughtInTown()
		{
			EnterTown();
			Trum_managment_new.singletone.OpenMarket();
			InfoShipParamsMobile info = Trum_managment_new.singletone.ShipParams;
			Assert.False(info.gameObject.activeInHierarchy);
			Tap("Parus02");
			UI_Hold.singletne.SellOne();
			ConfigPanel.Singleton.Call_BACK();

			Trum_managment_new.singletone.OpenHold();
			Assert.True(info.gameObject.activeInHierarchy);
			InfoShipParameter speed = Array.Find(info.GetComponentsInChildren<InfoShipParameter>(), p => p.ShipParameter == ShipParameters.Speed);
			Assert.Equal(H_Localization.GetTextLang("_Speed"), speed.TitleText.text);
			Assert.Equal(Item("Ship01")._Speed.ToString(), speed.ValueText.text);
			Tap("Parus02");
			// The delta is the sail's speed gain over Parus01 in Greeny_text colour: speeds 12 and
			// 10 read +2; selecting rum, which has no speed, clears it.
			Assert.Equal("+" + (Item("Parus02")._Speed - Item("Parus01")._Speed), speed.DeltaText.text);
			Assert.Equal(ConfigPanel.Singleton.Greeny_text, speed.DeltaText.color);
			Tap("Rum");
			Assert.Equal(string.Empty, speed.DeltaText.text);
		}

		[Fact]
		public void AFullHoldRefusesGoods()
		{
			EnterTown();
			ConfigPanel.RecalcMass();
			// Fills the remaining capacity with food, capacity being __TrumExtension × 100 mass
			// units: an extension of 50 with 4200 used leaves 800, which at a food mass of 20 is
			// 40 units; integer division keeps the fill at or below the limit.
			ConfigPanel.AddTovarUNIVERSAL(Item("Food")._SysIndex, (ConfigPanel.__TrumExtension * 100 - ConfigPanel.__Mass) / Item("Food")._Mass);
			ConfigPanel.AddTovarUNIVERSAL(Item("Wood")._SysIndex, 5, Events.InTown_SAVEINDEX);
			int piastres = ConfigPanel.Piastr.Get(), wood = Count("Wood");
			ConfigPanel.TowIndex = Item("Wood")._SysIndex;
			// The full hold refuses the wood: neither its count nor the piastres change, and
			// moving stored wood back is refused too.
			ConfigPanel.Singleton.BUY_DEFAULT(1);
			Assert.Equal(wood, Count("Wood"));
			Assert.Equal(piastres, ConfigPanel.Piastr.Get());
			Trum_managment_new.singletone.OpenStorage();
			Tap("Wood");
			UI_Hold.singletne.SellTen();
			Assert.Equal(5, Count("Wood", Events.InTown_SAVEINDEX));
			Assert.Equal(wood, Count("Wood"));
		}

		[Fact]
		public void BuyingWithoutEnoughPiastresIsRefused()
		{
			EnterTown();
			ConfigPanel.Piastr.Set(Item("Parus02")._Price.Get() - 1);
			int sails = Count("Parus02");
			Trum_managment_new.singletone.OpenMarket();
			Tap("Parus02");
			UI_Hold.singletne.SellOne();
			Assert.Equal(sails, Count("Parus02"));
			Assert.Equal(Item("Parus02")._Price.Get() - 1, ConfigPanel.Piastr.Get());
		}
	}
}
