using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class BattleTests : GameScene
	{
		public BattleTests() : base(true)
		{
		}

		static Ship AtSea()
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
			Ship ship = T_Core.MyShip;
			ship.GetComponent<Collider>().enabled = true;
			ship.GetComponent<Rigidbody>().isKinematic = false;
			Frames(2, 0.05f);
			return ship;
		}

		// An enemy made by T_Core from its template (a quest ship of the other side), at a point beside the player's ship.
		static Ship Enemy(string id, Vector3 at)
		{
			for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
			{
				ShipParams template = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
				if (template.ID == id) return T_Core.MySelf.InitShipAsPlayer(template, -1, 0, at.x, at.z, 0, false, true, 0f, true, true);
			}
			return null;
		}

		static Ship Beside(Ship ship, float distance)
		{
			return Enemy("Пират_3", ship.transform.position + ship.transform.right * distance);
		}

		static Tovar Ammo(int index)
		{
			return ConfigPanel.Singleton.TowarsList.GetChild(index).GetComponent<Tovar>();
		}

		[Fact]
		public void TheLoadedBroadsideAimsAtAnEnemyInItsZoneAndFires()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 3);
			// a target that keeps its place (an AI ship would sail up to the player)
			enemy.is_AI = false;
			Assert.Equal(100, enemy.FracIndex);
			Assert.Equal(300, enemy.case_HP.Get());
			Assert.Equal(2, enemy.LootLink.TowarIndex.Length);
			NewControlling.singletone.SetAmunitionIfEmpty();
			Assert.NotNull(NewControlling.SelectedAmunition);
			Frames(200, 0.05f);
			Assert.Same(enemy, NewControlling.EnemyInAGR);
			Assert.Same(enemy, ship.Telegraph_LEFT.MyTargets[0]);
			Assert.Null(ship.Telegraph_RIGHT.MyTargets[0]);
			Assert.True(ship.PrecissionTime_LEFT > 0);
			Assert.True(enemy.MyMarker.transform.GetChild(4).gameObject.activeSelf);

			int balls = ConfigPanel.GetTowarCountUNIVERSAL(NewControlling.SelectedAmunition._SysIndex);
			NewControlling.singletone.Manual_Shoot();
			Assert.Equal(balls - ship.MyShootPoints.childCount, ConfigPanel.GetTowarCountUNIVERSAL(NewControlling.SelectedAmunition._SysIndex));
			Assert.True(ship.AUTO_reload_left < 0.1f);
			Assert.Same(enemy.gameObject, ship.TargetLeft);
			Frames(40, 0.05f);
			Assert.True(enemy.case_HP.Get() < 300, "hull " + enemy.case_HP.Get());
			Assert.Same(T_Core.MyShip, enemy.lastHitedBy);
		}

		[Fact]
		public void NoShotWithoutATargetOrWhileReloading()
		{
			Ship ship = AtSea();
			NewControlling.singletone.SetAmunitionIfEmpty();
			Assert.Equal(0, ship.CTRL_Shoot(NewControlling.SelectedAmunition, true, false, 1f));
			Ship enemy = Beside(ship, 3);
			enemy.is_AI = false;
			Frames(200, 0.05f);
			NewControlling.singletone.Manual_Shoot();
			int balls = ConfigPanel.GetTowarCountUNIVERSAL(NewControlling.SelectedAmunition._SysIndex);
			Frames(5, 0.05f);
			NewControlling.singletone.Manual_Shoot();
			Assert.Equal(balls, ConfigPanel.GetTowarCountUNIVERSAL(NewControlling.SelectedAmunition._SysIndex));
			Assert.Null(ship.Telegraph_LEFT.MyTargets[0]);
			Assert.Equal(0, ship.CTRL_Shoot(NewControlling.SelectedAmunition, false, true, 1f));
		}

		[Fact]
		public void DefenceLowersDamage()
		{
			Ship ship = AtSea();
			Ship bare = Beside(ship, 3), armoured = Beside(ship, -3);
			armoured.DefenceCase = 100;
			bare.DamageShip(100, 0, 0, 0, false, true);
			armoured.DamageShip(100, 0, 0, 0, false, true);
			Assert.Equal(200, bare.case_HP.Get());
			Assert.Equal(250, armoured.case_HP.Get());
			Assert.False(bare.debuf_C_reload);
			bare.DamageShip(60, 0, 0, 0, false, true);
			Assert.True(bare.debuf_C_reload);
			Assert.Same(ship, bare.lastHitedBy);
		}

		[Fact]
		public void ASunkEnemyPaysOnce()
		{
			Ship ship = AtSea();
			Ship enemy = Beside(ship, 3);
			// the XP's share for the other players is the multiplayer's work (it throws, and would stop the loot)
			enemy.ParamsLink.XP_and_POP = 0;
			Frames(2, 0.05f);
			int kills = Journal.Stat_Kills.Get();
			int piastres = ConfigPanel.Piastr.Get();
			enemy.DamageShip(1000, 0, 0, 0, true, true);
			Frames(3, 0.05f);
			Assert.True(enemy.DEFEATED);
			Assert.True(enemy.AlreadyLooted);
			Assert.Equal(kills + 1, Journal.Stat_Kills.Get());
			int pickUps = Object.FindObjectsOfType(typeof(PickUp)).Length;
			Assert.True(pickUps >= 1);
			enemy.DamageShip(1000, 0, 0, 0, true, true);
			Frames(20, 0.05f);
			Assert.Equal(kills + 1, Journal.Stat_Kills.Get());
		}

		[Fact]
		public void ThePlayerLosesAShareOfPiastresOnDefeat()
		{
			Ship ship = AtSea();
			int piastres = ConfigPanel.Piastr.Get();
			int losses = Journal.Stat_Lose.Get();
			ship.DamageShip(100000, 0, 0, 0, false);
			Frames(3, 0.05f);
			Assert.True(ship.DEFEATED);
			Assert.Equal(losses + 1, Journal.Stat_Lose.Get());
			Assert.Equal(piastres - Mathf.RoundToInt(piastres * 0.01f * AdvCnfg.LosePiaPerc), ConfigPanel.Piastr.Get());
		}
	}
}
