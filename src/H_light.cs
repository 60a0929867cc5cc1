/*
 * Manages three point lights. PutLight places a flash in a free slot, or reuses the oldest one,
 * and Update fades each active light out, then frees its slot. Awake takes the light from the
 * "H_light" object and clones it twice, so PutLight needs Awake to have run first.
 */
using UnityEngine;

public class H_light : MonoBehaviour {
    static Light[] PointLight=new Light[3];
    static float[] LightAge=new float[3];
    public static void PutLight(Vector3 _position,float _Radius,float _Intens,Color _color){
        // Picks the first slot with age 0; if none is free, it picks the largest age, so ages
        // [1.4, 2.1, 1.0] choose slot 1.
        int indexer=-1;
        float biggestAge=0F;
        for(int i=0;i<3;i++){
            if(LightAge[i]==0F){
                indexer=i;
                break;
            }else{
                if(LightAge[i]>biggestAge){
                    biggestAge=LightAge[i];
                    indexer=i;
                }
            }
        }
        PointLight[indexer].enabled=true;
        PointLight[indexer].transform.position=_position;
        PointLight[indexer].range=_Radius;
        PointLight[indexer].intensity=_Intens;
        PointLight[indexer].color=_color;
        LightAge[indexer]=1F;
    }
    void Awake() {
        PointLight [0]=GameObject.Find("H_light").GetComponent<Light>();
        PointLight [0].intensity=0F;
        LightAge[0]=0F;
        for(int i=1;i<3;i++){
            PointLight [i]=Instantiate(PointLight [0]);
            PointLight [i].enabled=false;
            LightAge[i]=0F;
        }
    }
    void Update() {
        for(int i=0;i<3;i++){
            if(LightAge[i]!=0F){
                float intens=PointLight[i].intensity;
                if(intens!=0F){
                    // Intensity drops by 15 per second, so a flash of intensity 3 fades in 0.2 s;
                    // reaching 0 frees the slot.
                    H_math.Fade (ref intens,0,15);
                    LightAge[i]+=Time.deltaTime;
                    if(intens==0F){
                        LightAge[i]=0F;
                        PointLight[i].enabled=false;
                    }
                    PointLight [i].intensity=intens;
                }
            }
        }
    }
}
