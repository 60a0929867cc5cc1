/*
 * Shows each logo object in turn for Show_Logo_Time seconds, swapping them through a black-screen
 * transition. After the last one it loads scene 1 asynchronously while a slider shows progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_logos : MonoBehaviour {
    int logoIndex=0;

    private float show_Logos;
    public float Show_Logo_Time;
    public Slider LoadtingPbar;
    public GameObject[] logos;
    public H_blackScreen antibag;
    H_Core.H_delegate ToMainMenu;
    AsyncOperation loadOp=null;

    void Awake() {
        logos[logoIndex].SetActive(true);
        H_blackScreen.singletone=antibag;
        antibag.gameObject.SetActive(true);
        ToMainMenu= new H_Core.H_delegate(() => {
            LoadtingPbar.gameObject.SetActive(true);
            loadOp=Application.LoadLevelAsync(1);
        });

        // This overrides any inspector value with 4 seconds.
        Show_Logo_Time=4F;
        show_Logos=Show_Logo_Time;

    }
    void Start() {
        show_Logos=Show_Logo_Time;
    }
    
    void Update() {
        if(loadOp!=null && !loadOp.isDone){
            LoadtingPbar.value=loadOp.progress; 
        }
    }
    
    void LateUpdate() {
        // The countdown stops once loading has started.
        if(loadOp==null){
            show_Logos-=Time.deltaTime;
            // A key or click skips the current logo unless it is already in its last 0.5 s.
            if(Input.anyKey || Input.GetMouseButtonDown(0)){
                if(show_Logos>0.5F){
                    show_Logos=-1F;
                }
            }
            if(show_Logos<0F){
                H_Core.H_delegate ToSwitch= new H_Core.H_delegate(() => {
                    logos[logoIndex].SetActive(false);
                    logoIndex++;
                    if(logoIndex<logos.Length){
                        logos[logoIndex].SetActive(true);
                    }else{
                        ToMainMenu();
                    }
                });
                // The switch itself runs in the delegate passed to H_blackScreen.
                H_blackScreen.CallBlackScreen(ToSwitch);
                show_Logos=Show_Logo_Time;
            }
        }
    }
}
