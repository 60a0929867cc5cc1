/*
 * Checks the item catalogue and the goods, money and ship-parameter calculations built on it,
 * reading ConfigPanel's static state in a returning player's level after at least one frame.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GoodsTests : GameScene
	{
		public GoodsTests() : base(true)
		{
		}

		[Fact]
		public void TheCatalogueHoldsEveryItemInItsOrderWithTheLinksTheCodeUses()
		{
			Frames(1);
			Transform list = ConfigPanel.Singleton.TowarsList;
			Assert.Equal(88, list.childCount);
			// Each child's _SysIndex equals its position, so an index can look an item up in the
			// list.
			for (int i = 0; i < list.childCount; i++) Assert.Equal(i, list.GetChild(i).GetComponent<Tovar>()._SysIndex);
			Assert.Equal("Rum", TowarListLoad.Rum._ID);
			Assert.Equal(AWE_global.SlotType.Team_Parus, TowarListLoad.TEAM_rank_P1._Type);
			Assert.Equal(AWE_global.SlotType.Team_wunded, TowarListLoad.TEAM_rank_Wund5._Type);
		}

		[Fact]
		public void GoodsAndMoneyComeAndGoAndTheirTextsFollow()
		{
			Frames(1);
			int wood = Item("Wood")._SysIndex;
			Assert.True(ConfigPanel.AddTovarUNIVERSAL(wood, 3));
			ConfigPanel.DecTowarUNIVERSAL(wood, 1);
			Assert.Equal(2, ConfigPanel.GetTowarCountUNIVERSAL(wood));
			ConfigPanel.ChangePiastr(-100, true);
			// 900 after taking 100 means the save starts at 1000; passing true updates the display
			// text.
			Assert.Equal("900", ConfigPanel.Singleton.PiastrOutput.text);
			int xp = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex);
			ConfigPanel.ChangeXpPoints(5, false);
			Assert.Equal(xp + 5, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex));
			// GoldEnought must fail for one more than the gold held.
			Assert.False(ConfigPanel.GoldEnought(ConfigPanel.Gold.Get() + 1, false));
		}

		[Fact]
		public void BetterSailsMakeTheShipFasterAndTooFewSailorsLessEffective()
		{
			Frames(1);
			// slot 60 takes the sails
			int speed = ConfigPanel.__Speed;
			// Slot 60 is emptied first so Parus03 can be fitted; speed is compared with the value
			// read before.
			ConfigPanel.Singleton.AllSlots_eqindx[60].Set(-1);
			ConfigPanel.AddTovarUNIVERSAL(Item("Parus03")._SysIndex, 1, 0, true);
			Assert.True(ConfigPanel.__Speed > speed);
			float effective = ConfigPanel.Efective_Parus;
			// Removes every rank-2 sailor; sail efficiency must drop once the parameters are
			// recalculated.
			ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex));
			ConfigPanel.CalculateShipParametrs(true, true);
			Assert.True(ConfigPanel.Efective_Parus < effective);
		}
	}
}
