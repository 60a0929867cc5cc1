/*
 * Static helpers for angles, distances, sine lookup and frame-rate-scaled smoothing. The sine
 * table is filled in Awake, so the table-based sin and cos return 0 until some H_math component
 * has woken. Flow variants blend toward a weighted average, Fade variants step at a fixed rate and
 * clamp, and TF variants scale by H_Core.TF instead of Time.deltaTime.
 */
using UnityEngine;

public class H_math : MonoBehaviour {
    static float[] sincostable = new float[360];

    public static float PI2 =6.28318548F;
    public static float PI =3.14159274F;
    public static float PI05=  1.57079637F;

    public static Quaternion ZeroAngle = Quaternion.Euler (0, 0, 0);

    /// <summary>
    /// Gives a centred normalized screen position; on 1920×1080, pixel (1440,270) becomes
    /// (0.25,-0.25), and z stays the depth from the camera.
    /// </summary>
    public static Vector3 WorldToScreenPos(Vector3 coord){
        Vector3 answ=H_camera.CurCamera.GetComponent<Camera>().WorldToScreenPoint(coord);
        answ.x/=Screen.width;
        answ.y/=Screen.height;
        answ.x-=0.5F;
        answ.y-=0.5F;
        return answ;
    }
    
    public static bool In(int item, params int[] items) {
        foreach(int i in items) {
            if (item == i)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Atan2 of (dx, dy) measures the angle from the +y axis; from (1,0) to (0,0) gives π/2.
    /// </summary>
    public static float GetAngle2D(float fromx, float fromy, float tox, float toy) {
        return Mathf.Atan2(fromx - tox, fromy - toy);
    }

    public static void Limit(ref float Value, float min, float max) {
        if (Value < min)
            Value = min;
        else if (Value > max)
            Value = max;
    }

    

    /// <summary>
    /// Converts to whole degrees by truncating toward zero, then wraps into 0..359; 7.0 rad → 401°
    /// → 41°, and -0.5 rad → -28° → 332°. Cos reads the same table shifted by 90°.
    /// </summary>
    public static float RADsin(float corner) {
        float index=(corner/Mathf.PI)*180F;
        int a= (int)index;
        a%=360;
        if(a<0) a+=360;
        return sincostable[a];
    }
    public static float RADcos(float corner) {
        float index=((corner/Mathf.PI)*180F)+90;
        int a= (int)index;
        a%=360;
        if(a<0) a+=360;
        return sincostable[a];
    }

    public static float GRADsin(float corner) {
        int a= (int)corner;
        a%=360;
        if(a<0) a+=360;
        return sincostable[a];
    }
    public static float GRADcos(float corner) {
        int a= (int)(corner+90F);
        a%=360;
        if(a<0) a+=360;
        return sincostable[a];
    }

    public static float FindDistance3D(Vector3 p1,Vector3 p2) {
        return Vector3.Distance(p1,p2);
    }
    public static float FindDistance2D(Vector2 p1,Vector2 p2) {
        return Vector2.Distance(p1,p2);
    }
    /// <summary>
    /// Returns the squared distance without a square root, so compare it with squared thresholds.
    /// </summary>
    public static float FindDistance3D_opt(Vector3 p1,Vector3 p2) {
        float dx = p2.x - p1.x;
        dx*=dx;
        float dy = p2.y - p1.y;
        dy*=dy;
        float dz = p2.z - p1.z;
        dz*=dz;
        return dx + dy+ dz;
    }
    public static float FindDistance2D_opt(Vector2 p1,Vector2 p2) {
        float dx = p2.x - p1.x;
        dx*=dx;
        float dy = p2.y - p1.y;
        dy*=dy;
        return dx + dy;
    }
    /// <summary>
    /// Rotates by -rot; (1,0) with rot π/2 becomes (0,-1). This version is accurate only to the
    /// table's whole degrees.
    /// </summary>
    public static void RotPointInLocalSpace_optSinCos(ref float localX,ref float localY ,float rot) { // можно использовать для пересчета vector2
        float sinRot=H_math.RADsin(rot);
        float cosRot=H_math.RADcos(rot);
        float x=localX;
        float y=localY;
        localX= x*cosRot + y*sinRot;
        localY= y*cosRot - x*sinRot;
    }
    public static void RotPointInLocalSpace(ref float localX,ref float localY ,float rot) { // можно использовать для пересчета vector2
        float sinRot=Mathf.Sin(rot);
        float cosRot=Mathf.Cos(rot);
        float x=localX;
        float y=localY;
        localX= x*cosRot + y*sinRot;
        localY= y*cosRot - x*sinRot;
    }


    /// <summary>
    /// Lifts `to` by full turns to at least 2π, then lifts `who` until the gap is at most π, so
    /// Flow takes the short way. In degrees, 350 toward 10 becomes 350 toward 370. The result can
    /// lie above one full turn.
    /// </summary>
    public static void AngularFlow_RAD(ref float who,float to,int mul,int div) { // угли только в 180-180  или 0-360
        for (;to<(H_math.PI2);to+=H_math.PI2){}
        while (who > H_math.PI2) {who=who-H_math.PI2;}
        while (to-who>H_math.PI){ who=who+H_math.PI2; }
        Flow(ref who,to,mul,div);
    }
    public static void AngularFlow_GRAD(ref float who,float to,int mul,int div) { // угли только в 180-180  или 0-360
        for (;to<(360);to+=360){}
        while (who > 360) {who=who-360;}
        while (to-who>180){ who=who+360; }
        Flow(ref who,to,mul,div);
    }

    public static void AngularFlow_GRAD_TF(ref float who,float to,int mul,int div) { // угли только в 180-180  или 0-360
        for (;to<(360);to+=360){}
        while (who > 360) {who=who-360;}
        while (to-who>180){ who=who+360; }
        FlowTF(ref who,to,mul,div);
    }

    // --------------------
    public static float AngularInterpol_RAD_noTimeFactor(float who,float to,float noTimeFactor) { // углы должны быть в 180-180 или 0-360
        float answer=0;
        while (who < 0) {who+=H_math.PI2;}
        for (;who>=H_math.PI2;who-=H_math.PI2){}
        while (to < 0) {to+=H_math.PI2;}
        for (;to>=H_math.PI2;to-=H_math.PI2){}
        float v1= to-who;
        float v2=(to+H_math.PI2)-who;
        float v3=(to-H_math.PI2)-who;
        if(Mathf.Abs(v1)<PI){ //одна из сторон дистанции меньше чем PI
            if(v1<0){ //estimate v1 sense
                if((v1+noTimeFactor)<0){ 
                    answer=-noTimeFactor;
                }else{
                    answer=0;
                }
            }else{
                if((v1-noTimeFactor)>0){ 
                    answer=noTimeFactor;
                }else{
                    answer=0;
                }
            }
        }else if(Mathf.Abs(v2)<PI){
            if(v2<0){ //estimate v1 sense
                if((v2+noTimeFactor)<0){ 
                    answer=-noTimeFactor;
                }else{
                    answer=0;
                }
            }else{
                if((v2-noTimeFactor)>0){ 
                    answer=noTimeFactor;
                }else{
                    answer=0;
                }
            }
        }else if(Mathf.Abs(v3)<PI){
            if(v3<0){ //estimate v1 sense
                if((v3+noTimeFactor)<0){ 
                    answer=-noTimeFactor;
                }else{
                    answer=0;
                }
            }else{
                if((v3-noTimeFactor)>0){ 
                    answer=noTimeFactor;
                }else{
                    answer=0;
                }
            }
        }

        return answer;
    }

    /// <summary>
    /// Same direction choice as above, but the step is scaled by deltaTime and applied; when the
    /// gap fits inside one step, `who` snaps to `to`.
    /// </summary>
    public static void AngularInterpol_RAD(ref float who,float to,float stepAutoTF) { // углы должны быть в 180-180 или 0-360
        stepAutoTF*=Time.deltaTime;
        float step=0; // step-это то на сколько изменится who относительно его величины , он должен быть положительным
        while (who < 0) {who+=H_math.PI2;}
        while (who >= H_math.PI2) {who-=H_math.PI2  ;}
        while (to < 0) {to+=H_math.PI2;}
        for (;to>=H_math.PI2;to-=H_math.PI2){}
        float v1= to-who;
        float v2=(to+H_math.PI2)-who;
        float v3=(to-H_math.PI2)-who;
        if(Mathf.Abs(v1)<PI){ //одна из сторон дистанции меньше чем PI
            if(v1<0){ //estimate v1 sense
                if((v1+stepAutoTF)<0){ 
                    step=-stepAutoTF;
                }else{
                    step=0;
                }
            }else{
                if((v1-stepAutoTF)>0){ 
                    step=stepAutoTF;
                }else{
                    step=0;
                }
            }
        }else if(Mathf.Abs(v2)<PI){
            if(v2<0){ //estimate v1 sense
                if((v2+stepAutoTF)<0){ 
                    step=-stepAutoTF;
                }else{
                    step=0;
                }
            }else{
                if((v2-stepAutoTF)>0){ 
                    step=stepAutoTF;
                }else{
                    step=0;
                }
            }
        }else if(Mathf.Abs(v3)<PI){
            if(v3<0){ //estimate v1 sense
                if((v3+stepAutoTF)<0){ 
                    step=-stepAutoTF;
                }else{
                    step=0;
                }
            }else{
                if((v3-stepAutoTF)>0){ 
                    step=stepAutoTF;
                }else{
                    step=0;
                }
            }
        }
        if(step==0){
            who=to;
        }else{
            who=who+step;
        }
    }
    // --------------------

    public static void Flow(ref float who,float to,int mul,int div,bool useUnscaledTime=false) {
        // Moves `who` a fraction deltaTime×10 of the way to (who×mul+to)/div. With mul 4, div 5,
        // who 0, to 10 and dt 0.02, the result is 0.4. That average settles at to/(div−mul), so
        // only div = mul+1 converges on `to`.
        float deltatime=useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        who= who + ((who *mul + to)/div - who)*deltatime *10F;
    }


    public static void FlowTF(ref float who,float to,int mul,int div) {
        who= who + ((who *mul + to)/div - who)*H_Core.TF *10F;
    }
    public static void Flow(ref Vector3 who,Vector3 to,int mul,int div) {
        float deltatime=Time.deltaTime *10F;
        who.x= who.x + ((who.x *mul + to.x)/div - who.x)*deltatime;
        who.y= who.y + ((who.y *mul + to.y)/div - who.y)*deltatime;
        who.z= who.z + ((who.z *mul + to.z)/div - who.z)*deltatime;
    }
    public static void Flow(ref Vector2 who,Vector2 to,int mul,int div) {
        float deltatime=Time.deltaTime *10F;
        who.x= who.x + ((who.x *mul + to.x)/div - who.x)*deltatime;
        who.y= who.y + ((who.y *mul + to.y)/div - who.y)*deltatime;
    }
    /// <summary>
    /// One blend step per call, with no time scaling.
    /// </summary>
    public static void FlowNoTimeFactor(ref float who,float to,int mul,int div) {
        who= (who *mul + to)/div;
    }

    /// <summary>
    /// Steps by StepAutoTF per second toward `to` without overshooting; it does nothing when
    /// already equal.
    /// </summary>
    public static void Fade(ref float who,float to,float StepAutoTF) {
        if(who<to){
            who+=StepAutoTF*Time.deltaTime;
            if(who>to){
                who=to;
            }
            return;
        }
        if(who>to){
            who-=StepAutoTF*Time.deltaTime;
            if(who<to){
                who=to;
            }
            return;
        }
    }

    public static void FadeTF(ref float who,float to,float StepIndependTF) {
        if(who<to){
            who+=StepIndependTF*H_Core.TF;
            if(who>to){
                who=to;
            }
            return;
        }
        if(who>to){
            who-=StepIndependTF*H_Core.TF;
            if(who<to){
                who=to;
            }
            return;
        }
    }

    void Awake(){
        // Sine of each whole degree 0..359, read by the RAD/GRAD sin and cos helpers.
        for(int i=0;i<360;i++){
            sincostable[i]=Mathf.Sin(Mathf.Deg2Rad*i);
        }
    }
}
