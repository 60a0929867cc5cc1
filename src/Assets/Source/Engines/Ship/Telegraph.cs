/*
 * Draws an attack telegraph (a straight strip, a cone or a circle) and, four times a second,
 * collects up to three non-defeated ships inside it into MyTargets, with a range band for each in
 * MyTargZone. Start picks the shape from Linear and Cone, removes the meshes the shape does not
 * use and applies the size through the matching SetParams method. SetVisible switches renderers
 * only when visibility really changes. When WithDamage is set, Update runs a timer while the
 * telegraph is visible: after a start delay it damages the collected targets every DmgFrecSec
 * seconds. When the timer passes DmgEndAfterSec it destroys the object or hides and rearms it.
 */
using UnityEngine;
using static H_Core;

public class Telegraph : MonoBehaviour {
    
    
    
    public Material Tel_Cone_One;
    public Material Tel_Cone_RAD;
    public GameObject Circle;
    
    public GameObject Wide;
    public GameObject Mid;
    public GameObject Thin;

    public bool WithDamage = false;
    public float DmgTimer = 0;
    public float DmgStartAfterSec = 0;
    public H_delegate DmgStartAditionalFunc = null;
    public float DmgFrecSec = 0;
    float DmgFrecTimer = 0;
    public float DmgEndAfterSec = 0;
    public bool DmdDestroyAfter = true;
    public int DmgCase;
    public int DmgPars;
    public int DmgTeam;
    public bool DmgFromMe = false;

    public bool Linear = false;
    public bool Cone = false;
    public float Radius;
    
    float RadiusSqr;
    float RadiusNoSqr;

    public float WideGrad;
    float WideRadians;
    
    public bool StartVisiblity;
    public bool GetVisiblity;

    
    /// <summary>
    /// Parallel arrays with three slots: slot i of MyTargZone is the range band (0 near, 1 middle,
    /// 2 far) of the ship in slot i of MyTargets; both are cleared on every scan.
    /// </summary>
    public Ship[] MyTargets = new Ship[3];
    public int[] MyTargZone = new int[3];

    float TimerScan = 0;

    void Start()
    {
        if (!Linear)
        {
            // Works on a per-instance copy of the material so this telegraph's settings do not
            // touch other objects sharing it; the copy is destroyed together with the object in
            // Update.
            Tel_Cone_RAD = Instantiate(Tel_Cone_RAD);
            if (Cone)
            {

                if (Circle != null) DestroyImmediate(Circle);
                
                SetParams_Cone(Radius, WideGrad);
            }
            else
            {
                DestroyImmediate(Wide);
                DestroyImmediate(Mid);
                DestroyImmediate(Thin);
                SetParams_Circle(Radius);
            }
        }
        else
        {
            DestroyImmediate(Wide);
            DestroyImmediate(Mid);
            DestroyImmediate(Thin);
        }

        // Starts from the opposite value so the change guard in SetVisible does not skip the first
        // call.
        GetVisiblity = !StartVisiblity;
        SetVisible(StartVisiblity);
        
    }

    public void SetVisible(bool Vis)
    {
        // Skips the work when the state is already the same, so it can be called every frame.
        if (GetVisiblity != Vis)
        {
            GetVisiblity = Vis;

            if (Linear) // если это линейный телеграф
            {
                
                if (Linear && MyTargets[0] != null && MyTargets[0].MyMarker != null)
                    MyTargets[0].ChangeMyAimState(false);

                // While an enemy is engaged or an attack is running, a linear telegraph keeps its
                // backing visible and only swaps the texture; otherwise the renderer just follows
                // Vis.
                if (NewControlling.EnemyInAGR != null || ColossusAttack.AttackCount > 0)
                {
                    GetComponent<Renderer>().enabled = true; // задник делаем видимым ВСЕГДА
                    
                    if (Vis) GetComponent<Renderer>().material.mainTexture = Singletoon.TelegraphNormal; // если повезло с врагом,
                    else
                        GetComponent<Renderer>().material.mainTexture = Singletoon.TelegraphHide; // то текстура другая
                }
                else
                    GetComponent<Renderer>().enabled = Vis;

                // Each child is expected to carry a SpriteRenderer.
                for (int a = 0; a < this.transform.childCount; a++)
                    this.transform.GetChild(a).GetComponent<SpriteRenderer>().enabled = Vis;

            }
            else if (Cone) // или для конуса
            {               
                Wide.GetComponent<Renderer>().enabled = Vis;
                Mid.GetComponent<Renderer>().enabled = Vis;
                Thin.GetComponent<Renderer>().enabled = Vis;
            }
            else
            {
                Circle.GetComponent<Renderer>().enabled = Vis;
            }
        }
    }

    public void SetParams_Circle(float _Radius)
    {
        Cone = false;

        Radius = _Radius;
        // RadiusSqr serves the circle scan, which compares it with a squared-style distance;
        // RadiusNoSqr serves the cone scan, which compares it with a plain distance.
        RadiusSqr = Radius * Radius;
        RadiusNoSqr = Radius;

        transform.localScale = new Vector3(Radius, 1, Radius);

        Circle.GetComponent<Renderer>().material = Tel_Cone_RAD;
    }

    public void SetParams_Cone(float _Radius, float WideGraduses)
    {
        WideGrad = WideGraduses;

        // Width is clamped to at least 0.5 degrees. The hit check adds a 2 degree margin, so 20
        // gives (22 / 180) * PI ≈ 0.384 radians.
        if (WideGrad < 0.5f) WideGrad = 0.5f;

        WideRadians = (WideGrad + 2) / 180 * H_math.PI;
        Radius = _Radius;
        RadiusNoSqr = Radius;
        RadiusSqr = RadiusNoSqr * RadiusNoSqr;

        // Only one of the three cone meshes stays active, chosen by width. For 20 degrees Mid is
        // used, with texture offset 0.5 - 20 / 69 ≈ 0.210.
        if (WideGrad < 16.52f)
        {
            Wide.SetActive(false);
            Mid.SetActive(false);
            Thin.SetActive(true);
            Thin.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f - WideGrad / 69f, 0));
        }
        else if (WideGrad < 34.39f)
        {
            Wide.SetActive(false);
            Mid.SetActive(true);
            Thin.SetActive(false);
            Mid.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f - WideGrad / 69f, 0));
        }
        else
        {
            Wide.SetActive(true);
            Mid.SetActive(false);
            Thin.SetActive(false);
            Wide.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f - WideGrad / 69f, 0));
        }


        if (this != null) transform.localScale = new Vector3(Radius, 1, Radius);
    }

    public void SetParams_Line(float _Range, float Wide)
    {
        // In line mode WideGrad holds the strip width rather than an angle: Wide 40 gives width 4,
        // which becomes the x scale while the range becomes the z scale.
        WideGrad = Wide * 0.1f;
        Radius = _Range;
        RadiusNoSqr = Radius; 
        RadiusSqr = RadiusNoSqr * RadiusNoSqr;
        transform.localScale = new Vector3(WideGrad, 2.7f, _Range);        
    }


    void Update()
    {
        TimerScan += Time.deltaTime;

        // Targets are refreshed only every 0.25 s, so damage uses the list from the latest scan.
        if (TimerScan > 0.25f)
        {
            TimerScan = 0;


            // Clears the aim marker of the previous first target before the list is wiped.
            if (Linear && MyTargets[0] != null && MyTargets[0].MyMarker != null) MyTargets[0].ChangeMyAimState(false);




            for (int i = 0; i < 3; i++)
            {
                MyTargets[i] = null;
                MyTargZone[i] = 0;
            }

            
            
            int cnt = 0;

            if (Linear) // если это линейный телеграф
            {
                if (GetVisiblity)
                {
                    // The scan stops at three hits and takes ships in array order. A linear
                    // telegraph scans only while visible and skips ships whose faction index is
                    // within 50 of the player's.
                    foreach (GameObject O in Ship.ShipsArray)
                    {
                        if (!O.GetComponent<Ship>().DEFEATED && Mathf.Abs(O.GetComponent<Ship>().FracIndex - T_Core.MyShip.FracIndex) > 50) // не мертв и не мой
                        {
                            float radius0, radius_perpendicular;

                            radius0 = O.transform.position.x - this.transform.position.x; // всю сцену сдвигая чтобы все вертелось вокруг (0;0)
                            radius_perpendicular = O.transform.position.z - this.transform.position.z;
                           
                            // Moves the ship into the telegraph's frame, so radius0 is the
                            // distance along the strip and radius_perpendicular is the sideways
                            // offset.
                            H_math.RotPointInLocalSpace_optSinCos(ref radius0, ref radius_perpendicular, -this.transform.rotation.eulerAngles.y * 0.017453292f + H_math.PI05); // 0.017453292f - Градусы в радианы
                                    // PI05 - мне не понять почему, но ему не хватает поворота на +90 градусов            
                           
                            // проверяем расстояния на поперечной оси
                            if (radius0 > 0 && radius0 < Radius && Mathf.Abs(radius_perpendicular) < WideGrad * 0.5f + 0.3f)
                            {
                                // The range is split into thirds; with Radius 30 the bands are
                                // below 9.99, below 20.01, and the rest. The sideways check
                                // accepts half the width plus 0.3.
                                if (radius0 < Radius * 0.333f) MyTargZone[cnt] = 0;
                                else if (radius0 < Radius * 0.667f) MyTargZone[cnt] = 1;
                                else MyTargZone[cnt] = 2;

                                MyTargets[cnt] = O.GetComponent<Ship>();
                                cnt++;
                            }
                            
                        }

                        if (cnt == 3) break;
                    }
                }

            }
            else if (Cone) // или для конуса
            {
                foreach (GameObject O in Ship.ShipsArray)
                {
                    if (!O.GetComponent<Ship>().DEFEATED)
                        if (O.GetComponent<Ship>().UnderAbordage != T_Core.MyShip)
                        {                            // Хитрая математика Конуса тел телеграфа :)

                            float MagnitudeVectorToPoint2D = H_math.FindDistance2D(new Vector2(this.transform.position.x, this.transform.position.z), new Vector2(O.transform.position.x, O.transform.position.z)); // вычисление расстояния

                            // The lower bound drops ships sitting at the telegraph's own position,
                            // and ships being boarded by the player are skipped.
                            if (MagnitudeVectorToPoint2D < RadiusNoSqr && MagnitudeVectorToPoint2D > 0.01f)
                            {
                                float angle = H_math.GetAngle2D(O.transform.position.x, O.transform.position.z, this.transform.position.x, this.transform.position.z);

                                float AngToPoint = H_math.AngularInterpol_RAD_noTimeFactor(angle, this.transform.rotation.eulerAngles.y / 180f * (H_math.PI), WideRadians);

                                // A zero result from the angular helper is treated as the ship
                                // lying inside the cone's half-angle around the telegraph's
                                // heading.
                                if (AngToPoint == 0)
                                {
                                    MyTargets[cnt] = O.GetComponent<Ship>();



                                    // Bands are cut at about one third and two thirds of Radius;
                                    // the distance check above keeps every hit inside the last
                                    // band.
                                    if (MagnitudeVectorToPoint2D < Radius * 0.1667f * 2)
                                    {
                                        MyTargZone[cnt] = 0;                                    
                                    }
                                    else if (MagnitudeVectorToPoint2D < Radius * 0.1667f * 4)
                                    {
                                        MyTargZone[cnt] = 1;                                       
                                    }
                                    else if (MagnitudeVectorToPoint2D < Radius * 0.1667f * 6)
                                    {
                                        MyTargZone[cnt] = 2;                                        
                                    }



                                    cnt++;
                                }

                                
                            }
                        }

                    if (cnt == 3) break;
                }


            }
            else
            {
                foreach (GameObject O in Ship.ShipsArray)
                {
                    if (!O.GetComponent<Ship>().DEFEATED)
                    {
                        float MagnitudeVectorToPoint2D = H_math.FindDistance2D_opt(new Vector2(this.transform.position.x, this.transform.position.z), new Vector2(O.transform.position.x, O.transform.position.z)); // вычисление расстояния


                        // The circle scan compares against the squared radius, so hits are counted
                        // with no square root taken.
                        if (MagnitudeVectorToPoint2D < RadiusSqr)
                        {
                            MyTargets[cnt] = O.GetComponent<Ship>();
                            cnt++;
                        }
                    }

                    if (cnt == 3) break;
                }
            }
        }




        if (WithDamage && GetVisiblity)
        {
            // Measured before the increment, so it is true only on the frame the timer first
            // passes the start delay, and the extra callback fires once per cycle.
            bool isFirstAction = DmgTimer <= DmgStartAfterSec;

            DmgTimer += Time.deltaTime;   
         

            if (DmgTimer > DmgStartAfterSec) // если ранее было назначено время активации урона
            {                
                if (isFirstAction && DmgStartAditionalFunc != null) DmgStartAditionalFunc();
                               
                // DmgFrecTimer starts at 0, so the first hit lands right after the delay. With
                // delay 1, period 0.5 and end 3, hits come at about 1, 1.5, 2, 2.5 and 3 seconds.
                DmgFrecTimer -= Time.deltaTime;

               if (DmgFrecTimer < 0) // то надо отнимать этот урон
               {
                   DmgFrecTimer = DmgFrecSec;
                   for (int i = 0; i < 3; i++)
                       if (MyTargets[i] != null)
                       {
                           MyTargets[i].DamageShip(DmgCase, DmgPars, DmgTeam, 0, true, DmgFromMe);
                           MyTargZone[i] = 0;
                       }
               }
            }

            if (DmgTimer > DmgEndAfterSec) // и она уже кончилась то
            {
                if (DmdDestroyAfter)
                {
                    // Only shapes that are not linear made the material copy in Start.
                    if (!Linear) Destroy(Tel_Cone_RAD);
                    Destroy(this.gameObject);
                }
                else
                {
                    SetVisible(false);
                    // Resetting both timers rearms the cycle, so the next visible period waits for
                    // the start delay and fires the callback again.
                    DmgTimer = 0;
                    DmgFrecTimer = 0;
                }
            }
        }



        // Hides a linear telegraph's renderer once combat is over or the player's ship is
        // defeated, without changing GetVisiblity.
        if ((NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0) || T_Core.MyShip.DEFEATED) // сокрытие телеграфа по свободному истечении времени
        {
            if (GetComponent<Renderer>() != null && GetComponent<Renderer>().enabled) // противник умер
            {
                if (Linear)
                    GetComponent<Renderer>().enabled = false;
            }
        }
    }



}
