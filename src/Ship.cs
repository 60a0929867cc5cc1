/*
 * Runs a ship's per-frame life cycle, plus cosmetic setters and proximity searches over
 * ShipsArray. CheckForDestroing_And_SWIM first turns hull or crew HP into the DEFEATED flag and,
 * in the frame it flips, applies the one-time results of that defeat: rewards, faction changes,
 * event counters and loot for an enemy, or respawn, penalties and a save for the player. Later
 * frames take the sinking branch, which lowers the hull through `sinkin` until the ship is
 * destroyed or the map is shown. While not defeated, a spring model over sampled sea heights sets
 * height and tilt, and thrust and torque are added to the Rigidbody. The shared `bounce`, `height`
 * and `sinkin` fields carry that motion state from one frame to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public partial class Ship : MonoBehaviour
{
    /// <summary>
    /// Meant to be called once per frame. It has three stages in order: defeat detection and its
    /// one-time consequences, the sinking update for an already defeated ship, and floating plus
    /// propulsion for a live one. The DEFEATED flag chooses the stage, so the one-time block runs
    /// in exactly the frame the flag first becomes true.
    /// </summary>
    public void CheckForDestroing_And_SWIM()
    {
        // With no Rigidbody the reported Speed is 0. The sinking and swimming code below still
        // uses myRigidbody.
        Rigidbody myRigidbody = gameObject.GetComponent<Rigidbody>();
        if (myRigidbody) Speed = myRigidbody.velocity.magnitude;
        else Speed = 0;

        if (!DEFEATED)
        { 
            if(H_Core.Main_Gameplay)
            {
                // Hull HP at zero or below always defeats the ship.
                if (case_HP.Get() <= 0) DEFEATED = true;
                // A crew wipe-out counts as defeat only while the fight UI is active and the ship
                // has a crew pool at all (Max_HP_team above zero).
                if(team_HP.Get() <= 0 && Max_HP_team.Get() > 0 && NEW_UI_aditional.singletne.UI_fight.activeSelf) DEFEATED = true;


                if (FracIndex >= 100) NewControlling.singletone.RefreshCamPanel();


                // The boarding achievement counts only non-AI ships that the player's own ship hit
                // last.
                if (DEFEATED && !is_Me && lastHitedBy == T_Core.MyShip && !is_AI)
                {
                    Debug.Log("CNT_BOARDING_ACHIEVE = " + H_Achieves.AchValue[11].Get());
                    //achive load board x times
                    if (H_Achieves.AchValue[11].Get() < 25)
                    {
                        // The counter climbs to 25 and then jumps to 100 when the achievement
                        // unlocks. The guard above (< 25) then keeps it from ever increasing
                        // again, so 24 → 25 → 100 unlocks exactly once.
                        H_Achieves.AchValue[11] += 1;
                        if (H_Achieves.AchValue[11].Get() >= 25)
                        {
                            H_Achieves.AchValue[11].Set(100);
                            H_Achieves.UnlockAchieve(11, true);
                        }
                    }
                }

                // Runs only in the frame DEFEATED was just set. From the next frame on, the outer
                // `else` sinking branch takes over instead.
                if (DEFEATED)
                {
                    BoardingArea1.SetActive(false);
                    BoardingArea2.SetActive(false);
                    RefreshShipDamageView();

                    // When defeat came from the crew pool rather than the hull, the ship does not
                    // start sinking here. Later frames only sink it if hull HP is also gone or it
                    // is the player's ship.
                    if(team_HP.Get() <= 0 && Max_HP_team.Get() > 0) // мы еще боремся
                    {
                        //ничего, мы еще боремся
                    }
                    else
                    {
                        // `sinkin` grows by 0.02 per second and is the depth subtracted from every
                        // sampled water height in the sinking branch.
                        sinkin += 0.02f * Time.deltaTime;
                        T_Core.MySelf.PutSinkin(MyTransform.position);
                        T_Core.MySelf.PutEpicBoom(MyTransform.position + new Vector3(0f, 0.1f, 0f));
                    }
                    
                    


                    // Enemy and NPC ships get rewards and loot; the player's own ship goes to the
                    // respawn and penalty path in the `else`.
                    if (!is_Me)
                    {
                        // Faction, kill and event bookkeeping happen at most once (AlreadyLooted)
                        // and only for ships whose FracIndex is 100 or more.
                        if (!AlreadyLooted && FracIndex >= 100)
                        {
                            // A victim in the player's own faction family is one whose FracIndex,
                            // less 0, 100 or 200, equals the player's. For example, victim 205 and
                            // player 5 match, and the player loses both point amounts with that
                            // faction.
                            if (T_Core.MyShip.FracIndex == FracIndex ||
                                T_Core.MyShip.FracIndex == FracIndex - 100 ||
                                T_Core.MyShip.FracIndex == FracIndex - 200)
                            {
                                if (lastHitedBy == T_Core.MyShip) Fractions.ChangeFrac2Player(ParamsLink.Fraction,
                                    -(AdvCnfg.frac_points + AdvCnfg.frac_points_allay));
                            }
                            else
                            {
                                // Against a foreign faction the player loses frac_points with the
                                // victim's faction and, unless that faction is 1, gains
                                // frac_points_allay with the player's own FracIndex.
                                if (lastHitedBy == T_Core.MyShip)
                                {
                                    Fractions.ChangeFrac2Player(ParamsLink.Fraction, -AdvCnfg.frac_points);
                                    if (ParamsLink.Fraction != 1) Fractions.ChangeFrac2Player(T_Core.MyShip.FracIndex, AdvCnfg.frac_points_allay);
                                }
                            }

                            // Kill stats, morale and XP go only to the player, and only when the
                            // player landed the last hit.
                            if(lastHitedBy == T_Core.MyShip)
                            {
                                Journal.Stat_Kills++;
                                NewControlling.singletone.ChangeMorale(+10, +7, +5);
                                if (ParamsLink.XP_and_POP > 0)
                                {
                                    ConfigPanel.ChangeXpPoints(ParamsLink.XP_and_POP, true);
                                    H_Network.singletone.GainXP_call(ParamsLink.XP_and_POP);
                                }
                            }

                            // Scans every enabled scripted event from its current step (EXE)
                            // forward to credit cmd-29 steps, which count kills of a given
                            // fraction or of any fraction (-1).
                            foreach (NewEvent e in Events.Singletone.NewEventsList)
                            {
                                if (e.ENABLE.Get() == 1)
                                {
                                    int exeIndex = e.EXE.Get();
                                    for (int i = exeIndex; i < e.SCR.Length; i++)
                                    {
                                        // A current step that is itself waiting is passed over, so
                                        // the scan looks at the steps queued after it.
                                        if (i == exeIndex && !e.SCR[i].WAIT || i != exeIndex)
                                        {
                                            // The scan stops at the first later step that is an
                                            // action (DO) or a wait, so only cmd-29 steps before
                                            // that barrier can be credited.
                                            if (e.SCR[i].DO || e.SCR[i].WAIT) break;
                                            // Only the first matching step per event is
                                            // incremented; the `break` prevents double counting.
                                            if (e.SCR[i].cmd == 29 && (e.SCR[i].param_int[0] == -1 || ParamsLink.Fraction == e.SCR[i].param_int[0]))
                                            {
                                                e.SCR[i].param_int_save++;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // The event that spawned this ship gets credit if its next step after
                            // the current one is cmd 7. The bounds check keeps exeIndex + 1 inside
                            // SCR.
                            if(InitedFromHere != null && InitedFromHere.ENABLE.Get() == 1)
                            {
                                int exeIndex = InitedFromHere.EXE.Get();
                                // Checking the length first avoids indexing past the end when the
                                // current step is the last one.
                                if (exeIndex + 1 < InitedFromHere.SCR.Length && InitedFromHere.SCR[exeIndex + 1].cmd == 7)
                                {
                                    InitedFromHere.SCR[exeIndex + 1].param_int_save++;
                                }
                            }
                        }
                        

                        // Loot drops once per ship; AlreadyLooted is set before spawning so a
                        // repeated call cannot drop twice.
                        if (LootLink != null)
                        {
                            if (!is_Me && !AlreadyLooted || is_Me)
                            {
                                AlreadyLooted = true;
                                int PackCount = 1;
                                // Integer Random.Range excludes its maximum, so hull classes ≤1,
                                // ≤3, ≤5, ≤8 give 1–2, 2–3, 3–4, 4–5 packs. Any larger CaseIndex
                                // keeps 1.
                                if (ParamsLink.CaseIndex <= 1) PackCount = UnityEngine.Random.Range(1, 3);
                                else if (ParamsLink.CaseIndex <= 3) PackCount = UnityEngine.Random.Range(2, 4);
                                else if (ParamsLink.CaseIndex <= 5) PackCount = UnityEngine.Random.Range(3, 5);
                                else if (ParamsLink.CaseIndex <= 8) PackCount = UnityEngine.Random.Range(4, 6);

                                int LootSolverCounter = 0;
                                for (int i = 0; i < LootLink.TowarIndex.Length; i++)
                                {
                                    // LootSolver chooses which goods entries drop; its indices
                                    // follow LootLink.TowarIndex.
                                    if (LootSolver[i])
                                    {
                                        int Pack = Mathf.RoundToInt(UnityEngine.Random.Range(LootLink.TowarMin[i], LootLink.TowarMax[i]));
                                        // Guaranteed drops (chance ≥ 100) are scaled by the
                                        // loot-searching skill as a percentage. For example, Pack
                                        // 20 with __LootSearching 15 gives 20 + round(3) = 23.
                                        if (LootLink.TowarChance[i] >= 100) Pack += Mathf.RoundToInt(Pack / 100.0f * ConfigPanel.__LootSearching);
                                        LootSolverCounter++;
                                        // The scatter offset of up to ±0.25 is multiplied by
                                        // PackCount, so bigger hulls spread loot wider. The last
                                        // flag becomes true for every dropped entry after the
                                        // first PackCount.
                                        T_Core.MySelf.Put_PickUp(MyTransform.position +
                                            new Vector3(UnityEngine.Random.Range(-0.25f, 0.25f), 0f, UnityEngine.Random.Range(-0.25f, 0.25f)) * PackCount,
                                            LootLink.TowarIndex[i],
                                            Pack,
                                            LootSolverCounter > PackCount, null);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // First-person view is left before the respawn moves the ship on the
                        // global map.
                        if (Auto_camera.FirstPerson) H_camera.CurCamera.Exit_firstPerson();

                        if (AdvCnfg.Respoun_Map != -1)
                        {
                            // Respawn in a port on another map saves the game first and then loads
                            // that map. When Respoun_Map is -1 the position is left alone.
                            if (AdvCnfg.Respoun_Map != NewGlobalMap.CurrentMapNumber)
                            {
                                H_Core.GLOBAL_SAVE(false, false, true, false); // save
                                MapLoader.singletone.LOAD_MAP(AdvCnfg.Respoun_Map); // load map after death (respoun in other port)
                            }
                            // With the new tutorial visuals active the respawn point is overridden
                            // to fixed coordinates.
                            if(TUT.TUT_enabled && TUT.newTUT_visual2)
                            {
                                AdvCnfg.Respoun_X = -0.13f;
                                AdvCnfg.Respoun_Y = -0.13f;
                            }
                            NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual =
                                new Vector3(AdvCnfg.Respoun_X, 0, AdvCnfg.Respoun_Y);
                        }

                        // After defeat the player is required to enter a port, and map movement is
                        // flagged.
                        AdvCnfg.RequirePortEnter = true;
                        NewGlobalMap.AnyMapMovement = true;


                        Journal.Stat_Lose++;
                        NewControlling.singletone.ChangeMorale(-20, -30, -40);
                        // Loses LosePiaPerc percent of current piastres, rounded. For example,
                        // 5000 piastres at 10 percent loses 500.
                        ConfigPanel.ChangePiastr(-Mathf.RoundToInt(ConfigPanel.Piastr.Get() * 0.01f * AdvCnfg.LosePiaPerc), true);


                        // Only goods with a positive count and Where equal to 0 are checked for
                        // loss.
                        for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
                        {
                            if(ConfigPanel.Unvrs_item_Count[i].Get() > 0 && ConfigPanel.Unvrs_item_Where[i].Get() == 0)
                            {
                                int index = ConfigPanel.Unvrs_item_Towar[i].Get();
                                if (index >= 0)
                                {
                                    Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(index).GetComponent<Tovar>();
                                    if (t._LostOnDefeat)
                                    {
                                        // A third of the stack is lost, using integer division: 7
                                        // items lose 2, while 1 or 2 items lose nothing and give
                                        // no notification.
                                        int CntLose = ConfigPanel.Unvrs_item_Count[i].Get() / 3;
                                        if (CntLose != 0)
                                        {
                                            ConfigPanel.DecTowarUNIVERSAL(index, CntLose);
                                            H_Notify.AddNotify(ConfigPanel.GetIconTovar(t), 10, false, (-CntLose).ToString());
                                        }
                                    }
                                }
                            }
                        }

                        NewGlobalMap.ClearMapTrack();

                        // The final save runs after all penalties so they are stored.
                        H_Core.GLOBAL_SAVE(false, true, true, true);
                    }
                }
            }
        }
        else
        {
            // A defeated ship keeps sinking only if its hull is gone or it is the player's; a
            // crew-only defeat of another ship just bobs on the water.
            if(case_HP.Get() <= 0 || is_Me) sinkin += 0.02f * Time.deltaTime;


            Vector3 AbPos = myRigidbody.position;
            // The sampling half-length grows with hull class. For example, CaseIndex 4 gives l =
            // 0.55, so the back sample lies 0.65 behind and the front one 0.55 ahead of the
            // centre.
            float l = 0.45f + ParamsLink.CaseIndex * 0.025f;

            Vector3 point00 = transform.position;
            Vector3 B01 = point00 - transform.forward * (l + 0.1f);
            Vector3 F01 = point00 + transform.forward * l;
            Vector3 R01 = point00 - transform.right * 0.22f;
            Vector3 L01 = point00 + transform.right * 0.22f;

            // Each target height is the sea depth at a sample point plus 0.025 clearance, minus
            // the current sinking depth, so the hull settles lower as `sinkin` grows.
            height[0] = SeaHeightGrid.singletone.GetDepth_Point(point00.x, point00.z) + 0.025f - sinkin;
            height[1] = SeaHeightGrid.singletone.GetDepth_Point(B01.x, B01.z) + 0.025f - sinkin;
            height[2] = SeaHeightGrid.singletone.GetDepth_Point(F01.x, F01.z) + 0.025f - sinkin;
            height[3] = SeaHeightGrid.singletone.GetDepth_Point(R01.x, R01.z) + 0.025f - sinkin;
            height[4] = SeaHeightGrid.singletone.GetDepth_Point(L01.x, L01.z) + 0.025f - sinkin;

            // Each bounce entry is a 1-D spring: x is the current height and y its vertical speed,
            // moved toward height[i] every frame.
            for (int i = 0; i < 5; i++)
            {
                // Below the water target the speed rises by 0.3 per second². For example, at
                // deltaTime 0.02 from rest, y becomes 0.006 and x moves up by 0.00012.
                if (bounce[i].x < height[i])
                {
                    bounce[i].y += Time.deltaTime * 0.3f;
                    bounce[i].x += bounce[i].y * Time.deltaTime;
                    // Crossing the target keeps 60% of the upward speed when rising, and 30% of
                    // the downward speed when falling, which damps the oscillation.
                    if (bounce[i].x >= height[i]) bounce[i].y *= 0.6f;
                }
                else
                {
                    bounce[i].y -= Time.deltaTime * 0.4f;
                    bounce[i].x += bounce[i].y * Time.deltaTime;
                    if (bounce[i].x < height[i]) bounce[i].y *= 0.3f;
                }
            }


            // While sinking, the ship's height is the plain mean of all five samples (×0.2).
            float MID = (bounce[0].x + bounce[1].x + bounce[2].x + bounce[3].x + bounce[4].x) * 0.2f;
            if (Auto_camera.FirstPerson && is_Me) MID += 0.035f; //fix for first person
            AbPos.y = MID;

            myRigidbody.MovePosition(AbPos);

            //BACK  MID   FRONT
            //     314
            //               350
            //     014

            WavesRotationX = H_math.GetAngle2D(l * 2f + 0.1f, bounce[2].x * 0.6f, 0f, bounce[1].x * 0.6f) * Mathf.Rad2Deg;  //front - back
            // Roll comes from the right and left samples 0.44 apart. It is passed through
            // H_math.Flow rather than assigned directly.
            float _WY = H_math.GetAngle2D(bounce[4].x * 0.3f, 0.44f, bounce[3].x * 0.3f, 0f) * Mathf.Rad2Deg;  //left - right
            H_math.Flow(ref WavesRotationY, _WY, 1, 2);

            if(ParamsLink.CaseIndex == 8) //BIG_HEN
            {
                WavesRotationX = 90f;
                WavesRotationY = 0f;
            }



            float NowSwamSpeed = Mathf.Sin(Waves) * (Ship_CurrentSpeed + 0.3f);
            MyVisualTransform.localRotation = Quaternion.Euler(WavesRotationX + NowSwamSpeed, 0f, NowSwamSpeed * 0.2f);
            MyNewVisualTransform.localRotation = Quaternion.Euler(sinkin * SinkinFront * 20f, -sinkin * SinkinLeft * 20f, -RotationAngular + WavesRotationY);



            // Hull class 8 is removed only once sunk past 2.85, much deeper than other ships.
            if(ParamsLink.CaseIndex == 8) // Big Hen
            {
                if(sinkin > 2.85f) // uge sunk
                {
                    if (MyMarker != null) Destroy(MyMarker);
                    Destroy(gameObject);
                }
            }
            else if (is_Me && sinkin > 0.3f || !is_Me && sinkin > 0.85f)
            {
                // The player's ship is never destroyed here. Past 0.3 depth (about 15 s at 0.02
                // per second), tutorial mode pins `sinkin` at 0.3, and otherwise the global map
                // opens with a callback that clears the world, shows the loser message and saves.
                if (is_Me)
                {
                    if (TUT.TUT_enabled)
                        sinkin = 0.3f;
                    else
                    {
                        H_Core.H_delegate OpenMap = delegate
                        {
                            NewGlobalMap.singletone.ClearOpenWorld();
                            H_Message.ShowMessage("loser_text", "ok", null);
                            H_Core.GLOBAL_SAVE(false, true, true, true);
                        };
                        NewGlobalMap.singletone.ShowMap(true, OpenMap);
                    }
                }
                else
                {
                    // Other ships are destroyed past 0.85 depth, together with their marker.
                    if(MyMarker != null) Destroy(MyMarker);
                    Destroy(gameObject);
                }
            }
        }



        //Swim
        if (!DEFEATED)
        {
            // A live ship never carries any sinking depth.
            sinkin = 0;
            Vector3 AbPos = myRigidbody.position;
            float l = 0.45f + ParamsLink.CaseIndex * 0.025f;

            //BACK  MID   FRONT
            //L   314     245
            //               350
            //R   014     146

            Vector3 point00 = transform.position;
            Vector3 B01 = point00 - transform.forward * (l + 0.1f);
            Vector3 F01 = point00 + transform.forward * l;
            Vector3 R01 = point00 - transform.right * 0.22f;
            Vector3 L01 = point00 + transform.right * 0.22f;
            // The swimming model adds four inner samples at half the distances of the outer ones,
            // giving nine springs in all.
            Vector3 Back22 = point00 - transform.forward * (l + 0.1f) * 0.5f;
            Vector3 Front22 = point00 + transform.forward * l * 0.5f;
            Vector3 Right22 = point00 - transform.right * 0.11f;
            Vector3 Left22 = point00 + transform.right * 0.11f;

            // Same clearance as the sinking branch, but with no `sinkin` term.
            height[0] = SeaHeightGrid.singletone.GetDepth_Point(point00.x, point00.z) + 0.025f;
            height[1] = SeaHeightGrid.singletone.GetDepth_Point(B01.x, B01.z) + 0.025f;
            height[2] = SeaHeightGrid.singletone.GetDepth_Point(F01.x, F01.z) + 0.025f;
            height[3] = SeaHeightGrid.singletone.GetDepth_Point(R01.x, R01.z) + 0.025f;
            height[4] = SeaHeightGrid.singletone.GetDepth_Point(L01.x, L01.z) + 0.025f;
            height[5] = SeaHeightGrid.singletone.GetDepth_Point(Back22.x, Back22.z) + 0.025f;
            height[6] = SeaHeightGrid.singletone.GetDepth_Point(Front22.x, Front22.z) + 0.025f;
            height[7] = SeaHeightGrid.singletone.GetDepth_Point(Right22.x, Right22.z) + 0.025f;
            height[8] = SeaHeightGrid.singletone.GetDepth_Point(Left22.x, Left22.z) + 0.025f;

            // Same spring rules as the sinking branch, applied to all nine points.
            for (int i = 0; i < 9; i++)
            {
                if (bounce[i].x < height[i])
                {
                    bounce[i].y += Time.deltaTime * 0.3f;
                    bounce[i].x += bounce[i].y * Time.deltaTime;
                    if (bounce[i].x >= height[i]) bounce[i].y *= 0.6f;
                }
                else
                {
                    bounce[i].y -= Time.deltaTime * 0.4f;
                    bounce[i].x += bounce[i].y * Time.deltaTime;
                    if (bounce[i].x < height[i]) bounce[i].y *= 0.3f;
                }
            }


            // The height averages the eight outer and inner samples (×0.125); the centre sample
            // does not enter the mean.
            float MID = (bounce[1].x + bounce[2].x + bounce[3].x + bounce[4].x + bounce[5].x + bounce[6].x + bounce[7].x + bounce[8].x) * 0.125f;
            if (NEW_UI_aditional.singletne.UI_conf_skill.activeSelf || Auto_camera.FirstPerson || 
                UnderAbordage != null && !NewControlling.singletone.BoardingResult.activeSelf) // players ship defending
            {
                if (is_Me) MID += 0.035f; //fix for first person
            }
            // While an enemy boards the player and the boarding result panel is hidden, this
            // ship's height is not taken from the waves. It moves 0.01 per second toward matching
            // its first crew member's height with the player's, with a dead band of ±0.005.
            if(!is_Me && UnderAbordage != null && UnderAbordage.is_Me && !NewControlling.singletone.BoardingResult.activeSelf) // enemy ship boaring player
            {
                ChangeZwhileBoarding = BoardingMAIN._Crew[0].transform.position.y -
                    UnderAbordage.BoardingMAIN._Crew[0].transform.position.y;
                if(ChangeZwhileBoarding < -0.005f)
                {
                    AbPos.y += 0.01f * Time.deltaTime;
                }
                else if (ChangeZwhileBoarding > 0.005f)
                {
                    AbPos.y -= 0.01f * Time.deltaTime;
                }
                
            }
            else
            {
                // Every other case eases the height toward the wave mean through smoothMID, which
                // persists between frames.
                H_math.Flow(ref smoothMID, MID, 2, 3);
                AbPos.y = smoothMID;
            }

            myRigidbody.MovePosition(AbPos);

            //BACK  MID   FRONT
            //L   314     245
            //               350
            //R   014     146

            float WX1 = H_math.GetAngle2D(l * 2f + 0.1f, bounce[2].x * 0.6f, 0f, bounce[1].x * 0.6f) * Mathf.Rad2Deg;  //front - back
            // A second pitch estimate comes from the inner back and front samples, which are half
            // as far apart.
            float WX2 = H_math.GetAngle2D(l + 0.05f, bounce[6].x * 0.6f, 0f, bounce[5].x * 0.6f) * Mathf.Rad2Deg;  //L - R
            // While the player's ship defends or the skill screen is open, pitch is squeezed
            // toward 90. For example, with WX1 = WX2 = 100, the normal mean gives 100 but
            // (100+100+180)/4 gives 95. Roll uses half the mean of the two roll estimates here.
            if (is_Me && (NEW_UI_aditional.singletne.UI_conf_skill.activeSelf || 
                UnderAbordage != null && !NewControlling.singletone.BoardingResult.activeSelf) ||
                UnderAbordage != null && UnderAbordage.is_Me && !NewControlling.singletone.BoardingResult.activeSelf) // players ship defending
            {
                WavesRotationX = (WX1 + WX2 + 180) * 0.25f;

                float _WY1 = H_math.GetAngle2D(bounce[4].x * 0.3f, 0.44f, bounce[3].x * 0.3f, 0f) * Mathf.Rad2Deg;  //left - right
                float _WY2 = H_math.GetAngle2D(bounce[8].x * 0.3f, 0.22f, bounce[7].x * 0.3f, 0f) * Mathf.Rad2Deg;  //left - right
                H_math.Flow(ref WavesRotationY, (_WY1 + _WY2) * 0.5f, 1, 2);
            }
            else
            {
                // Normal sailing averages the two pitch estimates and scales the roll target down
                // to a tenth of their sum.
                WavesRotationX = (WX1 + WX2) * 0.5f;

                float _WY1 = H_math.GetAngle2D(bounce[4].x * 0.3f, 0.44f, bounce[3].x * 0.3f, 0f) * Mathf.Rad2Deg;  //left - right
                float _WY2 = H_math.GetAngle2D(bounce[8].x * 0.3f, 0.22f, bounce[7].x * 0.3f, 0f) * Mathf.Rad2Deg;  //left - right
                H_math.Flow(ref WavesRotationY, (_WY1 + _WY2) * 0.1f, 1, 2);
            }

            if (ParamsLink.CaseIndex == 8) //BIG_HEN
            {
                WavesRotationX = 90f;
                WavesRotationY = 0f;
            }


            // Ship_CurrentSpeed is scaled into a forward force. For the player that is the speed
            // skill (+3 when Journal.rabbit > 100) times sail efficiency (0.7 to 1.0 for
            // Efective_Parus 0 to 1) times 0.07 times the cargo multiplier.
            float speed = Ship_CurrentSpeed;
            if(is_Me)
            {
                // With the cargo multiplier at 0 during a fight, 0.2 is used instead so the ship
                // can still move. For example, __Speed 10 with full sails gives 10 × 1 × 0.07 ×
                // 0.2 = 0.14.
                if (ConfigPanel.GRUZOPODJOMmul == 0 && NEW_UI_aditional.singletne.UI_fight.activeSelf)
                {
                    if (Journal.rabbit > 100)
                        speed *= ((ConfigPanel.__Speed + 3) * (0.7f + ConfigPanel.Efective_Parus * 0.3f)) * 0.07f * 0.2f;
                    else
                        speed *= (ConfigPanel.__Speed * (0.7f + ConfigPanel.Efective_Parus * 0.3f)) * 0.07f * 0.2f;
                }
                else
                {
                    if (Journal.rabbit > 100)
                        speed *= ((ConfigPanel.__Speed + 3) * (0.7f + ConfigPanel.Efective_Parus * 0.3f)) * 0.07f * ConfigPanel.GRUZOPODJOMmul;
                    else
                        speed *= (ConfigPanel.__Speed * (0.7f + ConfigPanel.Efective_Parus * 0.3f)) * 0.07f * ConfigPanel.GRUZOPODJOMmul;
                }
            }
            else speed *= (ParamsLink.Base_Speed * 0.07f);
            // The two debuffs stack multiplicatively; frozen and slowed together leave 6% of the
            // speed.
            if (debuf_P_freez) speed *= 0.1f;
            if (debuf_P_slow) speed *= 0.6f;

            // This value is built from the world position plus the map OFFSET, not from a
            // rotation. It is compared below with the heading stored at the end of the last frame.
            float _Ship_RotationCurr360 = MyTransform.position.x + NewGlobalMap.OFFSET.x +
                (MyTransform.position.z + NewGlobalMap.OFFSET.z);
            float WayRotation = 0;
            // Ship_RotationCurr360 still holds the previous frame's heading here, because it is
            // only refreshed after the forces are applied.
            float DA = Mathf.DeltaAngle(Ship_RotationCurr360, _Ship_RotationCurr360);
            float BEZMULTIPLIER = 1f - (Mathf.Abs(DA) / 180f);
            // This simplifies to 0.6 + |DA|/360, so the thrust factor runs from 0.6 at DA 0
            // through 0.85 at 90 to 1.1 at 180.
            WayRotation = 1f - BEZMULTIPLIER * 0.5f + 0.1f;

            if (is_Me)
            {
                NewControlling.Player_Wind_Affect_keeper = WayRotation;
                windArrowDirection.localRotation = Quaternion.Euler(0f, DA - 180f, 0f);
            }



            // Three exclusive thrust modes apply, checked in this order: OctoOnMe set (force ×5,
            // turn ×0.8), Artef_speedUP active (×64, ×10), or normal sailing (×25, ×7.25). Thrust
            // is applied along local −Z, and turning is skipped while UnderAbordage is set.
            if (OctoOnMe != null)
            {
                float CurrentManeur = Ship_RotationChange * (Ship_CurrentSpeed * 0.7f + 0.3f);
                if (is_Me)
                {
                    CurrentManeur *= (ConfigPanel.__Maneur * (0.5f + ConfigPanel.Efective_Parus * 0.5f)) * 0.1f;
                }
                else CurrentManeur *= (ParamsLink.Base_Maneur * 0.1f);
                CurrentManeur *= 0.8f;
                myRigidbody.AddRelativeForce(0, 0, -speed * Time.deltaTime * 5f * WayRotation, ForceMode.VelocityChange);
                if (UnderAbordage == null)
                    myRigidbody.AddRelativeTorque(0, CurrentManeur * Time.deltaTime, 0, ForceMode.VelocityChange);
            }
            else if(Artef_speedUP > 0f)
            {
                float CurrentManeur = Ship_RotationChange * (Ship_CurrentSpeed * 0.7f + 0.3f);
                if (is_Me)
                {
                    CurrentManeur *= (ConfigPanel.__Maneur * (0.5f + ConfigPanel.Efective_Parus * 0.5f)) * 0.1f;
                }
                else CurrentManeur *= (ParamsLink.Base_Maneur * 0.1f);
                // For other ships the freeze debuff also cuts turning to 30%, on top of the speed
                // cut above.
                CurrentManeur *= 10f;
                if (!is_Me && debuf_P_freez) CurrentManeur *= 0.3f;
                myRigidbody.AddRelativeForce(0, 0, -speed * Time.deltaTime * 64f * WayRotation, ForceMode.VelocityChange);
                if (UnderAbordage == null)
                    myRigidbody.AddRelativeTorque(0, CurrentManeur * Time.deltaTime, 0, ForceMode.VelocityChange);
            }
            else
            {
                float CurrentManeur = Ship_RotationChange * (Ship_CurrentSpeed * 0.7f + 0.3f);
                if (is_Me)
                {
                    if (Journal.rabbit > 100)
                        CurrentManeur *= ((ConfigPanel.__Maneur + 2) * (0.5f + ConfigPanel.Efective_Parus * 0.5f)) * 0.1f;
                    else
                        CurrentManeur *= (ConfigPanel.__Maneur * (0.5f + ConfigPanel.Efective_Parus * 0.5f)) * 0.1f;
                }   
                else CurrentManeur *= (ParamsLink.Base_Maneur * 0.1f);
                // Normal sailing also grants the player +2 manoeuvre when Journal.rabbit > 100,
                // mirroring the speed bonus.
                CurrentManeur *= 7.25f;
                if (!is_Me && debuf_P_freez) CurrentManeur *= 0.3f;
                myRigidbody.AddRelativeForce(0, 0, -speed * Time.deltaTime * 25f * WayRotation, ForceMode.VelocityChange);
                if (UnderAbordage == null)
                    myRigidbody.AddRelativeTorque(0, CurrentManeur * Time.deltaTime, 0, ForceMode.VelocityChange);
            }

            // The rotor artefact adds a constant turn every frame on top of steering, except
            // during boarding.
            if (Artef_Rotor > 0f && UnderAbordage == null)
            {
                myRigidbody.AddRelativeTorque(0, 24f * Time.deltaTime, 0, ForceMode.VelocityChange);
            }



            // Stored after the forces so the next frame's DA compares against this heading.
            Ship_RotationCurr360 = MyTransform.rotation.eulerAngles.y;
            // The heading is converted to radians using H_math.PI and wrapped above zero up to
            // H_math.PI2, so a heading of exactly 0 becomes PI2.
            Ship_RotationCurr = Ship_RotationCurr360 / 180f * H_math.PI;
            if (Ship_RotationCurr > H_math.PI2) Ship_RotationCurr -= H_math.PI2;
            if (Ship_RotationCurr <= 0f) Ship_RotationCurr += H_math.PI2;
            if (Ship_RotationCurr > H_math.PI2) Ship_RotationCurr -= H_math.PI2;
            if (Ship_RotationCurr <= 0f) Ship_RotationCurr += H_math.PI2;

            // The sway grows with speed: Sin(Waves) times (speed + 0.3) adds to the pitch, and a
            // fifth of it becomes the bank.
            float NowSwamSpeed = Mathf.Sin(Waves) * (Ship_CurrentSpeed + 0.3f);
            MyVisualTransform.localRotation = Quaternion.Euler(WavesRotationX + NowSwamSpeed, 0f, NowSwamSpeed * 0.2f);
            MyNewVisualTransform.localRotation = Quaternion.Euler(0f, 0f, -RotationAngular + WavesRotationY);
        }
        // The map marker of a defeated ship is removed every frame once DEFEATED is set.
        if(DEFEATED && MyMarker != null) Destroy(MyMarker);
    }


    /// <summary>
    /// Changes the faction flag (frac true, slot 1 only) or the personal flag (all other slots). It
    /// does nothing unless MyShootPoints has more than one child, the index is new and the index is
    /// not negative.
    /// </summary>
    public void SetFlag (int index, bool frac)
    {
        if(MyShootPoints.childCount > 1)
        {
            // Faction indices carry hundreds; up to three subtractions reduce them to the visual
            // flag index. For example, 250 becomes 50 for the ship's flags, while FracIndex keeps
            // 250.
            int indexi = index;
            if (indexi >= 100) indexi -= 100;
            if (indexi >= 100) indexi -= 100;
            if (indexi >= 100) indexi -= 100;
            // Each kind is compared with its own stored index, so re-sending the current value
            // does nothing.
            if ((frac && FracIndex != index) || (!frac && FlagIndex != index))
            {
                if (index >= 0)
                {
                    if (frac) FracIndex = index;
                    // The player's global-map marker shows the faction flag on two of its
                    // children, given the full unreduced index.
                    if (frac && is_Me)
                    {
                        NewGlobalMap.singletone.ShipPoint.GetChild(0).GetChild(3).GetComponent<H_Flag>().
                            SetFlag(index);
                        NewGlobalMap.singletone.ShipPoint.GetChild(0).GetChild(4).GetComponent<H_Flag>().
                            SetFlag(index);
                    }
                    if (!frac) FlagIndex = index;
                    
                    // Slot 1 is reserved for the faction flag; every other slot shows the personal
                    // flag.
                    for (int i = 0; i < FlagsArray.Length; i++)
                    {
                        if (i == 1 && frac) FlagsArray[i].SetFlag(indexi);
                        else if (!frac && i != 1) FlagsArray[i].SetFlag(indexi);
                    }            
                }
            }
        }
    }




    /// <summary>
    /// Applies the sail emblem as the detail albedo texture. A repeated or negative index is
    /// ignored, and HerbIndex updates even when there is no sails renderer.
    /// </summary>
    public void SetHerb (int index)
    {
        if(HerbIndex != index && index >= 0)
        {
            HerbIndex = index;
            if (ParusesRenderer) ParusesRenderer.material.SetTexture("_DetailAlbedoMap",
                    ConfigPanel.Singleton.HerbListIconsAsTextures[index]);
        }
    }
    
    /// <summary>
    /// Swaps the hull material on the first-child chain and on the NotFirstPerson renderer. A
    /// repeated or negative index is ignored.
    /// </summary>
    public void SetCaseColor(int index)
    {
        if (CaseColor != index && index >= 0)
        {
            CaseColor = index;
            transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Renderer>()
                .material = T_Core.MySelf.Ship_Cases_Mtrl[CaseColor];
            if (NotFirstPerson != null) NotFirstPerson.GetComponent<Renderer>()
                .material = T_Core.MySelf.Ship_Cases_Mtrl[CaseColor];
        }
    }


    /// <summary>
    /// Shows only the aura decor matching index; any index outside the array hides all of them. For
    /// AI ships other than the player's, the unused variants are destroyed.
    /// </summary>
    public void SetDecor_Aura(int index)
    {
        if (DecoInx_Aura != index)
        {
            for (int i=0; i<Decor_AURA.Length; i++)
            {
                Decor_AURA[i].SetActive(index == i);
                // The destroy step is limited to AI ships that are not the player's.
                if(!is_Me && index != i && is_AI) Destroy(Decor_AURA[i]);
            }
            DecoInx_Aura = index;
        }
    }

    /// <summary>
    /// Same selection rule as the aura, applied to the water decor set.
    /// </summary>
    public void SetDecor_Water(int index)
    {
        if (DecoInx_Watr != index)
        {
            for (int i = 0; i < Decor_WATR.Length; i++)
            {
                Decor_WATR[i].SetActive(index == i);
                if (!is_Me && index != i && is_AI) Destroy(Decor_WATR[i]);
            }
            DecoInx_Watr = index;
        }
    }

    /// <summary>
    /// Same selection rule, applied to the patch decor set.
    /// </summary>
    public void SetDecor_Patch(int index)
    {
        if (DecoInx_Path != index)
        {
            for (int i = 0; i < Decor_PTCH.Length; i++)
            {
                Decor_PTCH[i].SetActive(index == i);
                if (!is_Me && index != i && is_AI) Destroy(Decor_PTCH[i]);
            }
            DecoInx_Path = index;
        }
    }

    /// <summary>
    /// Same selection rule, applied to the side decor set.
    /// </summary>
    public void SetDecor_Bort(int index)
    {
        if (DecoInx_Bort != index)
        {
            for (int i = 0; i < Decor_BORT.Length; i++)
            {
                Decor_BORT[i].SetActive(index == i);
                if (!is_Me && index != i && is_AI) Destroy(Decor_BORT[i]);
            }
            DecoInx_Bort = index;
        }
    }

    /// <summary>
    /// Same selection rule, applied to the bow decor set.
    /// </summary>
    public void SetDecor_Nose(int index)
    {
        if (DecoInx_Nose != index)
        {
            for (int i = 0; i < Decor_NOSE.Length; i++)
            {
                Decor_NOSE[i].SetActive(index == i);
                if (!is_Me && index != i && is_AI) Destroy(Decor_NOSE[i]);
            }
            DecoInx_Nose = index;
        }
    }




    /// <summary>
    /// Sets NearestEnemyShip to the closest live enemy within minDst on the XZ plane, or null if
    /// none qualifies. The stored distance is only updated when a ship is found.
    /// </summary>
    public void FindNearesShip(bool AlsoSearchTowersAndForts, float minDst = 110f, bool IgnoreOctopused = false,
        bool SearchEscaped = false)
    {
        NearestEnemyShip = null;
        foreach (GameObject f in ShipsArray)
        {
            // Skips this ship and inactive objects.
            if (f != gameObject && f.activeInHierarchy)
            {
                Ship fs = f.GetComponent<Ship>();
                // Surrendered or escaped ships are considered only when SearchEscaped is true.
                if (SearchEscaped && fs.ESC_SURREND || !fs.ESC_SURREND)
                {
                    // Ships count as enemies when their FracIndex values differ by more than 50.
                    // For example, 105 against 5 is enemy, while 5 against 25 is not.
                    if (!fs.DEFEATED && Mathf.Abs(FracIndex - fs.FracIndex) > 50)
                    {
                        if (!fs.IsTower || AlsoSearchTowersAndForts)
                        {
                            if (!IgnoreOctopused || fs.OctoOnMe == null)
                            {
                                float d = H_math.FindDistance2D_opt(new Vector2(MyTransform.position.x, MyTransform.position.z),
                                new Vector2(f.transform.position.x, f.transform.position.z));
                                // minDst shrinks to each closer hit, so the final pick is the
                                // nearest one.
                                if (d < minDst)
                                {
                                    minDst = d;
                                    NearestEnemyShip = fs;

                                    NearestEnemyShip_dst = minDst;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first non-tower ship at least minDst away, in ShipsArray order, not the
    /// farthest; returns null if none is.
    /// </summary>
    public GameObject FindFarShip(float minDst = 110f)
    {
        foreach (GameObject f in ShipsArray)
        {
            if (f != gameObject && f.activeInHierarchy && !f.GetComponent<Ship>().IsTower)
            {
                float d = H_math.FindDistance2D_opt(new Vector2(MyTransform.position.x, MyTransform.position.z), new Vector2(f.transform.position.x, f.transform.position.z));
                // Returns on the first ship at or beyond minDst.
                if (d >= minDst) return f;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first ally found within minDst in ShipsArray order, not the nearest. Unlike the
    /// enemy search, it checks activeSelf rather than activeInHierarchy.
    /// </summary>
    public Ship FindNearesAllay(float minDst = 110f)
    {
        foreach (GameObject f in ShipsArray)
        {
            if (f != gameObject && f.activeSelf)
            {
                Ship ss = f.GetComponent<Ship>();
                // An ally is a non-AI ship with a FracIndex within 50 that is neither defeated nor
                // surrendered.
                if (Mathf.Abs(FracIndex - ss.FracIndex) < 50 && !ss.is_AI && !ss.DEFEATED && !ss.ESC_SURREND)
                {

                    float d = H_math.FindDistance2D_opt(new Vector2(MyTransform.position.x, MyTransform.position.z),
                        new Vector2(f.transform.position.x, f.transform.position.z));
                    if (d < minDst)
                    {
                        return ss;
                    }
                }
            }
        }
        return null;
    }
}
