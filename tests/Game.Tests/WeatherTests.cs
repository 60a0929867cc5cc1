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
			[Fact]
		public void RainBringsLightningThatBrightensTheLightAndFadesAway()
		{
			AtSea();
			NewGlobalMap.DayProc = 13.5f;
			bool flashed = false;
			for (int i = 0; i < 120 && !flashed; i++)
			{
				Events.RAIN = true;
				Frames(1, 0.05f);
				flashed = WeatherController.dirmain.color.b > WeatherController.Was_LightGamma.b + 0.05f;
			}
			Assert.True(flashed);
			Events.RAIN = false;
			Events.RainPower = 0;
			Frames(40, 0.05f);
			Near(WeatherController.Was_LightGamma, WeatherController.dirmain.color);
		}

		[Fact]
		public void TheLampSwingsAndFlickersAndThePalmsSway()
		{
			AtSea();
			GameObject lampObject = new GameObject("lamp");
			lampObject.SetActive(false);
			lampada lamp = lampObject.AddComponent<lampada>();
			lamp.Lamp = lampObject.AddComponent<Light>();
			lamp.BaseColor = new Color(1, 0.8f, 0.5f, 1);
			lampObject.SetActive(true);
			var brightness = new HashSet<float>();
			for (int i = 0; i < 40; i++)
			{
				Frames(1, 0.05f);
				brightness.Add(lamp.Lamp.color.r);
				Assert.Equal(lamp.Lamp.color.r * 0.8f, lamp.Lamp.color.g, 4);
				Assert.InRange(lamp.Lamp.color.r, 0f, 1f);
			}
			Assert.True(brightness.Count > 1);
			Assert.Equal(17f, lampObject.transform.localRotation.eulerAngles.z, 1);

			GameObject palm = new GameObject("palm");
			Quaternion upright = Quaternion.Euler(0, 90, 0);
			palm.transform.rotation = upright;
			palm.AddComponent<WindPalms>();
			Frames(20, 0.05f);
			float sway = Quaternion.Angle(upright, palm.transform.rotation);
			Assert.True(sway > 0);
			Assert.True(sway < 3);
		}

		[Fact]
		public void PiratesOnShipsTurnTheirBodiesAndHeads()
		{
			AtSea();
			GameObject pirate = new GameObject("pirate");
			PirateOnShip onShip = pirate.AddComponent<PirateOnShip>();
			onShip.Case = new GameObject("body").transform;
			onShip.Head = new GameObject("head").transform;
			bool turned = false;
			for (int i = 0; i < 300 && !turned; i++)
			{
				Frames(1, 0.05f);
				turned = Quaternion.Angle(Quaternion.identity, onShip.Case.localRotation) > 1 && Quaternion.Angle(Quaternion.identity, onShip.Head.localRotation) > 1;
			}
			Assert.True(turned);
			Assert.Equal(Quaternion.Euler(onShip._headRotationX, onShip._headRotationY, onShip._headRotationZ).eulerAngles, onShip.Head.localRotation.eulerAngles);
		}

		[Fact]
		public void TheOfficersParticlesLiveByTheirAnglesAsFarAsTheShipsHealthReaches()
		{
			AtSea();
			ParticleSystem officers = new GameObject("officers").AddComponent<ParticleSystem>();
			officers.gameObject.AddComponent<PFX_Officers>().PercentHP = 0.5f;
			officers.Emit(14);
			Frames(1, 0.05f);
			var particles = new ParticleSystem.Particle[14];
			Assert.Equal(14, officers.GetParticles(particles));
			int camera = (int)(36 - Auto_camera.singletone.MainCamera.transform.rotation.eulerAngles.y / 10);
			for (int i = 0; i < 7; i++)
			{
				int angle = (camera + 9 + PFX_Officers.angle[i]) % 36;
				Assert.Equal((angle < 0 ? angle + 36 : angle) + 5, particles[i].lifetime);
				Assert.Equal(2f, particles[i + 7].lifetime);
			}
		}

		[Fact]
		public void APlaceWakesWhenTheShipComesNear()
		{
			AtSea();
			GameObject place = new GameObject("place");
			GameObject inside = new GameObject("inside");
			inside.transform.SetParent(place.transform, false);
			inside.SetActive(false);
			place.transform.position = T_Core.MyShip.transform.position + new Vector3(20, 0, 0);
			place.AddComponent<PlayFromDst>();
			Frames(1, 0.05f);
			Assert.False(inside.activeSelf);
			place.transform.position = T_Core.MyShip.transform.position + new Vector3(4, 0, 0);
			Frames(1, 0.05f);
			Assert.True(inside.activeSelf);
			Assert.Null(place.GetComponent<PlayFromDst>());
		}

		[Fact]
		public void TheTownPirateWearsHisHatInTown2105()
		{
			AtSea();
			NewGlobalMap.Day.Set(23);
			NewGlobalMap.Month.Set(2);
			Events.Town_Event = new GameObject("town").AddComponent<NewEvent>();
			Events.Town_Event.SaveIndex = 2105;
			GameObject pirate = Object.Instantiate(Location_Load.singletone.NPC_night);
			Frames(1, 0.05f);
			Assert.True(pirate.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
		}
	}
}
