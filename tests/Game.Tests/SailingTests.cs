using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SailingTests : GameScene
	{
		public SailingTests() : base(true)
		{
		}

		// The point of the sea (its level plane) under a point of the screen.
		static Vector3 OnSea(Vector2 point)
		{
			Ray ray = H_camera.CurCamera.GetComponent<Camera>().ScreenPointToRay(point);
			// Moves along the ray to y = 0. With origin y 10 and direction y -0.5 the factor is
			// -20, and origin + 20 × direction is at height 0. A ray with direction.y 0 divides by
			// zero and gives infinite or NaN coordinates.
			return ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
		}

		// The way the ship sails: its bow is its -z.
		static Vector3 Bow(Ship ship)
		{
			return -ship.transform.forward;
		}

		[Fact]
		public void TheShipFloatsOnTheWavesAndSailsByItsSailsAndItsStatistics()
		{
			Ship ship = AtSea();
			// Two points of the height grid: after five frames the first has moved and the two
			// differ, while the smoothed depth stays within ±0.1.
			float a = SeaHeightGrid.singletone.GetDepth_Point(0, 0), b = SeaHeightGrid.singletone.GetDepth_Point(1.3f, 0.4f);
			Frames(5, 0.05f);
			Assert.NotEqual(a, SeaHeightGrid.singletone.GetDepth_Point(0, 0));
			Assert.NotEqual(a, b);
			Assert.InRange(SeaHeightGrid.singletone.GetDepth_Smoots(0, 0), -0.1f, 0.1f);

			Vector3 start = ship.transform.position, bow = Bow(ship);
			Quaternion tilt = ship.MyVisualTransform.localRotation;
			NewControlling.singletone.SetParusSpeed(1);
			Frames(80, 0.05f);
			Vector3 way = ship.transform.position - start;
			// Height is dropped so that bobbing on the waves does not count as sailing.
			way.y = 0;
			Assert.True(way.magnitude > 1f, "sailed " + way.magnitude);
			// A cosine above 0.99 keeps the way within about 8° of the bow.
			Assert.True(Vector3.Dot(way, bow) / way.magnitude > 0.99f);
			Assert.InRange(ship.transform.position.y, -0.1f, 0.2f);
			Assert.NotEqual(tilt, ship.MyVisualTransform.localRotation);
			Assert.Equal(1f, ship.Ship_CurrentSpeed);

			// faster with better statistics
			float slow = ship.GetComponent<Rigidbody>().velocity.magnitude;
			// Doubling the speed statistic must raise the velocity at least 1.5 times within 20
			// frames.
			ConfigPanel.__Speed *= 2;
			Frames(20, 0.05f);
			Assert.True(ship.GetComponent<Rigidbody>().velocity.magnitude > slow * 1.5f);

			// an AI ship sails by its template's statistics
			Ship ai = Enemy("Пират_3", ship.transform.position + new Vector3(3, 0, 0));
			// Only the AI's way after its first 40 frames is measured.
			Frames(40, 0.05f);
			start = ai.transform.position;
			Frames(20, 0.05f);
			way = ai.transform.position - start;
			way.y = 0;
			Assert.True(way.magnitude > 0.3f, "the AI ship sailed " + way.magnitude);
			Assert.True(Vector3.Dot(way, Bow(ai)) / way.magnitude > 0.99f);
		}

		[Fact]
		public void WithTheSailsDownTheShipIsNotPushedForward()
		{
			Ship ship = AtSea();
			Assert.Equal(0f, ship.Ship_TargetSpeed);
			Vector3 start = ship.transform.position;
			// Turning with no sail up must leave the ship where it was.
			NewControlling.singletone.Rot_RIGHT();
			Frames(40, 0.05f);
			Vector3 way = ship.transform.position - start;
			way.y = 0;
			Assert.True(way.magnitude < 0.001f, "moved " + way.magnitude);
			Assert.Equal(0f, ship.GetComponent<Rigidbody>().velocity.z, 3);

			// sails taken in: the ship slows to a stop
			NewControlling.singletone.SetParusSpeed(1);
			Frames(40, 0.05f);
			NewControlling.singletone.SetParusSpeed(0);
			Frames(80, 0.05f);
			Assert.Equal(0f, ship.Ship_CurrentSpeed);
			Assert.True(ship.GetComponent<Rigidbody>().velocity.magnitude < 0.01f);
		}

		[Fact]
		public void TheRudderTurnsTheShipToItsSide()
		{
			Ship ship = AtSea();
			NewControlling.singletone.SetParusSpeed(1);
			float heading = ship.Ship_RotationCurr360;
			Vector3 bow = Bow(ship);
			NewControlling.singletone.setRight_touch(true);
			Frames(30, 0.05f);
			NewControlling.singletone.setRight_touch(false);
			// The rudder is still at full right just after the touch ends.
			Assert.Equal(1f, ship.Ship_RotationChange);
			// DeltaAngle gives the signed shortest difference in -180..180, so a heading from 350
			// to 10 counts as +20, not -340.
			float right = Mathf.DeltaAngle(heading, ship.Ship_RotationCurr360);
			Assert.True(right > 10, "turned " + right);
			// to starboard: the bow now points to the right of where it did (seen from above, clockwise)
			Assert.True(Vector3.Cross(bow, Bow(ship)).y > 0);

			// the rudder's key: the wheel turns and blurs while it turns the ship
			heading = ship.Ship_RotationCurr360;
			bow = Bow(ship);
			NewControlling nc = NewControlling.singletone;
			Quaternion wheel = nc.shturwal.rotation;
			Engine.Press(Key(2));
			Frames(40, 0.05f);
			Assert.NotEqual(wheel, nc.shturwal.rotation);
			Assert.Equal(nc.whell_blured, nc.shturwal_img.sprite);
			Engine.Release(Key(2));
			Frames(1, 0.05f);
			// Key 2 turns the other way: the heading drops by more than 10° and the cross
			// product's y is below 0.
			Assert.True(Mathf.DeltaAngle(heading, ship.Ship_RotationCurr360) < -10);
			Assert.True(Vector3.Cross(bow, Bow(ship)).y < 0);
			Frames(30, 0.05f);
			// Thirty frames after the key is let go, the rudder is back at 0 and the wheel sprite
			// is the normal one.
			Assert.Equal(0f, ship.Ship_RotationChange);
			Assert.Equal(nc.whell_normal, nc.shturwal_img.sprite);
		}

		[Fact]
		public void ThePlayerSteersBySailsKeysAndATapOnTheSea()
		{
			Ship ship = AtSea();
			NewControlling nc = NewControlling.singletone;
			// From sails down the toggle goes to full. Key 1 steps down by half (1, 0.5, 0) and
			// key 0 steps back up.
			nc.Toggle_Speed();
			Assert.Equal(1f, ship.Ship_TargetSpeed);
			Assert.Equal(nc.ParusIcon_100, nc.SpeedToggle_Icon.sprite);
			Hold(Key(1), 1);
			Assert.Equal(0.5f, ship.Ship_TargetSpeed);
			Assert.Equal(nc.ParusIcon_50, nc.SpeedToggle_Icon.sprite);
			Hold(Key(1), 1);
			Assert.Equal(0f, ship.Ship_TargetSpeed);
			Assert.Equal(nc.ParusIcon_0, nc.SpeedToggle_Icon.sprite);
			Hold(Key(0), 1);
			Hold(Key(0), 1);
			Assert.Equal(1f, ship.Ship_TargetSpeed);

			// the speed, red against the wind
			Frames(57, 0.05f);
			Assert.True(float.Parse(nc.Speed_Percent_text.text) > 5);
			Color against = new Color32(248, 107, 66, 255), with = new Color32(238, 255, 161, 255);
			// The colour follows the wind factor: below 1 gives the red of sailing against the
			// wind.
			Assert.Equal(NewControlling.Player_Wind_Affect_keeper < 1 ? against : with, nc.Speed_Percent_text.color);

			// a tap on the sea: the ship sails there by itself, the track shown, and stops
			nc.Toggle_Speed();
			Vector2 point = new Vector2(1300, 650);
			Vector3 target = OnSea(point);
			Tap(point);
			Assert.True(NewControlling.PointTarget);
			Assert.True(nc.TrackHlight.enableEmission);
			Assert.Equal(1f, ship.Ship_TargetSpeed);
			// The target is the sea point under the tap, as OnSea finds it, to within 0.05 in x.
			Assert.InRange(NewControlling.Patch.x, target.x - 0.05f, target.x + 0.05f);
			// At most 400 frames, 20 s of game time, for the ship to arrive. It must stop within
			// 1.4 units of the point.
			for (int i = 0; i < 400 && NewControlling.PointTarget; i++) Frames(1, 0.05f);
			Assert.False(NewControlling.PointTarget);
			Assert.False(nc.TrackHlight.enableEmission);
			Assert.Equal(0f, ship.Ship_TargetSpeed);
			Vector3 left = ship.transform.position - target;
			left.y = 0;
			Assert.True(left.magnitude < 1.4f, "still " + left.magnitude + " away");
		}

		[Fact]
		public void TheCameraFollowsTheShipAndTurnsZoomsAndShakes()
		{
			Ship ship = AtSea();
			H_camera cam = H_camera.CurCamera;
			Assert.Equal("H_Camera_Main", cam.name);
			Assert.Same(cam.GetComponent<Camera>(), Auto_camera.singletone.MainCamera);
			// linked to an enemy: it looks at the enemy from the ship, between the two
			Ship enemy = Enemy("Пират_3", ship.transform.position + new Vector3(4, 0, 4));
			Frames(1, 0.05f);
			Assert.Same(enemy, NewControlling.singletone.CamShipLink[0]);
			NewControlling.singletone.LinkToIt(0);
			Frames(60, 0.05f);
			Vector3 mid = (ship.transform.position + enemy.transform.position) * 0.5f;
			Assert.True((Auto_camera.MidPointSmooth - mid).magnitude < 0.3f);
			Vector3 look = enemy.transform.position - ship.transform.position;
			// The enemy at +4, +4 lies at 45° from the ship. Atan2(x, z) is 0° along +z and 90°
			// along +x, and the camera's Rot_Z must match within 3°.
			Assert.True(Mathf.Abs(Mathf.DeltaAngle(Mathf.Atan2(look.x, look.z) * Mathf.Rad2Deg, cam.Rot_Z)) < 3, "looks at " + cam.Rot_Z);
			Object.Destroy(enemy.gameObject);
			NewControlling.singletone.LinkToIt(-1);

			// sailing, it follows the ship
			NewControlling.singletone.SetParusSpeed(1);
			Frames(40, 0.05f);
			Vector3 off = Auto_camera.singletone.transform.position - ship.transform.position;
			Assert.True(off.magnitude < 0.5f);
			Assert.Equal(Auto_camera.MidPointSmooth, Auto_camera.singletone.transform.position);

			// a drag turns it and lets a linked enemy go
			NewControlling.singletone.LinkToIt(0);
			float rot = cam.Rot_Z;
			Engine.TouchDown(0, new Vector2(900, 500));
			Frames(1, 0.05f);
			// Eight moves of 50 pixels, 900 to 1300, must turn the camera by more than 20° and
			// clear the link.
			for (int x = 950; x <= 1300; x += 50)
			{
				Engine.TouchMove(0, new Vector2(x, 500));
				Frames(1, 0.05f);
			}
			Engine.TouchUp(0);
			Frames(1, 0.05f);
			Assert.True(Mathf.Abs(Mathf.DeltaAngle(rot, cam.Rot_Z)) > 20);
			Assert.Equal(-1, NewControlling.LinkIt);

			// keys 22–29 and the right stick turn it
			rot = cam.Rot_X;
			Hold(Key(22), 5);
			Assert.NotEqual(rot, cam.Rot_X);
			rot = cam.Rot_Z;
			Engine.axes["RStick_X"] = 1;
			Frames(5, 0.05f);
			Assert.Equal(1f, H_Gamepad.Input_RStick_X);
			// A stick value of 0.1 reads as 0, so small deflections are dropped.
			Engine.axes["RStick_X"] = 0.1f;
			Frames(1, 0.05f);
			Assert.Equal(0f, H_Gamepad.Input_RStick_X);
			Assert.NotEqual(rot, cam.Rot_Z);

			// the d-pad zooms
			float zoom = cam.Zoom;
			// DPad down raises Zoom, that is, zooms out. The key state is clear again a frame
			// after release.
			Engine.axes["DPad_Y"] = -1;
			Frames(3, 0.05f);
			Engine.axes["DPad_Y"] = 0;
			Assert.True(cam.Zoom > zoom);
			Frames(1, 0.05f);
			Assert.False(H_Gamepad.L_Down_KeyDowned);

			// shaking
			H_camera.ShakeOnce(30);
			Frames(3, 0.05f);
			Assert.NotEqual(0f, cam.XrotOfs + cam.YrotOfs + cam.ZrotOfs);

			// between the cameras by name
			H_camera.ChangeCamera("H_Camera_Zoom");
			Assert.Equal("H_Camera_Zoom", H_camera.CurCamera.name);
			Assert.False(cam.GetComponent<Camera>().enabled);
			H_camera.ChangeCamera("H_Camera_Main");
			Assert.Same(cam, H_camera.CurCamera);
			Assert.True(cam.enabled);
		}

		[Fact]
		public void ZoomingInPastTheNearestGoesToFirstPersonAndZoomingOutLeavesIt()
		{
			Ship ship = AtSea();
			H_camera cam = H_camera.CurCamera;
			// Holding zoom-in for eight frames passes the nearest zoom into first person at Zoom
			// 0. One frame of zoom-out leaves it, with Zoom_min 1.3.
			Hold(cam.ZoomIn_key, 8);
			Assert.True(Auto_camera.FirstPerson);
			Assert.False(ship.NotFirstPerson.activeSelf);
			Assert.True(ship.MapFP.activeSelf);
			Assert.Same(ship.FirstPersonCampos, cam.Pan_As_Align_To_Object);
			Assert.Equal(0f, cam.Zoom);

			Hold(cam.ZoomOut_key, 1);
			Assert.False(Auto_camera.FirstPerson);
			Assert.True(ship.NotFirstPerson.activeSelf);
			Assert.False(ship.MapFP.activeSelf);
			Assert.Same(Auto_camera.singletone.transform, cam.Pan_As_Align_To_Object);
			Assert.Equal(1.3f, cam.Zoom_min);
		}

		[Fact]
		public void TheCinematicAngleComesAndGoes()
		{
			Ship ship = AtSea();
			H_camera cam = H_camera.CurCamera;
			float rot = cam.Rot_Z;
			// A three-second angle. After 30 frames (1.5 s) the camera follows it. After 70 (3.5
			// s) it is over, and the camera is back on its own point and its old rotation.
			Auto_camera.SetRakurs(ship.LeftRightDamageCamera[0], 3f, ship.transform);
			Assert.Same(ship.LeftRightDamageCamera[0], cam.Pan_As_Align_To_Object);
			Assert.Equal(3f, NewControlling.cinematic);
			Frames(30, 0.05f);
			Assert.True(cam.Rot_As_Fallow_Active);
			Frames(40, 0.05f);
			Assert.Equal(0f, NewControlling.cinematic);
			Assert.Same(Auto_camera.singletone.transform, cam.Pan_As_Align_To_Object);
			Assert.Null(cam.Rot_As_Fallow_object);
			Assert.Equal(rot, Auto_camera.singletone.Rot_wasZ);
		}

		[Fact]
		public void StereoThreeDSplitsTheCameraIntoTwoEyes()
		{
			AtSea();
			H_camera cam = H_camera.CurCamera;
			H_camera.Stereo3D = H_camera.Stereo3D_splitVertical = true;
			H_camera.Stereo3D_eyeDst = 0.02f;
			cam.ResetStereo3D();
			Assert.NotNull(cam.FirstEyeCamera);
			Assert.Same(cam.transform, cam.SecondEyeCamera.transform.parent);
			// Split vertically, the first eye takes the top half of the screen and the second the
			// bottom. Each sits eyeDst to one side of the camera.
			Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), cam.FirstEyeCamera.GetComponent<Camera>().rect);
			Assert.Equal(new Rect(0, 0, 1, 0.5f), cam.SecondEyeCamera.GetComponent<Camera>().rect);
			Assert.Null(cam.SecondEyeCamera.GetComponent<H_camera>());
			Assert.False(cam.GetComponent<Camera>().enabled);
			Assert.True(H_UI_Resizer.singletone.CameraUI_3D.gameObject.activeSelf);
			Assert.Equal(-0.02f, cam.FirstEyeCamera.transform.localPosition.x, 4);
			Assert.Equal(0.02f, cam.SecondEyeCamera.transform.localPosition.x, 4);
			Frames(5, 0.05f);

			H_camera.Stereo3D = false;
			cam.ResetStereo3D();
			Frames(1, 0.05f);
			// Unity's == treats a destroyed object as null, which Assert.Null would not.
			Assert.True(cam.FirstEyeCamera == null);
			Assert.True(cam.GetComponent<Camera>().enabled);
			Assert.False(H_UI_Resizer.singletone.CameraUI_3D.gameObject.activeSelf);
		}

		[Fact]
		public void TheSpyglassSwitchesCamerasAndTheShipsView()
		{
			Ship ship = AtSea();
			NewControlling.singletone.Zoom_Btn_Act();
			Assert.True(NewControlling.zoom);
			Assert.Equal("H_Camera_Zoom", H_camera.CurCamera.name);
			Assert.False(ship.NotFirstPerson.activeSelf);
			Frames(12, 0.05f);
			Hold(Key(20), 1);
			Assert.False(NewControlling.zoom);
			Assert.Equal("H_Camera_Main", H_camera.CurCamera.name);
			Assert.True(ship.NotFirstPerson.activeSelf);

			// a tap on the screen puts it away too, once it is up
			NewControlling.singletone.Zoom_Btn_Act();
			// A tap right after raising the glass does nothing. After ten frames a tap puts the
			// glass away and does not set a course.
			Tap(new Vector2(960, 540));
			Assert.True(NewControlling.zoom);
			Frames(10, 0.05f);
			Tap(new Vector2(960, 540));
			Assert.False(NewControlling.zoom);
			Assert.False(NewControlling.PointTarget);
		}

		[Fact]
		public void TouchesGiveTheirStateThePointOnTheSeaDoubleTapsAndPinchZoom()
		{
			AtSea();
			Frames(40, 0.05f);
			Vector2 centre = new Vector2(960, 400);
			Engine.mousePosition = centre;
			Engine.TouchDown(0, centre);
			Frames(1, 0.05f);
			Assert.True(H_input.Down[0]);
			Vector3 sea = OnSea(centre);
			// (the camera bobs with the ship a little between the two)
			Assert.True(Mathf.Abs(sea.x - H_input.PlaneIntersect[0].x) < 0.05f && Mathf.Abs(sea.z - H_input.PlaneIntersect[0].z) < 0.05f);
			Assert.Equal(0f, H_input.PlaneIntersect[0].y, 4);
			Frames(1, 0.05f);
			Assert.True(H_input.Downed[0]);
			Assert.False(H_input.Moving[0]);
			Engine.TouchMove(0, new Vector2(centre.x + 100, centre.y));
			Frames(1, 0.05f);
			Assert.True(H_input.Moving[0]);
			// The delta is a fraction of the screen width: 100 pixels on a screen 1920 wide is
			// 0.0521.
			Assert.Equal(100f / Screen.width, H_input.Frame_delta[0].x, 4);
			Engine.TouchUp(0);
			Frames(1, 0.05f);
			Assert.True(H_input.Up[0]);
			// A drag that is released is not a click.
			Assert.False(H_input.Click[0]);

			// a tap clicks, a second one there is a double tap
			Frames(20, 0.05f);
			Tap(centre);
			Assert.False(H_input.DoubleClick_catch);
			Tap(centre);
			Assert.True(H_input.DoubleClick_catch);

			// two fingers apart: zoom in
			float zoom = H_camera.CurCamera.Zoom = 4;
			Engine.TouchDown(0, new Vector2(900, 500));
			Engine.TouchDown(1, new Vector2(1000, 500));
			Frames(2, 0.05f);
			Engine.TouchMove(0, new Vector2(800, 500));
			Engine.TouchMove(1, new Vector2(1100, 500));
			Frames(1, 0.05f);
			Assert.True(H_camera.CurCamera.Zoom < zoom);
			Engine.TouchUp(0);
			Engine.TouchUp(1);
			Frames(1, 0.05f);

			H_input.Hide_Cursor();
			Assert.False(Cursor.visible);
			H_input.Show_Cursor();
			Assert.True(Cursor.visible);

			// a button clicks
			Button button = NewControlling.singletone.Artefact_ICON[0];
			button.onClick.Invoke();
			GameObject click = GameObject.Find("One shot audio");
			Assert.Same(H_input.singletone.UI_ClickSound, click.GetComponent<AudioSource>().clip);
			Assert.True(click.GetComponent<AudioSource>().isPlaying);
		}

		[Fact]
		public void SoundsPlayAtTheirPlaceAndGoAndTheMusicSwitches()
		{
			Frames(40, 0.05f);
			AudioClip clip = new AudioClip { length = 1f };
			H_Settings.VolumeSnd = 0.5f;
			H_Sound_Music.PlayClipAt(clip, new Vector3(1, 2, 3), 0.8f, 2f, 12f);
			GameObject sound = GameObject.Find("One shot audio");
			AudioSource source = sound.GetComponent<AudioSource>();
			Assert.Equal(new Vector3(1, 2, 3), sound.transform.position);
			// The call's volume times the sound volume: 0.8 × 0.5 = 0.4.
			Assert.Equal(0.4f, source.volume, 4);
			Assert.Equal(2f, source.pitch);
			Assert.Equal(12f, source.maxDistance);
			Assert.True(source.isPlaying);
			// A 1 s clip at pitch 2 lasts 0.5 s. The object is still there after 8 frames (0.4 s)
			// and gone after 11 (0.55 s).
			Frames(8, 0.05f);
			Assert.NotNull(GameObject.Find("One shot audio"));
			Frames(3, 0.05f);
			Assert.Null(GameObject.Find("One shot audio"));

			AudioSource music = H_Sound_Music.singletone.GetComponent<AudioSource>();
			H_Settings.VolumeMus = 0.3f;
			H_Sound_Music.playTrack(4);
			Assert.Same(H_Sound_Music.singletone.Tracks[4], music.clip);
			Assert.True(music.isPlaying);
			Assert.Equal(0.3f, music.volume);
			H_Sound_Music.playTrack(-1);
			Assert.False(music.isPlaying);
		}
	}
}
