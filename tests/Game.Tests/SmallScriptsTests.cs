using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SmallScriptsTests : GameScene
	{
		public SmallScriptsTests() : base(true)
		{
		}

		[Fact]
		public void TheBoughtRewardsIconFliesToThePurseFadesAndIsGoneAfterHalfASecond()
		{
			Frames(1);
			flyAnim fly = NEW_UI_aditional.singletne.UI_monetization_bougth.GetComponentInChildren<flyAnim>(true);
			GameObject icon = fly.gameObject;
			Vector3 from = icon.transform.position;
			ConfigPanel.Gold.Set(60);
			Object.FindObjectOfType<Monetiz>().Act_Monetiz_BTN(0);
			Frames(1, 0.1f);
			Vector3 flown = from + (fly.To - from) * 0.2f;
			Assert.Equal(flown.x, icon.transform.position.x, 3);
			Assert.Equal(flown.y, icon.transform.position.y, 3);
			Assert.Equal(0.8f, fly.Myself.color.a, 3);
			Frames(3, 0.1f);
			Assert.True(icon);
			Frames(1, 0.1f);
			Assert.False(icon);
		}

		[Fact]
		public void ThePhonesBuildRemovesThePcsPartsAndLaysOutItsOwn()
		{
			Frames(1);
			Assert.False((Slider)typeof(NewControlling).GetField("moralePC", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NewControlling.singletone));
			Slider morale = NewControlling.singletone.Morale;
			Assert.True(morale.gameObject.activeInHierarchy);
			Assert.Equal(new Color(1, 1, 1, 0.9f), morale.GetComponent<Image>().color);
			Assert.Equal(new Vector3(1.25f, 1.25f, 1), morale.transform.localScale);
			Assert.Equal(new Vector2(0, -60), ((RectTransform)morale.transform).anchoredPosition);
		}
	}
}
