/*
 * Checks the shop's special offers: the local offers read at start, web offers read from a file
 * address, and the refusal of a gold price the player cannot pay, all on the Monetiz found once by
 * the constructor.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MonetizTests : GameScene
	{
		readonly Monetiz shop;

		public MonetizTests() : base(true)
		{
			// The first Monetiz found in the scene, shared by the test's steps.
			shop = Object.FindObjectOfType<Monetiz>();
		}

		[Fact]
		public void TheLocalOffersAreReadAndTheirButtonsShown()
		{
			Frames(1);
			Assert.Equal("Special offers!", shop.ActionText.text);
			for (int i = 0; i < 5; i++) Assert.True(shop.MonetizBtn[i].gameObject.activeSelf);
			Assert.Equal("Monetiz_1", shop.MonetizRaw[0].texture.name);
			// Offer 0 has price -50; the gold test below refuses it with 49 gold.
			Assert.Equal(-50, Monetiz.PRICE[0].Get());
		}

		[Fact]
		public void WebOffersNeedTheNetworkAndStayHidden()
		{
			string web = Save("web_offers.txt");
			// A one-line offer file: its image name lands in slot 5, after the five local offers,
			// yet buttons 5 to 14 stay hidden.
			File.WriteAllText(web, "Изображение http://offers/web_1.png Цена -10 Золото 1 Пиастры 100\n");
			shop.URL_script = "file://" + web;
			// 250 frames of 0.05 give the shop time to read the file.
			Frames(250, 0.05f);
			Assert.Equal("http://offers/web_1.png", Monetiz.ImageFilename[5]);
			for (int i = 5; i < 15; i++) Assert.False(shop.MonetizBtn[i].gameObject.activeSelf);
			Assert.True(shop.MonetizBtn[0].gameObject.activeSelf);
		}

		[Fact]
		public void AGoldPriceIsRefusedWhenGoldIsShort()
		{
			Frames(1);
			Tovar rum = Item("Rum");
			int rums = ConfigPanel.GetTowarCountUNIVERSAL(rum._SysIndex);
			ConfigPanel.Gold.Set(49);
			shop.Act_Monetiz_BTN(0);
			Assert.Equal(49, ConfigPanel.Gold.Get());
			Assert.Equal(rums, ConfigPanel.GetTowarCountUNIVERSAL(rum._SysIndex));
			Assert.False(NEW_UI_aditional.singletne.UI_monetization_bougth.activeSelf);
			Assert.Equal(H_Localization.GetTextLang("not_enough_gold"), H_Message.singletone.MessageText.text);
		}
	}
}
