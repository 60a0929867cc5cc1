using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SmallScriptsTests : Scene
	{
		[Fact]
		public void FlyAnimMovesTowardItsTargetFadesAndIsGoneAfterHalfASecond()
		{
			GameObject go = new GameObject("coin", typeof(RectTransform));
			go.SetActive(false);
			flyAnim fly = go.AddComponent<flyAnim>();
			fly.Myself = go.AddComponent<Image>();
			fly.To = new Vector3(10, 0, 0);
			go.SetActive(true);
			Frames(1, 0.1f);
			Assert.Equal(2f, go.transform.position.x, 3);
			Assert.Equal(0.8f, fly.Myself.color.a, 3);
			Frames(3, 0.1f);
			Assert.True(go);
			Frames(1, 0.1f);
			Assert.False(go);
		}

		[Fact]
		public void PositionFallowFollowsItsTargetAfterUpdate()
		{
			GameObject target = new GameObject("ship");
			GameObject marker = new GameObject("marker");
			marker.AddComponent<Position_fallow>().align_to = target.transform;
			target.transform.position = new Vector3(3, 4, 5);
			Frames(1);
			Assert.Equal(new Vector3(3, 4, 5), marker.transform.position);
		}

		[Fact]
		public void PcOnlyRemovesItsObject()
		{
			GameObject go = new GameObject("pc button");
			go.AddComponent<PC_Only>();
			Frames(1);
			Assert.False(go);
		}

		[Fact]
		public void MobileScriptsApplyTheirValuesInAwake()
		{
			GameObject go = new GameObject("panel", typeof(RectTransform));
			go.SetActive(false);
			Set(go.AddComponent<Mobile_color>(), "color", new Color(1, 0, 0, 1));
			Set(go.AddComponent<Mobile_scale>(), "scaleTo", new Vector3(2, 2, 2));
			Set(go.AddComponent<Mobile_anchored_position>(), "anchoredPosition", new Vector2(5, -7));
			go.SetActive(true);
			Assert.Equal(new Color(1, 0, 0, 1), go.GetComponent<Image>().color);
			Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
			Assert.Equal(new Vector2(5, -7), ((RectTransform)go.transform).anchoredPosition);
		}
	}
}
