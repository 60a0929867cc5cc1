/*
 * Runs the artefact in one slot of a ship, and handles the one-time defeat of a tower or monster
 * ship. RunArtefact reads the artefact index from the slot's Tovar. For the local ship it
 * recomputes power and checks energy in ConfigPanel. It then picks a switch branch that sets timed
 * Artef_* fields, spawns effects or damages a target, and any failed target check clears
 * ExeAllowed. When the call is still allowed, it forwards the call over the network with target
 * IDs, and the local ship pays energy and starts the slot cooldown. CheckForDestroing_TOWER fires
 * when hull HP reaches zero while sinkin is zero, then updates event scripts and gives loot,
 * morale, faction points and XP when the local ship made the last hit.
 */
using UnityEngine;

public partial class Ship : MonoBehaviour
{
    //------------artefacts----------

    public void RunArtefact(int SlotActivation, float power, Ship OctoTrg, Ship MeteorFlashMortarMnogostwTrg, Ship FlameThrowTrg, bool AnyEnemyFar, bool SendNetwork)
    {
        // art stays 0 when SlotActivation is negative or the slot holds no Tovar, and 0 fails the
        // art >= 1 test below, so no effect branch runs.
        int art = 0;
        if (SlotActivation >= 0)
        {
            if (ArtefactTovar[SlotActivation] != null)
            {
                art = ArtefactTovar[SlotActivation]._UnvrsalSysIndex;
            }
        }

        bool ExeAllowed = true;
        // Only the local ship checks energy and replaces the power argument with the slot's magic
        // power plus its perk bonus; other ships keep the power they were given. Example: cost 30
        // plus perk -5 gives 25, so with 20 current energy ExeAllowed becomes false.
        if (is_Me)
        {
            int EnergyCountLocal = ArtefactTovar[SlotActivation]._ArtefEnergyCost + ConfigPanel.Artef_perk_EnCost[SlotActivation];
            // Because power is replaced here, the value later passed to H_Network.ArtefCaller is
            // this computed one, not the caller's argument.
            power = ArtefactTovar[SlotActivation]._ArtefMagicPow + ConfigPanel.Artef_perk_Power[SlotActivation];
            if (ConfigPanel.__ArtefMagicCUR >= EnergyCountLocal)
            {
            }
            else
            {
                ExeAllowed = false;
            }
        }

        // power is a percentage: 100 gives a factor of 1 and 150 gives 1.5, which scales every
        // duration and damage below.
        float power_FLOAT = power * 0.01f;


        if (ExeAllowed)
        {
            if (art >= 1)
            {

                // Slots 8, 9, 10 and 12 drive the particle systems under their own ArtefactGO
                // themselves, so the generic slot effect is not switched on for them. For the
                // other indices it is switched on before any target check, so it turns on even
                // when a targeted branch fails.
                if (art != 8 && art != 9 && art != 10 && art != 12)
                {
                    SetArtefactPFX_ON(SlotActivation);
                }

                switch (art)
                {
                    case 1: //щит(5 сек)
                        // Shield time is added with +=, so repeated activations stack. Example:
                        // factor 1.5 adds 7.5.
                        Artef_Shld += 5f * power_FLOAT;
                        break;

                    case 2: //ремонт(5 сек, 50% хп)
                        // Heal time also accumulates. A new FastRepair effect is spawned each time
                        // and replaces the MyHealer reference.
                        Artef_Heal += 2.5f * power_FLOAT;
                        H_Sound_Music.PlayClipAt(T_Core.MySelf.Healer, transform.position, 0.6f, 2f, 12f);

                        // The effect is created at the origin with a 270 degree X rotation and
                        // tied to this ship through attachto.
                        GameObject fx = Object.Instantiate(T_Core.MySelf.FastRepair_Pref, new Vector3(0, 0, 0), Quaternion.Euler(270, 0, 0));
                        MyHealer = fx.GetComponent<FxTexTrans>();
                        MyHealer.attachto = this.gameObject;
                        MyHealer.Alpha = 0.3f;
                        MyHealer.GBcolors = 0f;
                        break;

                    case 3: //ускорение перезарядки(10 сек)
                        // Reload boost is assigned, not added, so a new activation resets it to 3
                        // times the factor instead of stacking.
                        Artef_Reload = 3 * power_FLOAT;
                        // fx reuses the variable declared in case 2; C# switch sections share one
                        // scope, and the variable is assigned here before use.
                        fx = Object.Instantiate(T_Core.MySelf.FastRELOADER_Pref, new Vector3(0, 0, 0), Quaternion.Euler(270, 0, 0));
                        MyReload = fx.GetComponent<FxTexTrans>();
                        MyReload.attachto = this.gameObject;
                        MyReload.Alpha = 0.3f;
                        MyReload.GBcolors = 0f;
                        break;

                    case 4: //паралич
                        // Paralysis needs OctoTrg. An Octopus is spawned on the target and stored
                        // in its OctoOnMe, with GoAway set to 4 times the factor. Damage is fixed
                        // at 40/40/30 and is not scaled by power.
                        if (OctoTrg != null)
                        {
                            GameObject octopus = Object.Instantiate(T_Core.MySelf.Octopus, OctoTrg.transform.position, H_math.ZeroAngle);
                            OctoTrg.OctoOnMe = octopus.GetComponent<Octopus>();
                            OctoTrg.OctoOnMe.AttachTo = OctoTrg.gameObject;
                            T_Core.MySelf.PutSinkinFast(OctoTrg.transform.position);
                            OctoTrg.OctoOnMe.GoAway = 4f * power_FLOAT;
                            OctoTrg.DamageShip(40, 40, 30, 0, true, is_Me);
                            // lastHitedBy is what CheckForDestroing_TOWER compares with
                            // T_Core.MyShip when it decides whether the local player gets loot,
                            // stats and XP.
                            OctoTrg.lastHitedBy = this;

                            //EAT cd after use
                            Artef_Octo = 1;
                        }
                        else
                        {
                            // Only the local player sees a message: notf_toofar when AnyEnemyFar
                            // is set, otherwise notf_notarg. The same pattern repeats in every
                            // targeted branch.
                            if (is_Me)
                            {
                                if (AnyEnemyFar)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                }
                            }
                            // On failure the field gets 0.01 instead of the 1 set on success.
                            // ExeAllowed becomes false, so nothing is sent over the network and no
                            // energy or cooldown is charged.
                            Artef_Octo = 0.01f;
                            ExeAllowed = false;
                        }
                        break;

                    case 5: //метеоритный дождь *-------------
                        // The camera position is only a starting value; it is overwritten in the
                        // target branch before use.
                        Vector3 v = H_camera.CurCamera.transform.position;
                        if (MeteorFlashMortarMnogostwTrg != null)
                        {
                            //EAT cd after use
                            Artef_Meteor = 1;
                            v = MeteorFlashMortarMnogostwTrg.transform.position; //так будем целить если у нас есть цель
                            if (MeteorFlashMortarMnogostwTrg.GetComponent<Rigidbody>() != null)
                            {
                                // Aims ahead of a moving target. Example: a velocity of 2 units/s
                                // along x moves the zone 7.8 units forward.
                                v += (MeteorFlashMortarMnogostwTrg.GetComponent<Rigidbody>().velocity * 3.9f);
                            }
                            // Flattening y puts the zone at height 0 whatever the target's height.
                            v.y = 0;
                            //бьем по зоне
                            GameObject tel = Object.Instantiate(T_Core.MySelf._Telegraph, v, H_math.ZeroAngle);
                            // The zone shows at once and deals damage between 3.7 and 5.3 seconds
                            // after creation, every 0.75 seconds, credited to the local player
                            // when is_Me is set.
                            tel.GetComponent<Telegraph>().SetParams_Circle(1f);
                            tel.GetComponent<Telegraph>().StartVisiblity = true;
                            tel.GetComponent<Telegraph>().WithDamage = true;
                            tel.GetComponent<Telegraph>().DmgStartAfterSec = 3.7f;
                            tel.GetComponent<Telegraph>().DmgEndAfterSec = 5.3f;
                            tel.GetComponent<Telegraph>().DmgFrecSec = 0.75f;
                            tel.GetComponent<Telegraph>().DmgFromMe = is_Me;
                            Tovar A = ArtefactTovar[SlotActivation];
                            // Damage values come from the slot's Tovar, scaled and rounded.
                            // Example: _damage_case 40 at factor 1.5 gives 60.
                            tel.GetComponent<Telegraph>().DmgCase = Mathf.RoundToInt(A._damage_case * power_FLOAT);
                            tel.GetComponent<Telegraph>().DmgPars = Mathf.RoundToInt(A._damage_parus * power_FLOAT);
                            tel.GetComponent<Telegraph>().DmgTeam = Mathf.RoundToInt(A._damage_team * power_FLOAT);

                            //вызываем доп градмов по местности
                            float offset = 4;
                            // Three meteors spawn diagonally above the zone at per-axis offsets of
                            // 11, 13 and 15 units, each jittered by up to 0.4 units.
                            Vector3 r = tel.transform.position + new Vector3(offset + 7, offset + 7, offset + 7) + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f));
                            Object.Instantiate(T_Core.MySelf.Meteor, r, H_math.ZeroAngle);
                            r = tel.transform.position + new Vector3(offset + 9, offset + 9, offset + 9) + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f));
                            Object.Instantiate(T_Core.MySelf.Meteor, r, H_math.ZeroAngle);
                            r = tel.transform.position + new Vector3(offset + 11, offset + 11, offset + 11) + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f));
                            Object.Instantiate(T_Core.MySelf.Meteor, r, H_math.ZeroAngle);
                        }
                        else
                        {
                            if (is_Me)
                            {
                                if (AnyEnemyFar)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                }
                            }
                            Artef_Meteor = 0.01f;
                            ExeAllowed = false;
                        }
                        break;

                    case 6: //соль-молния              
                        // Lightning needs both a target and Events.RAIN. Unlike the meteor zone,
                        // its damage is applied immediately.
                        if (MeteorFlashMortarMnogostwTrg != null && Events.RAIN)
                        {
                            //EAT cd after use
                            Artef_Flash = 1;                            
                            Tovar A = ArtefactTovar[SlotActivation];
                            T_Core.MySelf.PutFlash(MeteorFlashMortarMnogostwTrg.transform.position);
                            T_Core.MySelf.PutEpicWaterSplash(MeteorFlashMortarMnogostwTrg.transform.position, 1.2f);
                            MeteorFlashMortarMnogostwTrg.DamageShip(Mathf.RoundToInt(A._damage_case * power_FLOAT), Mathf.RoundToInt(A._damage_parus * power_FLOAT), Mathf.RoundToInt(A._damage_team * power_FLOAT), 0, true, is_Me);
                            MeteorFlashMortarMnogostwTrg.lastHitedBy = this;
                        }
                        else
                        {
                            if (is_Me)
                            {
                                // The rain and target messages are checked separately, so both
                                // appear when neither condition holds.
                                if (!Events.RAIN)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_rain, 3, false, "notf_rain", false, true, false);
                                }
                                if (MeteorFlashMortarMnogostwTrg == null)
                                {
                                    if (AnyEnemyFar)
                                    {
                                        H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                    }
                                    else
                                    {
                                        H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                    }
                                }
                            }
                            Artef_Flash = 0.01f;
                            ExeAllowed = false;
                        }
                        break;

                    case 7: //ускорение хода (4сек)
                        // Speed boost is assigned, so reactivation resets it rather than stacking.
                        Artef_speedUP = 2.25f * power_FLOAT;
                        break;

                    case 8: //быстрая мортира(4 выстрела)
                        // The quick mortar sets no Artef_* field; on a missing target only
                        // ExeAllowed is cleared. The hit is delegated to a spawned
                        // DelayDamageProc.
                        if (MeteorFlashMortarMnogostwTrg != null)
                        {

                            DelayDamageProc delay = Object.Instantiate(T_Core.MySelf.DelayAttak).GetComponent<DelayDamageProc>();
                            delay.TargetShip = MeteorFlashMortarMnogostwTrg;
                            delay.OwnerShip = this;
                            delay.MiddleHit = true;
                            delay.DAMAGE_case = Mathf.RoundToInt(ArtefactTovar[SlotActivation]._damage_case * power_FLOAT);
                            delay.DAMAGE_parus = Mathf.RoundToInt(ArtefactTovar[SlotActivation]._damage_parus * power_FLOAT);
                            delay.DAMAGE_team = Mathf.RoundToInt(ArtefactTovar[SlotActivation]._damage_team * power_FLOAT);
                            // MiddleHit is true here with a delay of 2.1 to 2.2 seconds, while
                            // case 9 uses false with 0.1 to 0.2 seconds.
                            delay.Timer = Random.Range(2.1f, 2.2f);
                            Transform shootPoint = ArtefactGO[SlotActivation].transform;
                            // The 2D angle from this ship to the target in the x/z plane is
                            // converted from radians to degrees by / PI * 180. Example: PI/2
                            // becomes 90.
                            float angleX = H_math.GetAngle2D(transform.position.x, transform.position.z, MeteorFlashMortarMnogostwTrg.transform.position.x, MeteorFlashMortarMnogostwTrg.transform.position.z) / H_math.PI * 180;
                            // This case puts the angle on the local X axis with fixed 90/-90 axes,
                            // while case 9 sets a world yaw instead.
                            shootPoint.localRotation = Quaternion.Euler(angleX, 90, -90);

                            if (is_Me)
                            {
                                H_camera.ShakeOnce(7);
                            }
                            // The integer Random.Range excludes its upper bound, so one of clips 0
                            // to 3 is picked; case 9 always uses clip 5.
                            H_Sound_Music.PlayClipAt(T_Core.MySelf.CustomShooting[Random.Range(0, 4)], shootPoint.position, Random.Range(0.55f, 0.95f), 1, 12);
                            H_light.PutLight(shootPoint.position, 0.5f, Random.Range(9, 14), new Color(0.9f, 0.4f, 0, 1));
                            // Every child of the shoot point must have a ParticleSystem, and each
                            // emits 5 particles.
                            for (int i = 0; i < shootPoint.childCount; i++)
                            {
                                shootPoint.GetChild(i).GetComponent<ParticleSystem>().Emit(5);
                            }
                        }
                        else
                        {
                            if (is_Me)
                            {
                                if (AnyEnemyFar)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                }
                            }
                            ExeAllowed = false;
                        }
                        break;

                    case 9: //мортира 
                        if (MeteorFlashMortarMnogostwTrg != null)
                        {

                            DelayDamageProc delay = Object.Instantiate(T_Core.MySelf.DelayAttak).GetComponent<DelayDamageProc>();
                            delay.TargetShip = MeteorFlashMortarMnogostwTrg;
                            delay.OwnerShip = this;
                            delay.MiddleHit = false;
                            delay.DAMAGE_case = Mathf.RoundToInt(ArtefactTovar[SlotActivation]._damage_case * power_FLOAT);
                            delay.DAMAGE_parus = Mathf.RoundToInt(ArtefactTovar[SlotActivation]._damage_parus * power_FLOAT);
                            delay.DAMAGE_team = Mathf.RoundToInt(ArtefactTovar[SlotActivation]._damage_team * power_FLOAT);
                            delay.Timer = Random.Range(0.1f, 0.2f);
                            Transform shootPoint = ArtefactGO[SlotActivation].transform;
                            H_Sound_Music.PlayClipAt(T_Core.MySelf.CustomShooting[5], shootPoint.position, Random.Range(0.3f, 0.72f), 1, 12);
                            float angleX = H_math.GetAngle2D(transform.position.x, transform.position.z, MeteorFlashMortarMnogostwTrg.transform.position.x, MeteorFlashMortarMnogostwTrg.transform.position.z) / H_math.PI * 180;
                            shootPoint.rotation = Quaternion.Euler(0, angleX, 0);

                            if (is_Me)
                            {
                                H_camera.ShakeRegular(8);
                            }
                            H_light.PutLight(shootPoint.position, 0.35f, Random.Range(8, 12), new Color(0.9f, 0.4f, 0, 1));
                            // This loop starts at child 1, so the first child under the shoot
                            // point emits nothing in this case.
                            for (int i = 1; i < shootPoint.childCount; i++)
                            {
                                shootPoint.GetChild(i).GetComponent<ParticleSystem>().Emit(2);
                            }
                        }
                        else
                        {
                            if (is_Me)
                            {
                                if (AnyEnemyFar)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                }
                            }
                            ExeAllowed = false;
                        }
                        break;

                    case 10: //огнемет
                        // FlameCache is set before the target check, so it points at this slot
                        // even when the activation fails.
                        FlameCache = ArtefactGO[SlotActivation].transform;
                        if (FlameThrowTrg != null)
                        {
                            // FlameThisShip keeps the target after this call. Every child under
                            // the slot emits at a rate of 10, and the flame lasts 1.5 times the
                            // factor.
                            FlameThisShip = FlameThrowTrg;
                            T_Core.MySelf.PutFlamethrower(transform.position);
                            for (int i = 0; i < FlameCache.childCount; i++)
                            {
                                FlameCache.GetChild(i).GetComponent<ParticleSystem>().emissionRate = 10;
                            }
                            Artef_Flamethrow = 1.5f * power_FLOAT;
                        }
                        else
                        {
                            if (is_Me)
                            {
                                if (AnyEnemyFar)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                }
                            }
                            ExeAllowed = false;
                        }
                        break;

                    case 11: //магнит
                        // Magnet time is assigned, and MagnCache keeps the slot's transform after
                        // this call.
                        Artef_magnetto = 5 * power_FLOAT;
                        MagnCache = ArtefactGO[SlotActivation].transform;
                        break;

                    case 12: //мины        
                        Transform shootPoint4 = ArtefactGO[SlotActivation].transform;
                        // Case 12 has no target check and ExeAllowed stays true. The mine is
                        // placed 0.4 units from the launcher along the direction given by
                        // Ship_RotationCurr minus PI05, reversed by the negative factor, with
                        // power_FLOAT passed to PutMine.
                        T_Core.MySelf.PutMine(shootPoint4.position + new Vector3(H_math.RADsin(Ship_RotationCurr - H_math.PI05), 0f, H_math.RADcos(Ship_RotationCurr - H_math.PI05)) * -0.4f, gameObject, power_FLOAT);                        
                        H_light.PutLight(shootPoint4.position, 0.3f, Random.Range(4, 6), new Color(0.8f, 0.1f, 0, 1));
                        shootPoint4.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
                        break;

                    case 13: //пропеллер
                        // PropellerCache takes the H_AnimRotation on the slot's first child, so
                        // that child must carry one.
                        Artef_Rotor = 2.5f * power_FLOAT;
                        PropellerCache = ArtefactGO[SlotActivation].transform.GetChild(0).GetComponent<H_AnimRotation>();
                        break;

                    case 14: //лёд
                        Vector3 frez = H_camera.CurCamera.transform.position;
                        if (MeteorFlashMortarMnogostwTrg != null)
                        {
                            //EAT cd after use
                            Artef_Freez = 3.5f * power_FLOAT;
                            frez = MeteorFlashMortarMnogostwTrg.transform.position;//так будем целить если у нас есть цель
                            if (MeteorFlashMortarMnogostwTrg.GetComponent<Rigidbody>() != null)
                            {
                                frez += MeteorFlashMortarMnogostwTrg.GetComponent<Rigidbody>().velocity * 3.5f;
                            }
                            frez.y = 0;
                            //бьем по зоне
                            GameObject tel = Object.Instantiate(T_Core.MySelf._Telegraph, frez, H_math.ZeroAngle);
                            tel.GetComponent<Telegraph>().SetParams_Circle(1.5f);
                            tel.GetComponent<Telegraph>().StartVisiblity = true;
                            tel.GetComponent<Telegraph>().WithDamage = true;
                            tel.GetComponent<Telegraph>().DmgStartAfterSec = 1.5f;
                            tel.GetComponent<Telegraph>().DmgEndAfterSec = 6.5f;
                            tel.GetComponent<Telegraph>().DmgFrecSec = 0.3f;
                            tel.GetComponent<Telegraph>().DmgFromMe = is_Me;
                            Tovar A = ArtefactTovar[SlotActivation];
                            tel.GetComponent<Telegraph>().DmgCase = Mathf.RoundToInt(A._damage_case * power_FLOAT);
                            tel.GetComponent<Telegraph>().DmgPars = Mathf.RoundToInt(A._damage_parus * power_FLOAT);
                            tel.GetComponent<Telegraph>().DmgTeam = Mathf.RoundToInt(A._damage_team * power_FLOAT);
                            // The delegate captures tel and, when Telegraph invokes it, spawns ice
                            // rain and its sound at the zone's position at that moment.
                            tel.GetComponent<Telegraph>().DmgStartAditionalFunc = delegate
                            {
                                Vector3 v2 = tel.transform.position;
                                Object.Instantiate(T_Core.MySelf.IceRain, v2, Quaternion.Euler(90, 0, 0));
                                H_Sound_Music.PlayClipAt(T_Core.MySelf.IceRainSound, v2, 1, 3, 25);
                            };

                        }
                        else
                        {
                            if (is_Me)
                            {
                                if (AnyEnemyFar)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                }
                            }
                            Artef_Freez = 0.01f;
                            ExeAllowed = false;
                        }

                        break;


                    case 15: //яд
                        Vector3 r2 = H_camera.CurCamera.transform.position;
                        if (MeteorFlashMortarMnogostwTrg != null)
                        {
                            //EAT cd after use
                            Artef_Poison = 3.5f * power_FLOAT;
                            // Poison and blind timers are added to the target's timers, so hits
                            // from several ships stack. Example: factor 1 adds 3 and 3.5 seconds.
                            MeteorFlashMortarMnogostwTrg.PoisonTimer += 3 * power_FLOAT;
                            MeteorFlashMortarMnogostwTrg.BlindTimer += 3.5f * power_FLOAT;
                        }
                        else
                        {
                            if (is_Me)
                            {
                                if (AnyEnemyFar)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                }
                            }
                            Artef_Poison = 0.01f;
                            ExeAllowed = false;
                        }
                        break;

                    case 16: //кракен
                        if (OctoTrg != null)
                        {
                            // The kraken repeats the octopus branch with fixed damage 45/45/35 and
                            // its own Artef_OctoKraken field.
                            GameObject octopus = Object.Instantiate(T_Core.MySelf.Octopus, OctoTrg.transform.position, H_math.ZeroAngle);
                            OctoTrg.OctoOnMe = octopus.GetComponent<Octopus>();
                            OctoTrg.OctoOnMe.AttachTo = OctoTrg.gameObject;
                            T_Core.MySelf.PutSinkinFast(OctoTrg.transform.position);
                            OctoTrg.OctoOnMe.GoAway = 4f * power_FLOAT;
                            OctoTrg.DamageShip(45, 45, 35, 0, true, is_Me);
                            OctoTrg.lastHitedBy = this;
                            //EAT cd after use
                            Artef_OctoKraken = 1;
                        }
                        else
                        {
                            if (is_Me)
                            {
                                if (AnyEnemyFar)
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar", false, true, false);
                                }
                                else
                                {
                                    H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg", false, true, false);
                                }
                            }
                            Artef_OctoKraken = 0.01f;
                            ExeAllowed = false;
                        }
                        break;
                }
            }
        }

        // Only an allowed activation is broadcast. Failed target checks and energy shortfalls end
        // here without a network call.
        if (SendNetwork && ExeAllowed)
        {
            // 50777 is sent in place of an ID for each target that is null.
            int net_O = 50777;
            int net_M = 50777;
            int net_F = 50777;
            if (OctoTrg != null)
            {
                net_O = OctoTrg.UniqueID;
            }
            if (MeteorFlashMortarMnogostwTrg != null)
            {
                net_M = MeteorFlashMortarMnogostwTrg.UniqueID;
            }
            if (FlameThrowTrg != null)
            {
                net_F = FlameThrowTrg.UniqueID;
            }
            // Sends this ship's UniqueID, the slot, the possibly recomputed power and the three
            // target IDs.
            H_Network.singletone.ArtefCaller(UniqueID, SlotActivation, power, net_O, net_M, net_F);
        }

        if (is_Me && ExeAllowed)
        {
            // The cost is computed the same way as in the energy check above, so the amount spent
            // matches the amount tested.
            int EnergyCountLocal = ArtefactTovar[SlotActivation]._ArtefEnergyCost + ConfigPanel.Artef_perk_EnCost[SlotActivation];
            ConfigPanel.__ArtefMagicCUR -= EnergyCountLocal;
            // Cooldown is (base + perk) * 0.1 and never goes below 0.5. Example: 120 - 20 gives
            // 10, and 3 gives 0.3, which is raised to 0.5.
            ConfigPanel.ArtefactACTIVATION[SlotActivation] = (ArtefactTovar[SlotActivation]._ArtefCulldown + ConfigPanel.Artef_perk_Culldown[SlotActivation]) * 0.1f;
            if (ConfigPanel.ArtefactACTIVATION[SlotActivation] < 0.5f)
            {
                ConfigPanel.ArtefactACTIVATION[SlotActivation] = 0.5f;
            }
            // Shows the slot's cooldown overlay and refreshes which artefact buttons can be used.
            NewControlling.singletone.Artefact_reload_culldown[SlotActivation].enabled = true;
            NewControlling.singletone.CheckArtefactEnabing();
        }
    }

    //-------------------------------

    public void CheckForDestroing_TOWER()  //выбор опасный и быстрый - при только убитых захватах эта функиця вызывается 1 раз.
    {
        // Setting sinkin to -0.05 makes the sinkin == 0 test fail on later calls, so this block
        // runs only while sinkin is still zero.
        if (case_HP.Get() <= 0 && sinkin == 0)
        {
            DEFEATED = true;
            sinkin = -0.05f;

            if (MyMarker != null)
            {
                Destroy(MyMarker);
            }

            // For every enabled event, scans its script from the current EXE command. A waiting
            // current command is skipped, and the scan stops at the next DO or WAIT command.
            // Example: EXE 2 with SCR[2] waiting and SCR[3] being command 29 for fraction -1 adds
            // 1 to SCR[3].param_int_save.
            foreach (NewEvent s in Events.Singletone.NewEventsList)
            {
                if (s.ENABLE.Get() == 1)
                {
                    int cmd_Indx_FromOP = s.EXE.Get();
                    for (int x = cmd_Indx_FromOP; x < s.SCR.Length; x++)
                    {
                        //условия выполнения данного блока
                        if (x == cmd_Indx_FromOP)
                        {
                            if (s.SCR[x].WAIT == true)
                            {
                                continue;
                            }
                        }

                        if (s.SCR[x].DO == true)
                        {
                            break;
                        }

                        if (s.SCR[x].WAIT == true)
                        {
                            break;
                        }


                        if (s.SCR[x].cmd == 29)
                        {
                            // -1 matches any fraction; otherwise the command's fraction must equal
                            // ParamsLink.Fraction. A match counts once and ends the scan for this
                            // event.
                            if (s.SCR[x].param_int[0] == -1 || ParamsLink.Fraction == s.SCR[x].param_int[0])
                            {
                                s.SCR[x].param_int_save += 1;

                                break;//выходим из этой херни и идем на следующий 2бъект "NewEvent" в фреймворке
                            }
                        }
                    }
                }
            }

            // Loot goes only to the local player, and only when their ship made the last hit,
            // whether from artefact branches or elsewhere.
            if (lastHitedBy == T_Core.MyShip)
            {
                if (LootLink != null)
                {               

                    for (int i = 0; i < LootLink.TowarIndex.Length; i++)
                    {
                        if(LootSolver[i])
                        {
                            // The integer Random.Range excludes TowarMax. The roll is then raised
                            // by __LootSearching percent. Example: 50 with 20 gives 50 + round(0.5
                            // * 20) = 60.
                            int Chance_Loot = Random.Range(LootLink.TowarMin[i], LootLink.TowarMax[i]);
                            Chance_Loot += Mathf.RoundToInt((Chance_Loot / 100f)  *ConfigPanel.__LootSearching);
                            // -2 gives gold when H_Core.ENABLED_GOLD is set, and otherwise 13
                            // times the amount in piastres. -1 gives piastres directly. Any other
                            // value indexes a child of TowarsList.
                            if (LootLink.TowarIndex[i] == -2) //если вышел золотой слот - то сначала сложим и проверем - а есть ли гз?
                            {
                                if ( H_Core.ENABLED_GOLD)
                                {
                                    ConfigPanel.ChangeGold(Chance_Loot);
                                    H_Notify.AddNotify(H_Notify.singletone.Gold_Icon, 5, false, "+" + Chance_Loot.ToString() + " ", false, false, true);
                                }
                                else
                                {
                                    ConfigPanel.ChangePiastr(Chance_Loot * 13, true);
                                }
                            }
                            else if (LootLink.TowarIndex[i] == -1) //если вышел гигантский слот - то сложим сразу и не будем проверять гз
                            {
                                ConfigPanel.ChangePiastr(Chance_Loot, true);
                            }
                            else
                            {
                                Tovar Item = ConfigPanel.Singleton.TowarsList.GetChild(LootLink.TowarIndex[i]).GetComponent<Tovar>();
                                ConfigPanel.AddTovarUNIVERSAL(LootLink.TowarIndex[i], Chance_Loot,0,false,true);
                                // The fifth notify argument is true only for Flag or Fraction
                                // items.
                                H_Notify.AddNotify(ConfigPanel.GetIconTovar(Item), 5, false, "+" + Chance_Loot.ToString() + " ", (Item._Type == AWE_global.SlotType.Flag || Item._Type == AWE_global.SlotType.Fraction), false, true);
                            }
                        }
                        
                    }
                }
            }

            // Stats, morale, faction points and XP apply only to ships whose FracIndex differs
            // from the local ship's.
            if (FracIndex != T_Core.MyShip.FracIndex)
            {
                // More than one shoot point counts as a tower kill, which also needs the local
                // player's last hit. Otherwise it counts as a monster kill, which has no last-hit
                // check.
                if (MyShootPoints.childCount > 1)
                {
                    if (lastHitedBy == T_Core.MyShip)
                    {
                        Journal.Stat_Kills_Towers++;

                        NewControlling.singletone.ChangeMorale(7, 5, 3);

                        if (FracIndex >= 0)
                        {
                            // The outer test already excludes an exact match, so this branch
                            // matches through the -100 and -200 offsets. Example: FracIndex 103
                            // with player 3 lowers the player's own faction by both point values.
                            if (T_Core.MyShip.FracIndex == FracIndex || T_Core.MyShip.FracIndex == FracIndex - 100 || T_Core.MyShip.FracIndex == FracIndex - 200)
                            {
                                if (lastHitedBy == T_Core.MyShip)
                                {
                                    Fractions.ChangeFrac2Player(T_Core.MyShip.FracIndex, -(AdvCnfg.frac_points + AdvCnfg.frac_points_allay));
                                }
                            }
                            else
                            {
                                if (lastHitedBy == T_Core.MyShip)
                                {
                                    // Otherwise the defeated faction loses frac_points, and the
                                    // player's faction gains frac_points_allay unless FracIndex is
                                    // 1.
                                    Fractions.ChangeFrac2Player(FracIndex, -AdvCnfg.frac_points); //вражда.
                                    if (FracIndex != 1)
                                    {
                                        Fractions.ChangeFrac2Player(T_Core.MyShip.FracIndex, AdvCnfg.frac_points_allay);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    Journal.Stat_Kills_Monstr++;
                    NewControlling.singletone.ChangeMorale(40, 35, 30);
                }


                // XP is added locally and also reported through H_Network, only for a positive
                // XP_and_POP and a last hit by the local ship.
                if (lastHitedBy == T_Core.MyShip && ParamsLink.XP_and_POP > 0)
                {
                    ConfigPanel.ChangeXpPoints(ParamsLink.XP_and_POP, true);
                    H_Network.singletone.GainXP_call(ParamsLink.XP_and_POP);
                }
            }

            if (DestructibleHolder != null)
            {
                // Swaps in the Damaged_Tower mesh to show the destroyed state.
                DestructibleHolder.GetComponent<MeshFilter>().mesh = Damaged_Tower;
            }

            if (MyFirePFX != null)
            {
                // The explosion is placed where the fire effect sits, so it needs MyFirePFX.
                T_Core.MySelf.PutEpicBoom(MyFirePFX.transform.position);
            }

            if (MyFirePFX != null)
            {
                // Starts a burning state: sound at 0.97 volume, emission on, and UnfireAuto set to
                // 20.
                FireOnShip = true;
                IsFireOnShip = true;
                MyFireSound.Play();
                MyFireSound.volume = 0.97f;
                UnfireAuto = 20;
                MyFirePFX.enableEmission = true;
            }

            // Runs after the fire flags are set, so the damage view already reflects the burning
            // state.
            RefreshShipDamageView();

            // Each decorative effect is optional and is checked for null before its emission is
            // turned off.
            if (DecorativeMagicTowerFX1 != null)
            {
                DecorativeMagicTowerFX1.enableEmission = false;
            }
            if (DecorativeMagicTowerFX2 != null)
            {
                DecorativeMagicTowerFX2.enableEmission = false;
            }
            if (DecorativeMagicTowerFX3 != null)
            {
                DecorativeMagicTowerFX3.enableEmission = false;
            }

            // Hides the left telegraph so no attack warning stays visible after defeat.
            if (Telegraph_LEFT != null)
            {
                Telegraph_LEFT.SetVisible(false);
            }
        }
    }
}
