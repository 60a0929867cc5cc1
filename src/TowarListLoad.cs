/*
 * Builds the item catalogue at startup from the tab-separated "ItemsList" table. In that table
 * each row is one property and each column after the first is one item. The "ID" row clones
 * prefTowar once per column under this object, and every later row writes its cells into the Tovar
 * of child i-1. Some rows also fill static shortcuts to particular items and up to five team-rank
 * slots per crew type. After all rows are read, price codes kept as text are resolved into Tovar
 * references, and in DEV_MODE Update turns finished icon downloads into sprites.
 */
using UnityEngine;

public class TowarListLoad : MonoBehaviour
	{
		/// <summary>
		/// Cloned once per column of the "ID" row. Every clone's Tovar component is fetched with
		/// GetComponent and used straight away, so the prefab must carry one.
		/// </summary>
		public GameObject prefTowar;// классовый префаб не из сцены а из префабов проекта. Загружается в редакторе
	
	
		TextAsset asset;//store a text asset reference for loading a normal data text file
		string alltext;
		
		/// <summary>
		/// Static shortcuts to specific items, set by the "Тип" row when an item's _ID equals a
		/// fixed string such as "iwasHere" or "Rum". If that ID never appears in the table, the
		/// field stays null.
		/// </summary>
		public static Tovar I_was_Here;
		public static Tovar Skill_pointTowar;
		public static Tovar XP_pointTowar=null;
		public static Tovar Rum;
		public static	Tovar LeviatansClaw;
		public static	Tovar Free_ammo_pirates;
		public static	Tovar Free_ammo_dominion;
		public static	Tovar	Oscar;
		
	
		/// <summary>
		/// Filled in column order by the "Тип" row: the first item typed команда_абордаж goes to
		/// A1, the next to A2, and so on up to 5. The P, C and Wund slots follow the same rule for
		/// their own crew types.
		/// </summary>
		public static Tovar TEAM_rank_A1; // переменные обозначают звание команды для проверки в конфах
		public static Tovar TEAM_rank_P1;
		public static Tovar TEAM_rank_C1;
		public static Tovar TEAM_rank_Wund1;
		public static Tovar TEAM_rank_A2;
		public static Tovar TEAM_rank_P2;
		public static Tovar TEAM_rank_C2;
		public static Tovar TEAM_rank_Wund2;
		public static Tovar TEAM_rank_A3;
		public static Tovar TEAM_rank_P3;
		public static Tovar TEAM_rank_C3;
		public static Tovar TEAM_rank_Wund3;
		public static Tovar TEAM_rank_A4;
		public static Tovar TEAM_rank_P4;
		public static Tovar TEAM_rank_C4;
		public static Tovar TEAM_rank_Wund4;
		public static Tovar TEAM_rank_A5;
		public static Tovar TEAM_rank_P5;
		public static Tovar TEAM_rank_C5;
		public static Tovar TEAM_rank_Wund5;
		static System.Collections.Generic.Dictionary<string,int> rn;
			
		/// <summary>
		/// Order matters here. GetReplaceChar runs first because the float rows read H_Core.rep_it
		/// and rep_on. The "ID" row must come before every other row, since they address items with
		/// transform.GetChild(i-1), which throws if that clone does not exist yet. Child i-1 is
		/// column i only if this object had no children before loading.
		/// </summary>
		void Awake()
		{
			H_Core.GetReplaceChar();
				
				    
					Tovar dataHere = null;
					int sysIndex=0;
					
					
					Debug.Log("parse");
					string[] lines;
					// Rows are walked top to bottom, so for most properties a later row with the
					// same header overwrites an earlier one cell by cell; "Цена_товар" appends
					// instead.
					lines = H_LoadText_CSV.LoadTextToArray("ItemsList");
	
				
					for (int n = 0; n < lines.Length; n++)
					{
								//запятые меняем на точки если значение флоат значение;
								if(!lines[n].StartsWith("Описание"))lines[n]=lines[n].Replace(',','.');		
								
				
								// Cells are split on the tab character. line[0] is the row header,
								// and line[i] for i ≥ 1 belongs to the item created from column i.
								string[] line = lines[n].Split('	');
				
						// A header that matches no case is skipped whole. In every property row an
						// empty cell leaves that item's default from the ID row or the prefab
						// untouched.
						switch(line[0])
						{
								// Creates one item per column, even for an empty ID cell, so the
								// width of this row fixes how many items exist. Example:
								// "ID\tRum\tOscar" makes Tow0 with _ID "Rum" and Tow1 with _ID
								// "Oscar".
								case "ID": for (int i = 1; i < line.Length; ++i) 	// id в начале строки чтобы столбцы связать
								
											{
											GameObject clonItem=Instantiate(prefTowar);
											// The name and _SysIndex both record the column
											// position minus one, which is the same child index
											// that later rows pass to GetChild.
											clonItem.name="Tow"+(i-1);
											clonItem.transform.parent = transform;
											
												dataHere = clonItem.GetComponent<Tovar>();
												
												dataHere._ID=line[i];
												
												// Defaults for fields that later rows may leave
												// empty. Each item gets fresh int_z price objects,
												// which later rows update through Set.
												dataHere._Mass=0;
												
												dataHere._PerkSlotCategory=0;
												dataHere._SysIndex	 =(i-1);
												
												
												dataHere._Desc	="";
												 
												dataHere._Price	 =new int_z(0,"");
												dataHere._Price_Premium = new int_z(0,"");
												dataHere._Price_SELL=new int_z(0,"");
												
												// -1 stands for no icon until the icon row writes a
												// value.
												dataHere._IconID=-1;
												
												
												dataHere._CantThrowAway=false;
												dataHere._LostOnDefeat=false;
											}
											
					
									break;
								case "Описание": 

											for (int i = 1; i<line.Length;++i)
											{
												if(line[i].Length>0)
												{
													// Stored verbatim, commas included, because this row
													// skipped the comma-to-dot replacement.
													transform.GetChild(i-1).GetComponent<Tovar>()._Desc = line[i];
												}
											}

					
								break;
								
								case "Нельзя_выбросить": 

											for (int i = 1; i<line.Length;++i)
											{
												if(line[i].Length>0)
												{
													// Any non-empty cell sets the flag, whatever its
													// text; this row and the one below are presence
													// markers, not parsed values.
													transform.GetChild(i-1).GetComponent<Tovar>()._CantThrowAway=true;
												}
											}

					
								break;
								case "Теряется_если_проиграли": 

											for (int i = 1; i<line.Length;++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._LostOnDefeat=true;
												}
											}

					
								break;
								// Загрузка иконок
								case "Иконка": 
										// An icon cell is either a number, kept as _IconID, or a
										// file name, optionally written after a '|'.
										for (int i = 1; i<line.Length;++i)
											{
												if(line[i].Length>0)
												{
												// TryParse writes straight into _IconID, and a
												// numeric cell ends here. On failure the out
												// parameter is set to 0, so a file-name icon leaves
												// _IconID at 0 instead of the -1 default.
												if(!int.TryParse(line[i],out transform.GetChild(i-1).GetComponent<Tovar>()._IconID)){
														
														// With exactly one '|' the text after it is the file
														// name; with none the whole cell is used. With two
														// or more '|' neither branch matches and url stays
														// empty. Example: "12|anchor" fails TryParse and
														// gives url "anchor".
														string[] _fileIconNameOfId = line[i].Split('|');
														string url="";
														if(_fileIconNameOfId.Length==2){
															
															url = _fileIconNameOfId[1];
														}else
														if(_fileIconNameOfId.Length==1){
															
															url = _fileIconNameOfId[0];
															
														}
															
														transform.GetChild(i-1).GetComponent<Tovar>()._IconID_filename=url;
															// Scans every active Tovar in the scene for one
															// whose _IconID_filename equals url and stores the
															// first hit in GetIconHere. The current item was
															// just given that name, so it can match itself.
															// Which of several items sharing a file wins depends
															// on the order FindObjectsOfType returns.
															foreach (Tovar _towIcon in FindObjectsOfType(typeof(Tovar)) as Tovar[])
															{
																if(_towIcon._IconID_filename==url){
																
																	transform.GetChild(i-1).GetComponent<Tovar>().GetIconHere=_towIcon;
																	break;
																}
															}
														
														
															// Only an item with GetIconHere set gets an image.
															// Each such item loads its own copy, even when
															// another item uses the same file.
															if(transform.GetChild(i-1).GetComponent<Tovar>().GetIconHere!=null)
															{
																if(H_Core.DEV_MODE)
																{
																	
																	// In DEV_MODE the PNG is requested from the relative
																	// path BalancingDevMode\Items\<url>.png and arrives
																	// later. IconLoaded=false leaves the item for
																	// Update, which builds the sprite once the request
																	// is done.
																	transform.GetChild(i-1).GetComponent<Tovar>().www=new WWW ("file://BalancingDevMode"+'\\'+"Items"+'\\'+url+".png");
																	transform.GetChild(i-1).GetComponent<Tovar>().IconLoaded=false;
																	}else{
																	// Otherwise the texture comes from
																	// Resources/Items/<url> and becomes a sprite at
																	// once, covering the whole texture with a centred
																	// pivot. A missing resource leaves tex_star null,
																	// and reading its width throws.
																	Texture2D tex_star=Resources.Load<Texture2D> ("Items/"+url);
																	int WidthOriginal=tex_star.width;
																	int HeightOriginal=tex_star.height;
																		transform.GetChild(i-1).GetComponent<Tovar>().spriteIcon =   Sprite.Create(tex_star , new Rect(0,0,WidthOriginal,HeightOriginal) , new Vector2(0.5f,0.5f));
																}
															}
													
													
												}
												
											}
											}
									
									break;
									
									case "Опытность": 
										// Integer rows like this one use int.Parse, so a cell
										// holding a fraction or other text throws FormatException.
										// That ends Awake and leaves the rest of the table unread.
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._TeamXP = int.Parse(line[i]);
													
												}
											}
									
									break;
									case "Требуемая_эффективность_парус": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._ReqEffect_pars = int.Parse(line[i]);
												}
											}
									
									break;
									case "Требуемая_эффективность_корпус": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._ReqEffect_case = int.Parse(line[i]);
												}
											}
									
									break;
									
									case "Вес": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													// Mass is kept in hundredths. The cell is parsed as
													// a float after H_Core.rep_it is replaced by rep_on,
													// then multiplied by 100 and rounded. Example:
													// "1.25" becomes 125.
													transform.GetChild(i-1).GetComponent<Tovar>()._Mass=Mathf.RoundToInt(float.Parse(line[i].Replace(H_Core.rep_it,H_Core.rep_on))*100);
												}
											}
									
									break;
									
									case "Цена_купить": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													// Sets the buy price. Because this row runs in table
													// order, it decides whether a later "Цена_премиум"
													// row without gold may still fill the price.
													transform.GetChild(i-1).GetComponent<Tovar>()._Price.Set(int.Parse(line[i]));
													
												}
											}
									
									break;
									case "Цена_продать": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
					
													transform.GetChild(i-1).GetComponent<Tovar>()._Price_SELL.Set(int.Parse(line[i]));
				
												}
											}
									
									break;
									
									
									case "Цена_премиум": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													// With ENABLED_GOLD the cell is the premium price.
													// Without it, the cell becomes a buy price of 80
													// times its value, but only while the buy price is
													// still 0. Example: cell 5 on an item with no buy
													// price gives 400. A later "Цена_купить" row
													// overwrites that result.
													if(H_Core.ENABLED_GOLD)	transform.GetChild(i-1).GetComponent<Tovar>()._Price_Premium.Set(int.Parse(line[i]));
													else
													{
														if(transform.GetChild(i-1).GetComponent<Tovar>()._Price.Get()==0)
															transform.GetChild(i-1).GetComponent<Tovar>()._Price.Set(int.Parse(line[i])*80);

													}
												}
											}
									
									break;
									case "Цена_товар":
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													
													dataHere= transform.GetChild(i-1).GetComponent<Tovar>();
													// Each non-empty cell appends one entry to three
													// parallel arrays, so repeating this row gives an
													// item several item-prices. The cell must read "<ID>
													// <count>" separated by a single space. A cell
													// without the space makes priceParts[1] throw
													// IndexOutOfRangeException.
													int priceCount=dataHere._Price_TOW.Length;
													System.Array.Resize(ref dataHere._Price_TOW, priceCount+1);												
													System.Array.Resize(ref dataHere._Price_TOW_cnt, priceCount+1);		
													System.Array.Resize(ref dataHere._Price_TOW_PostEncode,priceCount+1);	
													
													// The reference is left null because the named item
													// may sit in a later column. The pass after the loop
													// fills it from _Price_TOW_PostEncode.
													dataHere._Price_TOW[priceCount]=null;
													
													string[] priceParts=line[i].Split(' ');
													
													// This code went through the same comma-to-dot
													// replacement as the ID row, so the two still
													// compare equal.
													dataHere._Price_TOW_PostEncode[priceCount]=priceParts[0];
													
													dataHere._Price_TOW_cnt[priceCount]=new int_z(int.Parse(priceParts[1]),"") ;
					
												}
											}
									
									break;
									
										case "Вероятность_лута":
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._LootSearching = int.Parse(line[i]);
													
													
												}
											}
									
									break;
									case "Тип":
									for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													dataHere= transform.GetChild(i-1).GetComponent<Tovar>();
													// The type starts as NONE, which is also the result
													// for any text not listed. All comparisons are exact
													// and case-sensitive.
													dataHere._Type=AWE_global.SlotType.NONE;
													if(line[i] =="обычный"){   dataHere._Type=AWE_global.SlotType.NONE;
													// For ordinary items a few fixed IDs are captured
													// into the static shortcuts. Any other ID only gets
													// its type.
													if(dataHere._ID=="leviatans_claw"){
															
															LeviatansClaw=dataHere;
														}else if(dataHere._ID=="skill_point"){
															
															Skill_pointTowar=dataHere;
														}else if(dataHere._ID=="Oscar"){
															
															Oscar=dataHere;
														}else if(dataHere._ID=="Rum"){
															
															Rum=dataHere;
														}
											}
										else if(line[i] =="паруса"){   dataHere._Type=AWE_global.SlotType.Parus; }
										else	if(line[i] =="пистолеты"){  dataHere._Type=AWE_global.SlotType.Guns; }
										else	if(line[i] =="корпус"){   dataHere._Type=AWE_global.SlotType.Case; }
										else		if(line[i] =="подзорная"){   dataHere._Type=AWE_global.SlotType.Zoom; }
										else			if(line[i] =="артефакт"){   dataHere._Type=AWE_global.SlotType.Artefact; }
									
										else		if(line[i] =="пушки"){   dataHere._Type=AWE_global.SlotType.Canon; }
										else		if(line[i] =="ядра"){   dataHere._Type=AWE_global.SlotType.Canonballs;
											
													// The free-ammunition shortcuts are matched only
													// among items typed ядра. The same ID under another
													// type is not captured.
													if(dataHere._ID=="AmmoB01_free"){
															
															Free_ammo_pirates=dataHere;
													}
													if(dataHere._ID=="AmmoX01_free"){
															
															Free_ammo_dominion=dataHere;
													
													}
													
													
											}
									
										else			if(line[i] =="флаг"){   dataHere._Type=AWE_global.SlotType.Flag; }
										else			if(line[i] =="фракция"){   dataHere._Type=AWE_global.SlotType.Fraction; }
										else			if(line[i] =="герб"){  dataHere._Type=AWE_global.SlotType.Herb; }
											else			if(line[i] =="команда_орудий"){ dataHere._Type=AWE_global.SlotType.Team_Canon;
													
													// Takes the first empty slot from C1 to C5, so slots
													// follow column order. A sixth item of this type
													// gets its type but no slot. Nothing here clears
													// these static slots.
													if(TEAM_rank_C1==null) TEAM_rank_C1=dataHere;
													else if(TEAM_rank_C2==null) TEAM_rank_C2=dataHere; 
													else if(TEAM_rank_C3==null) TEAM_rank_C3=dataHere; 
													else if(TEAM_rank_C4==null) TEAM_rank_C4=dataHere;
													else if(TEAM_rank_C5==null) TEAM_rank_C5=dataHere;
													
											}
											else	if(line[i] =="команда_парус"){ dataHere._Type=AWE_global.SlotType.Team_Parus;
													// Same first-empty-slot rule as the gun crew above,
													// applied to the sail crew slots.
													if(TEAM_rank_P1==null) TEAM_rank_P1=dataHere;
													else if(TEAM_rank_P2==null) TEAM_rank_P2=dataHere; 
													else if(TEAM_rank_P3==null) TEAM_rank_P3=dataHere; 
													else if(TEAM_rank_P4==null) TEAM_rank_P4=dataHere;
													else if(TEAM_rank_P5==null) TEAM_rank_P5=dataHere;
											}
											else		if(line[i] =="команда_абордаж"){ dataHere._Type=AWE_global.SlotType.Team_Abordage; 
													if(TEAM_rank_A1==null) TEAM_rank_A1=dataHere;
													else if(TEAM_rank_A2==null) TEAM_rank_A2=dataHere; 
													else if(TEAM_rank_A3==null) TEAM_rank_A3=dataHere; 
													else if(TEAM_rank_A4==null) TEAM_rank_A4=dataHere;
													else if(TEAM_rank_A5==null) TEAM_rank_A5=dataHere;
											}
											else		if(line[i] =="команда_ранен"){ dataHere._Type=AWE_global.SlotType.Team_wunded; 
													if(TEAM_rank_Wund1==null) TEAM_rank_Wund1=dataHere;
													else if(TEAM_rank_Wund2==null) TEAM_rank_Wund2=dataHere; 
													else if(TEAM_rank_Wund3==null) TEAM_rank_Wund3=dataHere; 
													else if(TEAM_rank_Wund4==null) TEAM_rank_Wund4=dataHere;
													else if(TEAM_rank_Wund5==null) TEAM_rank_Wund5=dataHere;
											}
											else		if(line[i] =="офицер_парус"){ dataHere._Type=AWE_global.SlotType.Officer_Parus; }
											else		if(line[i] =="офицер_абордаж"){ dataHere._Type=AWE_global.SlotType.Officer_Abordage; }
											else		if(line[i] =="офицер_орудий"){ dataHere._Type=AWE_global.SlotType.Officer_Canon; }
											else		if(line[i] =="раскраска_корпуса"){ dataHere._Type=AWE_global.SlotType.Case_color; }
											else		if(line[i] =="ДЕКОР_АУРА"){ dataHere._Type=AWE_global.SlotType.decor_aura; }
											else		if(line[i] =="ДЕКОР_ВОДА"){ dataHere._Type=AWE_global.SlotType.decor_water; }
											else		if(line[i] =="ДЕКОР_ШЛЕЙФ"){ dataHere._Type=AWE_global.SlotType.decor_patch; }
											else		if(line[i] =="ДЕКОР_БОРТ"){ dataHere._Type=AWE_global.SlotType.decor_bort; }
											else		if(line[i] =="ДЕКОР_НОС"){ dataHere._Type=AWE_global.SlotType.decor_nose; }
											else		if(line[i] =="Корабль"){ dataHere._Type=AWE_global.SlotType.SHIP; }
											
										else if(line[i] =="Очки_опыта"){ 
											
															 
															 // Items of this type are matched by ID to the XP and
															 // iwasHere shortcuts. Other IDs only get the type.
															 dataHere._Type=AWE_global.SlotType.XP_poin;
															 if(dataHere._ID=="Xp_point"){
															
															
																XP_pointTowar=dataHere;
															}else
															if(dataHere._ID=="iwasHere"){
																I_was_Here=dataHere;
															}
															
											}
							}
						}
						break;
						case "Перк_слот":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													// Same integer parsing as other rows; an empty cell
													// keeps the 0 set in the ID row.
													transform.GetChild(i-1).GetComponent<Tovar>()._PerkSlotCategory = int.Parse(line[i]);
												}
											}
									
						break;
						case "Урон_корпус": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
											
													// int.Parse accepts only whole numbers here, so a
													// cell like "1.5" throws.
													transform.GetChild(i-1).GetComponent<Tovar>()._damage_case = int.Parse(line[i].Replace(',','.'));
												}
											}
						
							break;
							case "Урон_парус": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
											
													transform.GetChild(i-1).GetComponent<Tovar>()._damage_parus = int.Parse(line[i].Replace(',','.')); 
												}
											}
						
							break;
							
							case "Урон_команд": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._damage_team = int.Parse(line[i].Replace(',','.'));
												}
											}
						
							break;
							case "Урон_тип": 
										for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
												// Maps the text to a numeric code: яд 1, ослепление
												// 2, огонь 3, магия 4, лечение 5. Any other text
												// leaves _damage_TYPE unchanged.
												if(line[i] =="яд") transform.GetChild(i-1).GetComponent<Tovar>()._damage_TYPE = 1;
												else if(line[i] =="ослепление") transform.GetChild(i-1).GetComponent<Tovar>()._damage_TYPE = 2;
												else if(line[i] =="огонь") transform.GetChild(i-1).GetComponent<Tovar>()._damage_TYPE = 3;
												else if(line[i] =="магия") transform.GetChild(i-1).GetComponent<Tovar>()._damage_TYPE = 4;
												else if(line[i] =="лечение") transform.GetChild(i-1).GetComponent<Tovar>()._damage_TYPE = 5;

												}
											}
						
						break;
						
						case "Количество_выстрелов":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._CanonsShootCount = int.Parse(line[i]);
													
												}
											}
									
						break;
						
						//_AbordDamage_min
						case "Абордаж_урон_мин":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._AbordDamage_min = int.Parse(line[i]);
													
												}
											}
									
						break;
						//_AbordDamage_max
						case "Абордаж_урон_макс":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._AbordDamage_max = int.Parse(line[i]);
													
													
												}
											}
									
						break;
						//_AbordReload
						case "Абордаж_перезаряд":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._AbordReload = int.Parse(line[i].Replace(',','.'));
													
													
													
												}
											}
									
						break;
						//_UnvrsalSysIndex
						case "SYS_index":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													// Kept apart from _SysIndex, which the ID row set to
													// the column position; this value comes from the
													// table itself.
													transform.GetChild(i-1).GetComponent<Tovar>()._UnvrsalSysIndex = int.Parse(line[i]);
													
												}
											}
									
						break;
						
						//_TrumExtension
						case "Расширяет_трюм":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._TrumExtension = int.Parse(line[i]);
													
												}
											}
									
						break;
						
						
						
						//_CaseHP
						case "Корпус_HP":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._CaseHP = int.Parse(line[i]);
													
													
												}
											}
									
						break;
						//_ParuHP
						case "Парус_HP":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._ParuHP = int.Parse(line[i]);
													
													
												}
											}
									
						break;
						//_TeamHP
						case "Команда_HP":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._TeamHP = int.Parse(line[i]);
													
													
												}
											}
									
						break;
						//_TeamMAX
						case "Макс_команда_чел":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._TeamMAX = int.Parse(line[i]);
													
													
												}
											}
									
						break;
						
						//_SlotParus
						case "Слоты_парусов":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._SlotParus = int.Parse(line[i]);
													
												}
											}
									
						break;
						//_SlotCase
						case "Слоты_обшивки":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._SlotCase = int.Parse(line[i]);
													
												}
											}
									
						break;
						//_SlotCanon
						case "Слоты_орудий":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._SlotCanon = int.Parse(line[i]);
													
												}
											}
									
						break;
						
						case "Дальность":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._distance = int.Parse(line[i].Replace(',','.'));
												}
											}
									
						break;
						//_ShootZone_Wide
						case "Ширина_стрельбы":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													dataHere= transform.GetChild(i-1).GetComponent<Tovar>();
													// Stored in tenths, so "2.5" becomes 25. The same
													// scale of 10 applies to turn speed, aiming time,
													// scan speed and artefact cooldown below.
													dataHere._ShootZone_Wide=Mathf.RoundToInt(float.Parse(line[i].Replace(H_Core.rep_it,H_Core.rep_on))*10);
												}
											}
									
						break;
						//_Rotate_limit
						case "Поворот_макс":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													dataHere= transform.GetChild(i-1).GetComponent<Tovar>();
													dataHere._Rotate_limit=int.Parse(line[i]);
												}
											}
									
						break;
						//_Rotate_speed
						case "Поворот_скорость":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													dataHere= transform.GetChild(i-1).GetComponent<Tovar>();
													// Tenths again: "0.3" becomes 3 after rounding.
													dataHere._Rotate_speed=Mathf.RoundToInt(float.Parse(line[i].Replace(H_Core.rep_it,H_Core.rep_on))*10);
												}
											}
									
						break;
						case "Меткость":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													dataHere= transform.GetChild(i-1).GetComponent<Tovar>();
													dataHere._Precision=int.Parse(line[i]);
												}
											}
									
						break;
						//_ShootZone_PrecisTime
						case "Время_прицеливания":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													dataHere= transform.GetChild(i-1).GetComponent<Tovar>();
													dataHere._ShootZone_PrecisTime=Mathf.RoundToInt(float.Parse(line[i].Replace(H_Core.rep_it,H_Core.rep_on))*10);
												}
											}
									
						break;
						//_ReloadSpeed
						case "Скорость_перезаряд":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._ReloadSpeed = int.Parse(line[i].Replace(',','.'));
												}
											}
									
						break;
						//_Def_pars
						case "Броня_парус":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._Def_pars = int.Parse(line[i]);
												}
											}
									
						break;
						//_Def_team
						case "Броня_команда":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._Def_team = int.Parse(line[i]);
												}
											}
									
						break;
						//_Def_case
						case "Броня_корпус":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._Def_case = int.Parse(line[i]);
												}
											}
									
						break;
						//_RepairCase
						case "Ремонт_корпс_час":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._RepairCase = int.Parse(line[i]);
													
												}
											}
									
						break;
						//_RepairPars
						case "Ремонт_парус_час":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._RepairPars = int.Parse(line[i]);
													
												}
											}
									
						break;
						
						//_PrecissionOnUs
						case "Меткость_по_нам":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													transform.GetChild(i-1).GetComponent<Tovar>()._PrecissionOnUs = int.Parse(line[i]);
													
												}
											}
									
						break;
						
						// _Zoom
						case "Увеличение":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._Zoom = int.Parse(line[i].Replace(',','.'));
												}
											}
									
						break;
						
						//_ScanSpeed
						case "Скорость_сканировния":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._ScanSpeed = Mathf.RoundToInt(float.Parse(line[i].Replace(H_Core.rep_it,H_Core.rep_on))*10);
												}
											}
									
						break;
						
						//_ScanPARAMS
						case "Степень_сканирования":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													
													// Kept as raw text, with any commas already turned
													// into dots.
													transform.GetChild(i-1).GetComponent<Tovar>()._ScanPARAMS = line[i];
												}
											}
									
						break;
						
						//_Speed
						case "Скорость":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._Speed = int.Parse(line[i].Replace(',','.'));
												}
											}
									
						break;
						
						
						//_Maneur
						case "Маневренность":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._Maneur = int.Parse(line[i].Replace(',','.'));
												}
											}
									
						break;
						
						//_ParusOpening
						case "Открытие_паруса":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._ParusOpening = int.Parse(line[i].Replace(',','.'));
												}
											}
									
						break;
						//_ArtefEnergyCost
						
						case "Затрата_магии":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._ArtefEnergyCost = int.Parse(line[i]);
												}
											}
									
						break;
						
						case "Магия_запас":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._ArtefMagicMax = int.Parse(line[i]);
												}
											}
									
						break;
						
						case "Сила_артефакта_множитель":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													transform.GetChild(i-1).GetComponent<Tovar>()._ArtefMagicPow =  int.Parse(line[i]);
												}
											}
									
						break;
						case "Перезаряд_артефакта":
								for (int i = 1; i < line.Length; ++i)
											{
												if(line[i].Length>0)
												{
													// Cooldown in tenths. Example: "1.5" becomes 15.
													transform.GetChild(i-1).GetComponent<Tovar>()._ArtefCulldown = Mathf.RoundToInt(float.Parse(line[i].Replace(H_Core.rep_it,H_Core.rep_on))*10);
												}
											}
									
						break;
						
				}
					
			}
		
		//проход по общему списку предметов и склеивание предметов коды которых указаны в поле цены в виде строки 
	
			foreach (Tovar _toww in FindObjectsOfType(typeof(Tovar)) as Tovar[])
						{
							if(_toww._Price_TOW_PostEncode.Length>0)
							{
								for (int _i=0; _i<_toww._Price_TOW_PostEncode.Length; ++_i)
								{
									for (int _j=0; _j<transform.childCount; ++_j)
									{
										if(transform.GetChild(_j).GetComponent<Tovar>()._ID==_toww._Price_TOW_PostEncode[_i])
										{
											_toww._Price_TOW[_i]=transform.GetChild(_j).GetComponent<Tovar>();
											
											break;
										}
									}
								}
							}
						}
		}
		
		
		// Update is called once per frame
		void Update () {
		if(H_Core.DEV_MODE)
		{
			// ended stays true unless some request is still running, so the component disables
			// itself in the frame the last download completes.
			bool ended=true;
			
			foreach (Tovar Tovar_comp in FindObjectsOfType(typeof(Tovar)) as Tovar[])
				{
					// A request counts as pending only while it is not done. One that finishes is
					// handled below in the same pass, so it does not hold back ended.
					if(Tovar_comp.www!=null && !Tovar_comp.IconLoaded && !Tovar_comp.www.isDone)
					{
						
						ended=false;
					}
					
					if(Tovar_comp.www!=null)
						if(!Tovar_comp.IconLoaded && Tovar_comp.www.isDone)
						{
							// Officer icons are copied pixel by pixel into a new texture of the
							// same size before the sprite is made. Other icons use the downloaded
							// texture directly.
							if(Tovar_comp._Type==AWE_global.SlotType.Officer_Parus || Tovar_comp._Type==AWE_global.SlotType.Officer_Abordage || Tovar_comp._Type==AWE_global.SlotType.Officer_Canon)
							{
								Tovar_comp.IconLoaded=true;
								
								Texture2D texOrigin=Tovar_comp.www.texture;
								
								Texture2D _texBrown= new Texture2D(texOrigin.width,texOrigin.height);
								
								_texBrown.SetPixels(texOrigin.GetPixels());
								
								_texBrown.Apply();
								
								Tovar_comp.spriteIcon =   Sprite.Create(_texBrown , new Rect(0,0,_texBrown.width,_texBrown.height) , new Vector2(0.5f,0.5f));
								
							}else{
							Tovar_comp.IconLoaded=true;
							Texture2D texOrigin=Tovar_comp.www.texture;
							Tovar_comp.spriteIcon =   Sprite.Create(texOrigin , new Rect(0,0,texOrigin.width,texOrigin.height) , new Vector2(0.5f,0.5f));
							}
							// Disposing and nulling www keeps the item from being handled again
							// and from counting as pending on later frames.
							Tovar_comp.www.Dispose();
							Tovar_comp.www=null;
						}
				}
				
				
			if(ended) this.enabled=false;
		}
		}
		
	}
