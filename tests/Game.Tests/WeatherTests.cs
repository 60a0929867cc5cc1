/*
 * Checks weather, day and night lighting, the sea's swell, and props and figures in locations.
 * Each fact sets global state on Events, NewGlobalMap and the ship, runs frames, and reads back
 * lights, render settings, particles and transforms. The helpers find the camera's weather
 * particle systems, compare colours channel by channel, read a material's tint through reflection,
 * measure swell by sampling sea height each frame, and load a location at a world point.
 */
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

		/// <summary>
		/// The tornado fact expects the camera's children 0 and 1 both to emit once rain and wind
		/// start.
		/// </summary>
		static ParticleSystem CameraWeather(int child)
		{
			return H_camera.CurCamera.transform.GetChild(child).GetComponent<ParticleSystem>();
		}

		static void Near(Color expected, Color actual)
		{
			// Each channel is compared to 3 decimal places, so small float drift in blended
			// colours passes.
			Assert.Equal(expected.r, actual.r, 3);
			Assert.Equal(expected.g, actual.g, 3);
			Assert.Equal(expected.b, actual.b, 3);
			Assert.Equal(expected.a, actual.a, 3);
		}

		// The stand-in's Material keeps its colours but has no GetColor yet.
		static Color Tint(Material material)
		{
			// The tint is read from Material's private colors dictionary. If "_Tint" was never
			// set, the lookup below throws.
			var colors = (Dictionary<string, Color>)typeof(Material).GetField("colors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(material);
			return colors["_Tint"];
		}

		// How far the sea under the ship rises and falls over ten seconds, as the ship reads it.
		static float Swell(Ship ship)
		{
			// The sample range starts inverted, so the first sample sets both ends. The result is
			// the peak-to-peak height.
			float low = float.MaxValue, high = float.MinValue;
			for (int i = 0; i < 200; i++)
			{
				Frames(1, 0.05f);
				float sea = SeaHeightGrid.singletone.GetDepth_Point(ship.transform.position.x, ship.transform.position.z);
				low = System.Math.Min(low, sea);
				high = System.Math.Max(high, sea);
			}
			return high - low;
		}

		[Fact]
		public void AnHourPassingUnderATornadoBringsRainWindFogAndARougherSea()
		{
			AtSea();
			// Rain, wind and both camera emitters are cleared first, so the assertions that follow
			// show the tornado turning them on.
			Events.RAIN = Events.WIND = false;
			Events.RainPower = Events.WindPower = 0;
			CameraWeather(0).enableEmission = CameraWeather(1).enableEmission = false;
			T_Core.MyShip.transform.position = H_Network.singletone.torn1.transform.position;
			float calmSea = SeaWaterAnim.waterSpeed;
			// DayProc sits just short of hour 14, so the next frame crosses the hour and the
			// tornado's weather is applied at that point.
			NewGlobalMap.DayProc = 13.9999f;
			Frames(1, 0.05f);
			Assert.True(Events.RAIN);
			Assert.True(Events.WIND);
			Assert.True(CameraWeather(0).enableEmission);
			Assert.True(CameraWeather(1).enableEmission);
			Assert.True(T_Core.MySelf.SingletonePC.MyWind.isPlaying);
			// The fog target must land between 0.04 and 0.05.
			Assert.InRange(Events.FogPowerTarg, 0.025f + 0.015f, 0.035f + 0.015f);
			Assert.Equal(3f, WeatherController.WEA_FireTime);
			Assert.Equal(0.8f, WeatherController.WEA_PrecissinOffset, 3);
			// Twelve frames with a step of 1 bring rain and wind power fully to 1.
			Frames(12, 1f);
			Assert.Equal(1f, Events.RainPower);
			Assert.Equal(1f, Events.WindPower);
			Assert.True(SeaWaterAnim.waterSpeed > calmSea);
			// The second offset speed runs at -0.1 times the water speed, so it grows with the
			// rougher sea.
			Assert.Equal(-SeaWaterAnim.waterSpeed * 0.1f, SeaWaterAnim.ofs2Speed, 5);
			Assert.Equal(Events.FogPower, RenderSettings.fogDensity);
		}

		[Fact]
		public void AShipRidesHigherWavesInAStormThanInACalm()
		{
			Ship ship = AtSea();
			NewGlobalMap.DayProc = 13.5f;
			Events.RAIN = Events.WIND = false;
			Events.RainPower = Events.WindPower = 0;
			float calm = Swell(ship);
			// near a tornado, out of its reach: the next hour brings its storm
			ship.transform.position = H_Network.singletone.torn1.transform.position + new Vector3(30, 0, 0);
			NewGlobalMap.DayProc = 13.9999f;
			Frames(220, 0.05f);
			Assert.Equal(1f, Events.WindPower);
			float storm = Swell(ship);
			// Storm swell must be more than 1.3 times the calm swell. For example, a calm range of
			// 1.0 needs more than 1.3.
			Assert.True(storm > calm * 1.3f);
		}

		[Fact]
		public void TheSunShinesByDayAndTheMoonAndStarsByNight()
		{
			AtSea();
			Events.RAIN = false;
			Events.RainPower = 0;
			// Hours 12 and 13 are given the same light colour, so any blend at 13.5 yields exactly
			// that colour.
			Events.Singletone.HoursColor_Light[12] = Events.Singletone.HoursColor_Light[13] = new Color(1, 0.9f, 0.8f, 1);
			NewGlobalMap.DayProc = 13.5f;
			Frames(1, 0.05f);
			Assert.True(Events.Singletone.Sun.gameObject.activeSelf);
			Assert.False(Events.Singletone.Moon.gameObject.activeSelf || Events.Singletone.MoonHalf.gameObject.activeSelf);
			Near(new Color(1, 0.9f, 0.8f, 1), WeatherController.dirmain.color);
			Near(Events.Singletone.HoursColor_Shadow[13], RenderSettings.ambientLight);
			Near(Events.Singletone.HoursColor_Fog[13], RenderSettings.fogColor);
			Assert.True(WeatherController.LightPos.y > 0);
			// The stars' tint alpha is negative by day and positive at night.
			Assert.True(Tint(Events.Singletone.StarsMtrl).a < 0);

			NewGlobalMap.DayProc = 1.5f;
			Frames(1, 0.05f);
			Assert.False(Events.Singletone.Sun.gameObject.activeSelf);
			// At night exactly one of the full and half moons is shown.
			Assert.True(Events.Singletone.Moon.gameObject.activeSelf != Events.Singletone.MoonHalf.gameObject.activeSelf);
			Near(Events.Singletone.HoursColor_Light[1], WeatherController.dirmain.color);
			Near(Events.Singletone.HoursColor_Shadow[1], RenderSettings.ambientLight);
			Assert.True(Tint(Events.Singletone.StarsMtrl).a > 0);

			// The target skybox cycles through four values, wrapping from 3 back to 0.
			Events.TargetSkyBox = (Events.TargetSkyBox + 1) % 4;
			Frames(15, 1f);
			// An instantiated material is named after its texture with " (Instance)" appended.
			Assert.Equal(WeatherController.Singletoon.SkyBoxMaterialTextures[Events.TargetSkyBox].name + " (Instance)", SkyBoxAlign.MyRneder.material.name);
		}

		// A location as the open world builds it from its file, with its middle at a point of the world.
		static GameObject Location(string name, Vector3 at)
		{
			// The world point is turned into location coordinates by adding OFFSET and dividing by
			// SCALE_COORD.
			return Location_Load.singletone.LOAD(name, (at + NewGlobalMap.OFFSET) / NewGlobalMap.SCALE_COORD, 0, false);
		}

		[Fact]
		public void TheTownsLightsBurnByNightItsLighthouseShowsNearTheCameraAndTheFestiveHatFollowsTheDate()
		{
			Ship ship = AtSea();
			NewGlobalMap.DayProc = 21.5f;
			GameObject town = Location("Town0", ship.transform.position + new Vector3(100, 0, 0));
			Light light = town.GetComponentInChildren<LightOnlyNight>().GetComponent<Light>();
			Renderer lighthouse = town.GetComponentInChildren<LightHouse>().GetComponent<Renderer>();
			Frames(1, 0.05f);
			// At 21.5 the town 100 units away has its night light on and the lighthouse hidden.
			// Moving onto the town at noon reverses both after 45 frames.
			Assert.True(light.enabled);
			Assert.False(lighthouse.enabled);
			Assert.False(lighthouse.transform.GetChild(0).GetComponent<Renderer>().enabled);
			NewGlobalMap.DayProc = 12f;
			ship.transform.position += new Vector3(100, 0, 0);
			Frames(45, 0.05f);
			Assert.False(light.enabled);
			Assert.True(lighthouse.enabled);
			Assert.True(lighthouse.transform.GetChild(0).GetComponent<Renderer>().enabled);

			// The pirate's child 0/1 is active on day 22 of month 2 but not on day 23. A new
			// pirate is instantiated for each date because the choice is made when it starts.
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
			// RAIN is set again each frame for up to 120 frames. A flash counts when blue rises
			// more than 0.05 above Was_LightGamma.
			for (int i = 0; i < 120 && !flashed; i++)
			{
				Events.RAIN = true;
				Frames(1, 0.05f);
				flashed = WeatherController.dirmain.color.b > WeatherController.Was_LightGamma.b + 0.05f;
			}
			Assert.True(flashed);
			Events.RAIN = false;
			Events.RainPower = 0;
			// Forty frames after the rain stops, the light is back to its base colour.
			Frames(40, 0.05f);
			Near(WeatherController.Was_LightGamma, WeatherController.dirmain.color);
		}

		[Fact]
		public void TheTownsLampSwingsAndFlickersAndTheIsletsPalmsSway()
		{
			Ship ship = AtSea();
			lampada lamp = Location("Town0", ship.transform.position + new Vector3(30, 0, 0)).GetComponentInChildren<lampada>();
			// Distinct red values show flicker, and green stays at 0.8 times red throughout.
			var brightness = new HashSet<float>();
			for (int i = 0; i < 40; i++)
			{
				Frames(1, 0.05f);
				brightness.Add(lamp.Lamp.color.r);
				Assert.Equal(lamp.Lamp.color.r * 0.8f, lamp.Lamp.color.g, 4);
				Assert.InRange(lamp.Lamp.color.r, 0f, 1f);
			}
			Assert.True(brightness.Count > 1);
			// After 40 frames the lamp's z rotation reads 17 degrees, to one decimal place.
			Assert.Equal(17f, lamp.transform.localRotation.eulerAngles.z, 1);

			WindPalms palm = Location("Islet", ship.transform.position + new Vector3(0, 0, 30)).GetComponentInChildren<WindPalms>();
			Quaternion upright = palm.transform.rotation;
			// the swing starts at a rolled phase and passes upright twice a cycle, so the widest sway over the second counts
			float sway = 0;
			for (int i = 0; i < 20; i++)
			{
				Frames(1, 0.05f);
				sway = System.Math.Max(sway, Quaternion.Angle(upright, palm.transform.rotation));
			}
			Assert.True(sway > 0);
			// The palm's widest sway from its starting rotation must lie between 0 and 3 degrees.
			Assert.True(sway < 3);
		}

		static bool Turned(Transform part)
		{
			// A part counts as turned once its local rotation is more than 1 degree from identity.
			return Quaternion.Angle(Quaternion.identity, part.localRotation) > 1;
		}

		[Fact]
		public void PiratesOnTheShipsAndInTownTurnTheirBodiesAndHeads()
		{
			PirateOnShip onShip = AtSea().GetComponentInChildren<PirateOnShip>();
			PirateAnimation inTown = Object.Instantiate(Location_Load.singletone.Prefabs[53]).GetComponent<PirateAnimation>();
			bool turned = false;
			// each turn comes on a roll: 300 frames left about one run in 3000 without one, 1000 leave none in practice
			for (int i = 0; i < 1000 && !turned; i++)
			{
				Frames(1, 0.05f);
				turned = Turned(onShip.Case) && Turned(onShip.Head) && Turned(inTown.Case) && Turned(inTown.Head);
			}
			Assert.True(turned);
			// The head's rotation equals the Euler angles stored in its fields, so the fields
			// drive the transform.
			Assert.Equal(Quaternion.Euler(onShip._headRotationX, onShip._headRotationY, onShip._headRotationZ).eulerAngles, onShip.Head.localRotation.eulerAngles);
			Assert.Equal(Quaternion.Euler(inTown._caseRotationX, inTown._caseRotationY, inTown._caseRotationZ).eulerAngles, inTown.Case.localRotation.eulerAngles);
		}

		[Fact]
		public void TheOfficersOnDeckLiveByTheirAnglesToTheCamera()
		{
			ParticleSystem officers = AtSea().GetComponentInChildren<PFX_Officers>().GetComponent<ParticleSystem>();
			Frames(1, 0.05f);
			var particles = new ParticleSystem.Particle[7];
			Assert.Equal(7, officers.GetParticles(particles));
			// Camera yaw is mapped to reversed 10-degree sectors out of 36. For example, a yaw of
			// 90 gives 36 - 9 = 27.
			int camera = (int)(36 - Auto_camera.singletone.MainCamera.transform.rotation.eulerAngles.y / 10);
			for (int i = 0; i < 7; i++)
			{
				// C# % can return a negative value, so 36 is added back. With 27, an offset of 0
				// gives (27 + 9) % 36 = 0, and the expected lifetime is then 5.
				int angle = (camera + 9 + PFX_Officers.angle[i % 7]) % 36;
				Assert.Equal((angle < 0 ? angle + 36 : angle) + 5, particles[i].lifetime);
			}
		}

		[Fact]
		public void TheIsletsGullsWakeWhenTheShipComesNear()
		{
			Ship ship = AtSea();
			PlayFromDst place = Location("Islet", ship.transform.position + new Vector3(20, 0, 0)).GetComponentInChildren<PlayFromDst>();
			GameObject gulls = place.transform.GetChild(0).gameObject;
			Frames(1, 0.05f);
			Assert.False(gulls.activeSelf);
			// The ship closes 17 of the 20 units to the islet's middle. The gulls wake, and the
			// PlayFromDst component is destroyed.
			ship.transform.position += new Vector3(17, 0, 0);
			Frames(1, 0.05f);
			Assert.True(gulls.activeSelf);
			Assert.False(place);
		}

		[Fact]
		public void TheTownPirateWearsHisHatInTown2105()
		{
			AtSea();
			NewGlobalMap.Day.Set(23);
			NewGlobalMap.Month.Set(2);
			// Replacing Town_Event with SaveIndex 2105 keeps the hat on day 23, which the earlier
			// fact shows is otherwise bare.
			Events.Town_Event = new GameObject("town").AddComponent<NewEvent>();
			Events.Town_Event.SaveIndex = 2105;
			GameObject pirate = Object.Instantiate(Location_Load.singletone.NPC_night);
			Frames(1, 0.05f);
			Assert.True(pirate.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
		}
	}
}
