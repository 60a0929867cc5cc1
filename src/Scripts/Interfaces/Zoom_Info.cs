/*
 * While zoom mode is on, each frame picks the other active ship that is in front of the camera and
 * whose projected screen x is nearest 0.09, within 0.09 of it, and builds its scan readout. Time
 * spent on a ship builds up in that ship's ZoomInfoRevelation, so the readout grows in stages. The
 * name shows first, then the faction and marker parts, then one enabled scan box per later stage;
 * the last two boxes open the artefact and goods icon panels. The text is rebuilt every frame, and
 * only the ship-side counter keeps progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zoom_Info : MonoBehaviour {
	
	public Sprite UnknownArtefact;
	
	public Image[] ArtefOutput;
	public Image[] GoodsOutput;
	
	public Text InfoText;
	
	public GameObject InfoText_artef;
	public GameObject InfoText_goods;
	
	void Start () {
	
	}
	
	void Update()
    {
		if (NewControlling.zoom)
        {
			// 200 is a sentinel meaning no ship has matched yet this frame. The hide branch below
			// runs only while it still holds, so a later matching ship can show the panels again.
			float minDist = 200.0f;
			bool HaveShips = false;
			
			// Every ship that beats the running minimum overwrites the display and gains
			// revelation time, so the last one to do so, the nearest, stays on screen.
			foreach(GameObject g in Ship.ShipsArray)
            {
				if (g!=T_Core.MyShip.gameObject && g.activeSelf)
                {
					HaveShips = true;
					Vector3 XYpos = H_math.WorldToScreenPos(g.transform.position);

					// Ships behind the camera (z not above 0) get 100, which never passes the
					// window. Example: x 0.12 gives 0.03 and qualifies; x 0.2 gives 0.11 and does
					// not.
					float Dist = 100;
					if (XYpos.z>0)
						Dist = Mathf.Abs(XYpos.x - 0.09f);
					
					if (Dist<0.09f && Dist<minDist){ 
					
						minDist = Dist;
						InfoText.gameObject.SetActive(true);
						Ship target = g.GetComponent<Ship>();
                        // Grows 3.2 per second of focus and is not reset in this method, so
                        // looking away and back resumes the reveal.
                        target.ZoomInfoRevelation += 3.2f * Time.deltaTime;
						string info = string.Empty;
						// Other players' ships with a name longer than one character show that
						// name. AI ships, the player's own ship and unnamed ships show the
						// localized name from ParamsLink.
						if (!target.is_AI && !target.is_Me && target.MultiplayerName.Length>1){
							info = target.MultiplayerName + "\n";
						}else{
							info = H_Localization.GetTextLang(target.ParamsLink.NameLang) + "\n";
						}

						//Время в секундах на открытие каждого информационнной строки
						float TimeRevePerBox = ConfigPanel.__ScanSpeed*0.1f;

                        // Stage one adds the faction line and shows the first four marker
                        // children.
                        if (target.ZoomInfoRevelation > TimeRevePerBox)
                        {
                            // Faction indices 0–99, 100–199 and 200–299 share names, so 205 shows
                            // fracName5. An index outside 0–299 or an empty FlagsArray leaves just
                            // a blank line.
                            if (target.FlagsArray.Length > 0 && target.FracIndex >= 0 && target.FracIndex < 300)
                            {
                                if (target.FracIndex < 100) info += H_Localization.GetTextLang("fracName" + target.FracIndex) + "\n\n";
                                else if (target.FracIndex < 200) info += H_Localization.GetTextLang("fracName" + (target.FracIndex - 100)) + "\n\n";
                                else if (target.FracIndex < 300) info += H_Localization.GetTextLang("fracName" + (target.FracIndex - 200)) + "\n\n";
                            }
                            else
                            {
                                info += "\n";
                            }

                            if (target.MyMarker != null)
                            {
                                target.MyMarker.transform.GetChild(0).gameObject.SetActive(true);
                                target.MyMarker.transform.GetChild(1).gameObject.SetActive(true);
                                target.MyMarker.transform.GetChild(2).gameObject.SetActive(true);
                                target.MyMarker.transform.GetChild(3).gameObject.SetActive(true);
                            }
                        }

                        // Each ScanBox is filled only when its digit in __ScanPARAMS is '1'. Boxes
                        // 0–3 become text, while 4 and 5 only mark that the artefact and goods
                        // panels should open.
                        string ScanBox0 = string.Empty;
						if (ConfigPanel.__ScanPARAMS[0] == '1')
						{
                            int parustxt = 0;
                            // Towers show only hull health, and their sail and crew lines are
                            // skipped; negative values are shown as 0.
                            if (target.IsTower == false)
                            {
                                parustxt = target.parus_HP.Get();
						        if (parustxt<0) parustxt = 0;
						        ScanBox0 += H_Localization.GetTextLang("_ParuHP") + " "+ parustxt.ToString() + "\n";

						        int komtxt = target.team_HP.Get();
						        if (komtxt<0) komtxt = 0;
						        ScanBox0 += H_Localization.GetTextLang("_TeamHP") + " "+ komtxt.ToString() + "\n";
                            }

                            int bodytxt = target.case_HP.Get();
						    if (bodytxt<0) bodytxt = 0;
						    ScanBox0 += H_Localization.GetTextLang("_CaseHP") + " "+ bodytxt.ToString() + "\n";
						}

						string ScanBox1 = string.Empty;
						if (ConfigPanel.__ScanPARAMS[1] == '1')
						{
							ScanBox1 += H_Localization.GetTextLang("_Def_case") + " "+ target.DefenceCase.ToString() + "\n";
                            if (target.IsTower == false)
                            {
                                ScanBox1 += H_Localization.GetTextLang("_Def_pars") + " "+ target.DefenceParus.ToString() + "\n";
						        ScanBox1 += H_Localization.GetTextLang("_Def_team") + " "+ target.DefenceTeam.ToString() + "\n";
                            }
						}

						string ScanBox2 = string.Empty;
						if (ConfigPanel.__ScanPARAMS[2] == '1')
						{
                            // Ships with ParamsLink show base values; others fall back to their
                            // own shot count and precision, with a percent sign on the precision.
                            if (target.ParamsLink != null)
                            {
                                ScanBox2 += H_Localization.GetTextLang("_CanonsShootCount") + " " + target.ParamsLink.Base_Shoot_count + "\n";
                            } else
                            {
                                ScanBox2 += H_Localization.GetTextLang("_CanonsShootCount") + " " + target.MyShootPointCount + "\n";
                            }
						}

						string ScanBox3 = string.Empty;
						if (ConfigPanel.__ScanPARAMS[3] == '1'){
                            if (target.ParamsLink != null)
                            {
                                ScanBox3 += H_Localization.GetTextLang("_Shoot_Precis") + " " + target.ParamsLink.Base_Precission + "\n";
                            }
                            else
                            {
                                ScanBox3 += H_Localization.GetTextLang("_Shoot_Precis") + " " + target.ShootPrecission_z + "%\n";
                            }
						}

						string ScanBox4 = string.Empty;
						if (ConfigPanel.__ScanPARAMS[4] == '1'){
							ScanBox4 = "is";
						}

						string ScanBox5 = string.Empty;
						if (ConfigPanel.__ScanPARAMS[5] == '1'){
							ScanBox5 = "is";
						}

						// The goods panel is switched off each frame, and only a reveal stage
						// below turns it back on. The artefact panel is not reset here and stays
						// active until a hide branch runs.
						InfoText_goods.gameObject.SetActive(false);
						
						
						// Stages 2 to 7 work the same way: stage k appends the first still
						// non-empty box in order 0–5, starting its search at box k−2, so each
						// stage reveals at most one more enabled box. Example with only boxes 1
						// and 3 enabled: stage 2 shows box 1, stage 3 skips the empty box 2 and
						// shows box 3, and later stages find nothing.
						if (target.ZoomInfoRevelation>2f*TimeRevePerBox)
						{
							if (ScanBox0.Length>0){
								info += ScanBox0;
								ScanBox0 = string.Empty;
							}
							else if (ScanBox1.Length>0){
								info += ScanBox1;
								ScanBox1 = string.Empty;
							}
							else if (ScanBox2.Length>0){
								info += ScanBox2;
								ScanBox2 = string.Empty;
							}
							else if (ScanBox3.Length>0){
								info += ScanBox3;
								ScanBox3 = string.Empty;
							}
							
							else if (ScanBox4.Length>0){
								InfoText_artef.SetActive(true);
								ScanBox4 = string.Empty;
							}
							else if (ScanBox5.Length>0){
								InfoText_goods.SetActive(true);
								ScanBox5 = string.Empty;
							}
						}


						if (target.ZoomInfoRevelation>3f*TimeRevePerBox)
						{
							if (ScanBox1.Length>0){
								info += ScanBox1;
								ScanBox1 = string.Empty;
							}
							else if (ScanBox2.Length>0){
								info += ScanBox2;
								ScanBox2 = string.Empty;
							}
							else if (ScanBox3.Length>0){
								info += ScanBox3;
								ScanBox3 = string.Empty;
							}
							
							else if (ScanBox4.Length>0){
								InfoText_artef.SetActive(true);
								ScanBox4 = string.Empty;
							}
							else if (ScanBox5.Length>0){
								InfoText_goods.SetActive(true);
								ScanBox5 = string.Empty;
							}
						}

						if (target.ZoomInfoRevelation>4f*TimeRevePerBox)
						{
							if (ScanBox2.Length>0){
								info += ScanBox2;
								ScanBox2 = string.Empty;
							}
							else if (ScanBox3.Length>0){
								info += ScanBox3;
								ScanBox3 = string.Empty;
							}
							
							
							else if (ScanBox4.Length>0){
								InfoText_artef.SetActive(true);
								ScanBox4 = string.Empty;
							}
							else if (ScanBox5.Length>0){
								InfoText_goods.SetActive(true);
								ScanBox5 = string.Empty;
							}

                            // At stage 4, faction indices of 100 and above mark the ship's weak
                            // areas as spotted and show marker child 5, whatever the boxes hold.
                            if (target.FracIndex >= 100)
                            {
                                target.Spoted_weak_areas = true;
                                if (target.MyMarker != null)
                                {
                                    target.MyMarker.transform.GetChild(5).gameObject.SetActive(true);
                                }
                            }
						}

						if (target.ZoomInfoRevelation>5f*TimeRevePerBox)
						{
							if (ScanBox3.Length>0){
								info += ScanBox3;
								ScanBox3 = string.Empty;
							}
							
							else if (ScanBox4.Length>0){
								InfoText_artef.SetActive(true);
								ScanBox4 = string.Empty;
							}
							else if (ScanBox5.Length>0){
								InfoText_goods.SetActive(true);
								ScanBox5 = string.Empty;
							}
						}
						
						if (target.ZoomInfoRevelation>6f*TimeRevePerBox)
						{
							if (ScanBox4.Length>0){
								InfoText_artef.SetActive(true);
								ScanBox4 = string.Empty;
							}
							else if (ScanBox5.Length>0){
								InfoText_goods.SetActive(true);
								ScanBox5 = string.Empty;
							}
						}
						
						if (target.ZoomInfoRevelation>7f*TimeRevePerBox)
						{
							if (ScanBox5.Length>0){
								InfoText_goods.SetActive(true);
								ScanBox5 = string.Empty;
							}
						}
						
						///////////////ARTEFACTES/////////////////
						if (InfoText_artef.activeSelf){
							// Artefact slots are filled by index up to ArtefactsLimit; null
							// entries leave their slot as it was.
							for (int i=0; i<target.ArtefactsLimit; i++){
								if (target.ArtefactTovar[i] != null){
									ConfigPanel.SetIconTovar(target.ArtefactTovar[i], ArtefOutput[i], true);
									ArtefOutput[i].gameObject.SetActive(true);
								}
							}
						}else{
							for (int i=0; i<4; i++){
								ArtefOutput[i].gameObject.SetActive(false);
							}
						}
						
						///////////////GOODS/////////////////
						if (InfoText_goods.activeSelf && target.LootLink != null){
							// k counts filled goods slots and stops at 5. Only loot entries whose
							// LootSolver flag is set are considered.
							int k = 0;
							for (int i=0; i<target.LootLink.TowarIndex.Length; i++){
								if (k<5 && target.LootSolver[i]){
									// Non-negative indices select a child of TowarsList; -1 shows
									// the piastre icon, and -2 shows the gold icon when gold is
									// enabled. Any other value, or -2 with gold off, takes no
									// slot.
									if (target.LootLink.TowarIndex[i] >= 0){
										Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(target.LootLink.TowarIndex[i]).GetComponent<Tovar>();
										ConfigPanel.SetIconTovar(t, GoodsOutput[k],true);
										GoodsOutput[k].gameObject.SetActive(true);
										k++;
									}
									else if (target.LootLink.TowarIndex[i]==-1){
										GoodsOutput[k].sprite = H_Notify.singletone.Piastr_Icon;
										GoodsOutput[k].gameObject.SetActive(true);
										k++;
									}
									else if (target.LootLink.TowarIndex[i]==-2 && H_Core.ENABLED_GOLD){
										GoodsOutput[k].sprite = H_Notify.singletone.Gold_Icon;
										GoodsOutput[k].gameObject.SetActive(true);
										k++;
									}
								}
							}

						}else{
							for (int i=0; i<5; i++){
								GoodsOutput[i].gameObject.SetActive(false);
							}
						}
						
						
						InfoText.text = info;
						

					
					}
					else if (minDist == 200.0f){
						
						// Reached while no ship has matched yet; a later matching ship in the same
						// loop turns the panels back on.
						InfoText.gameObject.SetActive(false);
						InfoText_artef.SetActive(false);
						InfoText_goods.SetActive(false);
						
						for (int i=0; i<4; i++)
							ArtefOutput[i].gameObject.SetActive(false);	
						for (int i=0; i<5; i++)
							GoodsOutput[i].gameObject.SetActive(false);
						
						ArtefOutput[0].gameObject.SetActive(false);
						ArtefOutput[1].gameObject.SetActive(false);
						ArtefOutput[2].gameObject.SetActive(false);
						ArtefOutput[3].gameObject.SetActive(false);
						GoodsOutput[0].gameObject.SetActive(false);
						GoodsOutput[1].gameObject.SetActive(false);
						GoodsOutput[2].gameObject.SetActive(false);
						GoodsOutput[3].gameObject.SetActive(false);
						GoodsOutput[4].gameObject.SetActive(false);
						
						
					}
				}
				
			}
			
			// No other active ship was seen, so the loop cleared nothing; hide every panel and
			// icon here.
			if (HaveShips == false){
			
						InfoText.gameObject.SetActive(false);
						InfoText_artef.SetActive(false);
						InfoText_goods.SetActive(false);
						
						for (int i=0; i<4; i++)
							ArtefOutput[i].gameObject.SetActive(false);	
						for (int i=0; i<5; i++)
							GoodsOutput[i].gameObject.SetActive(false);
						
						ArtefOutput[0].gameObject.SetActive(false);
						ArtefOutput[1].gameObject.SetActive(false);
						ArtefOutput[2].gameObject.SetActive(false);
						ArtefOutput[3].gameObject.SetActive(false);
						GoodsOutput[0].gameObject.SetActive(false);
						GoodsOutput[1].gameObject.SetActive(false);
						GoodsOutput[2].gameObject.SetActive(false);
						GoodsOutput[3].gameObject.SetActive(false);
						GoodsOutput[4].gameObject.SetActive(false);
			}
		}
		
	}
	
}
