using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WeatherTests : GameScene
	{
		public WeatherTests() : base(true)
		{
		}

		// The returning player's ship out at sea, the open sea all round, the game's clock running (NewControlling adds to it each frame).
		static void AtSea()
		{
			Frames(40, 0.05f);
			for (int i = 0; i < 140; i++)
				for (int j = 0; j < 70; j++)
				{
					NewGlobalMap.prefIndex[i, j] = 0;
					NewGlobalMap.prefLocation[i, j] = "";
				}
			H_Core.Main_Gameplay = true;
			TUT.proc = 1000;
			NewGlobalMap.MapShowed = NewGlobalMap.MapTargetShowed = false;
			NewGlobalMap.singletone.gameObject.SetActive(false);
			NewGlobalMap.OFFSET = new Vector3(NewGlobalMap.GridToWrldX(69), 0, NewGlobalMap.GridToWrldY(35)) * NewGlobalMap.SCALE_COORD;
			H_camera.ChangeCamera("H_Camera_Main");
			Frames(2, 0.05f);
		}

		static ParticleSystem CameraWeather(int child)
		{
			return H_camera.CurCamera.transform.GetChild(child).GetComponent<ParticleSystem>();
		}

		static void Near(Color expected, Color actual)
		{
			Assert.Equal(expected.r, actual.r, 3);
			Assert.Equal(expected.g, actual.g, 3);
			Assert.Equal(expected.b, actual.b, 3);
			Assert.Equal(expected.a, actual.a, 3);
		}

		// The stand-in's Material keeps its colours but has no GetColor yet.
		static Color Tint(Material material)
		{
			var colors = (Dictionary<string, Color>)typeof(Material).GetField("colors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(material);
			return colors["_Tint"];
		}

		[Fact]
		public void AnHourPassingUnderATornadoBringsRainWindFogAndARougherSea()
		{
			AtSea();
			Events.RAIN = Events.WIND = false;
			Events.RainPower = Events.WindPower = 0;
			CameraWeather(0).enableEmission = CameraWeather(1).enableEmission = false;
			T_Core.MyShip.transform.position = H_Network.singletone.torn1.transform.position;
			float calmSea = SeaWaterAnim.waterSpeed;
			NewGlobalMap.DayProc = 13.9999f;
			Frames(1, 0.05f);
			Assert.True(Events.RAIN);
			Assert.True(Events.WIND);
			Assert.True(CameraWeather(0).enableEmission);
			Assert.True(CameraWeather(1).enableEmission);
			Assert.True(T_Core.MySelf.SingletonePC.MyWind.isPlaying);
			Assert.InRange(Events.FogPowerTarg, 0.025f + 0.015f, 0.035f + 0.015f);
			Assert.Equal(3f, WeatherController.WEA_FireTime);
			Assert.Equal(0.8f, WeatherController.WEA_PrecissinOffset, 3);
			Frames(12, 1f);
			Assert.Equal(1f, Events.RainPower);
			Assert.Equal(1f, Events.WindPower);
			Assert.True(SeaWaterAnim.waterSpeed > calmSea);
			Assert.Equal(-SeaWaterAnim.waterSpeed * 0.1f, SeaWaterAnim.ofs2Speed, 5);
			Assert.Equal(Events.FogPower, RenderSettings.fogDensity);
		}

		[Fact]
		public void TheSunShinesByDayAndTheMoonAndStarsByNight()
		{
			AtSea();
			Events.RAIN = false;
			Events.RainPower = 0;
			Events.Singletone.HoursColor_Light[12] = Events.Singletone.HoursColor_Light[13] = new Color(1, 0.9f, 0.8f, 1);
			NewGlobalMap.DayProc = 13.5f;
			Frames(1, 0.05f);
			Assert.True(Events.Singletone.Sun.gameObject.activeSelf);
			Assert.False(Events.Singletone.Moon.gameObject.activeSelf || Events.Singletone.MoonHalf.gameObject.activeSelf);
			Near(new Color(1, 0.9f, 0.8f, 1), WeatherController.dirmain.color);
			Near(Events.Singletone.HoursColor_Shadow[13], RenderSettings.ambientLight);
			Near(Events.Singletone.HoursColor_Fog[13], RenderSettings.fogColor);
			Assert.True(WeatherController.LightPos.y > 0);
			Assert.True(Tint(Events.Singletone.StarsMtrl).a < 0);

			NewGlobalMap.DayProc = 1.5f;
			Frames(1, 0.05f);
			Assert.False(Events.Singletone.Sun.gameObject.activeSelf);
			Assert.True(Events.Singletone.Moon.gameObject.activeSelf != Events.Singletone.MoonHalf.gameObject.activeSelf);
			Near(Events.Singletone.HoursColor_Light[1], WeatherController.dirmain.color);
			Near(Events.Singletone.HoursColor_Shadow[1], RenderSettings.ambientLight);
			Assert.True(Tint(Events.Singletone.StarsMtrl).a > 0);

			Events.TargetSkyBox = (Events.TargetSkyBox + 1) % 4;
			Frames(15, 1f);
			Assert.Equal(WeatherController.Singletoon.SkyBoxMaterialTextures[Events.TargetSkyBox].name + " (Instance)", SkyBoxAlign.MyRneder.material.name);
		}

		[Fact]
		public void NightLightsTheLighthouseAndTheFestiveHatFollowTheHourTheCameraAndTheDate()
		{
			AtSea();
			Light lamp = new GameObject("lamp").AddComponent<Light>();
			lamp.gameObject.AddComponent<LightOnlyNight>();
			NewGlobalMap.DayProc = 21.5f;
			Frames(1, 0.05f);
			Assert.True(lamp.enabled);
			NewGlobalMap.DayProc = 12f;
			Frames(45, 0.05f);
			Assert.False(lamp.enabled);

			GameObject lighthouse = new GameObject("lighthouse", typeof(MeshRenderer));
			new GameObject("beam", typeof(MeshRenderer)).transform.SetParent(lighthouse.transform, false);
			lighthouse.transform.position = H_camera.CurCamera.transform.position + new Vector3(100, 0, 0);
			lighthouse.AddComponent<LightHouse>();
			Frames(1, 0.05f);
			Assert.False(lighthouse.GetComponent<Renderer>().enabled);
			Assert.False(lighthouse.transform.GetChild(0).GetComponent<Renderer>().enabled);
			T_Core.MyShip.transform.position += new Vector3(100, 0, 0);
			Frames(40, 0.05f);
			Assert.True(lighthouse.GetComponent<Renderer>().enabled);

			NewGlobalMap.Day.Set(22);
			NewGlobalMap.Month.Set(2);
			GameObject pirate = Object.Instantiate(Location_Load.singletone.NPC_night);
			Frames(1, 0.05f);
			Assert.True(pirate.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
			NewGlobalMap.Day.Set(23);
			pirate = Object.Instantiate(Location_Load.singletone.NPC_night);
			Frames(1, 0.05f);
			Assert.False(pirate.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
		}
	}
}
