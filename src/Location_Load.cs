/*
 * Builds a location from a list of tokens separated by whitespace. In H_Core.DEV_MODE the list
 * comes from a text file on disk, otherwise from a Resources text asset. The list holds seven
 * player spawn records, then a count and one record per object. LOAD walks it with one running
 * index, so each record must have exactly as many tokens as the code reads. Objects become
 * children of a new Loca_Holder instance, which is then rotated and placed on the map, and
 * T_Core.LocaLoad stays true while this runs.
 */
using System;
using UnityEngine;
public class Location_Load : MonoBehaviour {
	
	/// <summary>
	/// Holds the extra token of the last object with index 55, 87 or 88 that LOAD read; each later
	/// load overwrites it.
	/// </summary>
	public static string ReconfigCreatures = string.Empty;
	
	
	public static Location_Load singletone;
	void Awake ()
	{
		singletone = this;
	}
	
	/// <summary>
	/// Needs at least seven entries, since LOAD always detaches indices 0 to 6 at the end.
	/// </summary>
	public Transform [] PlayerSpoun;
	public GameObject NPC_night;
	public GameObject Loca_Holder;
	public GameObject [] Prefabs;

	/// <summary>
	/// Returns the new holder, or null when the dev-mode file is missing; INIT_AS_QUEST marks ship
	/// objects as quest ones.
	/// </summary>
	public GameObject LOAD (string filename, Vector3 CoordOnMap, float LocRotation, bool SETPLAYERSPOUN, bool INIT_AS_QUEST
		= false) {
		
		GameObject NewLoc = null;
		
		T_Core.LocaLoad = true;
		string [] LoadFlow;
		if (H_Core.DEV_MODE) {
			if (System.IO.File.Exists ("BalancingDevMode\\Locations\\" + filename + ".txt")) {
				string text = System.IO.File.ReadAllText ("BalancingDevMode\\Locations\\" + filename + ".txt");			
				// Only space, tab and newline separate tokens, so the chest token uses '^' between
				// its fields instead.
				LoadFlow = text.Split (new char[] {' ', '\t', '\n'});
				
			} else {
				H_Message.ShowMessage ("No Location file with name: " + filename + ".txt", "ok", null);
				T_Core.LocaLoad = false;
				return null;
			}
		} else {
			TextAsset t_loca = Resources.Load ("Locations/" + filename) as TextAsset;
			LoadFlow = t_loca.text.Split (new char[] {' ', '\t', '\n'});
		}
		
		if (LoadFlow.Length > 0) {
			bool NEEED_2_STEP = false;
			NewLoc = Instantiate (Loca_Holder, Vector3.zero, H_math.ZeroAngle);
					
			int CurIndex = 0;
		
			// Each spawn record is six tokens: x, y, z, a skipped token, the y rotation in
			// degrees, and another skipped token, 42 tokens in all.
			for (int i=0; i<7; i++) {
				Vector3 Coord;
				Coord.x = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
				CurIndex+=1;
				Coord.y = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
				CurIndex+=1;
				Coord.z = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
				CurIndex+=1;
				CurIndex+=1;
				if (SETPLAYERSPOUN) {
					PlayerSpoun [i].rotation = Quaternion.Euler (0, float.Parse (LoadFlow [CurIndex].Replace (
						H_Core.rep_it, H_Core.rep_on)), 0);
				}
				CurIndex+=1;
				CurIndex+=1;  
				if (SETPLAYERSPOUN) {
					PlayerSpoun [i].position = Coord;	
				}

				if (SETPLAYERSPOUN) {
					PlayerSpoun [i].parent = NewLoc.transform;
				}
			}
			// Each object record has a prefab index, a position, Euler angles and a scale, ten
			// tokens, plus one trailing token for some indices.
			int Lenth = int.Parse (LoadFlow [CurIndex]);
			CurIndex += 1;
			
			int WaterTimer = 0;
			for (int i=0; i<Lenth; i++) {
				int PrefIndex = int.Parse (LoadFlow [CurIndex]);
				CurIndex+=1;
				Vector3 Coord = new Vector3 (float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on)), float.Parse (LoadFlow [CurIndex 
						+ 1].Replace (H_Core.rep_it, H_Core.rep_on)), float.Parse (LoadFlow [CurIndex + 2].Replace (H_Core.rep_it, H_Core.rep_on)));
				CurIndex += 3;
				float Eular_x = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
				CurIndex+=1;
				float Eular_y = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
				CurIndex+=1;
				float Eular_z = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
				CurIndex+=1;
				Quaternion Rotation = Quaternion.Euler (Eular_x, Eular_y, Eular_z);

				// These indices are never instantiated: outside the tutorial they set
				// ColossusAttack.AttackCount to 4, and the index is pushed past Prefabs.Length so
				// the check below drops the object.
				if (PrefIndex == 78 || PrefIndex == 79 || PrefIndex == 80) {
					if (!TUT.TUT_enabled) {
						ColossusAttack.AttackCount = 4;	
					}
					PrefIndex = Prefabs.Length + 100; //SHIP BLOCK WHERE OTHER THEN DELET
				}
				
				Vector3 Scale = new Vector3 (float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, 
					H_Core.rep_on)), float.Parse (LoadFlow [CurIndex + 1].Replace (H_Core.rep_it, H_Core.rep_on)), 
					float.Parse (LoadFlow [CurIndex + 2].Replace (H_Core.rep_it, H_Core.rep_on)));
				CurIndex += 3;



				if (PrefIndex < Prefabs.Length) {
					if (PrefIndex == 82) {//Сундук
						// A chest has no prefab; its token looks like kind^min^max^chance and
						// splits into chest[0..3].
						string cache = LoadFlow [CurIndex].Replace ('^', ' ');
						CurIndex += 1;
						string [] chest = cache.Split (new char [] {' ', '\t'});
						
						if (chest [0] == "Сундук_Пиастры") {
							// Spawns a pickup at the record position with a chance of chest[3]
							// percent. The int Random.Range excludes its max, so an amount of
							// exactly chest[2] is never rolled. The two named kinds pass item
							// codes -1 and -2.
							if (UnityEngine.Random.Range (0, 100) < int.Parse (chest [3])) {
								T_Core.MySelf.Put_PickUp (Coord, -1, 
								UnityEngine.Random.Range (int.Parse (chest [1].Replace (H_Core.rep_it, H_Core.rep_on)), 
										int.Parse (chest [2].Replace (H_Core.rep_it, H_Core.rep_on))), false, NewLoc.transform);
							}
						} else if (chest [0] == "Сундук_Золото") {
							if (UnityEngine.Random.Range (0, 100) < int.Parse (chest [3])) {
								T_Core.MySelf.Put_PickUp (Coord, -2, 
								UnityEngine.Random.Range (int.Parse (chest [1].Replace (H_Core.rep_it, H_Core.rep_on)), 
										int.Parse (chest [2].Replace (H_Core.rep_it, H_Core.rep_on))), false, NewLoc.transform);
							}
						} else if (chest [0] == "byID") { 
							//1 id
							//2 Min
							//3 Max
							//4 Chance
							for (int i2=0; i2<ConfigPanel.Singleton.TowarsList.childCount; i2++) { 
							
								// Passes the child index of the first goods entry whose _ID
								// matches; with no match nothing spawns.
								if (ConfigPanel.Singleton.TowarsList.GetChild (i2).GetComponent<Tovar> ()._ID == chest [1]) {
									if (UnityEngine.Random.Range (0, 100) < int.Parse (chest [4])) {
										T_Core.MySelf.Put_PickUp (Coord, i2, 
								UnityEngine.Random.Range (int.Parse (chest [2]), 
												int.Parse (chest [3])), false, NewLoc.transform);
									}
			
									break;
								}
							}
						}


			
					} else {
						if (PrefIndex == 55 || PrefIndex == 88 || PrefIndex == 87) {
							ReconfigCreatures = LoadFlow [CurIndex];
							CurIndex+=1;
						}
						bool NeedAddThis = true;
						// One counter is shared by all four water indices. With nonzero
						// WaterQuality it runs 1,0,1,0…, so every other piece is kept. At zero it
						// runs 1,2,0…, so only the second of every three is kept.
						if (PrefIndex == 32 || PrefIndex == 33 || PrefIndex == 56 || PrefIndex == 57) {
							if (H_input.WaterQuality != 0) {
								WaterTimer += 1;
								if (WaterTimer == 2) {
									WaterTimer = 0;
								}
								NeedAddThis = WaterTimer == 1;
							} else {
								WaterTimer += 1;
								if (WaterTimer == 3) {
									WaterTimer = 0;
								}
								NeedAddThis = WaterTimer == 2;
							}
						}

						if (NeedAddThis) {
							GameObject NewPref;
							if (PrefIndex == 53 && (NewGlobalMap.DayProc <= 6 || NewGlobalMap.DayProc > 20)) {
								NewPref = Instantiate (NPC_night, Coord, Rotation);
								NewPref.transform.localScale = Scale;
							} else {
								NewPref = Instantiate (Prefabs [PrefIndex], Coord, Rotation);
								NewPref.transform.localScale = Scale;
							}

							if (INIT_AS_QUEST) {
								// For index 87 the Ship component sits on the fourth child, not
								// the root.
								if (PrefIndex == 55 || PrefIndex == 88 || PrefIndex == 87 || (PrefIndex >= 58 && PrefIndex
										<= 65)) {
									if (PrefIndex == 87) {
										NewPref.transform.GetChild (3).GetComponent<Ship> ().IsQwest = true;
									} else {
										NewPref.GetComponent<Ship> ().IsQwest = true;	
									}
										
								}
							}
							// Index 53 objects start inactive and 0.007 units higher, and they
							// trigger the second header pass below.
							if (PrefIndex == 53) { //NPC NIGHT
								NewPref.transform.position += new Vector3 (0, 0.007f, 0);
								NewPref.SetActive (false);
								NEEED_2_STEP = true;
							}
							
							NewPref.transform.parent = NewLoc.transform;
							// Indices 100 and 101 take one trailing token as their
							// ShipSpoun.ShipID.
							if (PrefIndex == 100 || PrefIndex == 101) {
								NewPref.GetComponent<ShipSpoun> ().ShipID = LoadFlow [CurIndex];
								CurIndex+=1;
							}
						}
				
					}
				}
			
			
			
			}
			// Walks the header again and places all seven spawns, even when SETPLAYERSPOUN is
			// false.
			if (NEEED_2_STEP) {
				CurIndex = 0;
		
				for (int i=0; i<7; i++) {
					Vector3 Coord;
					Coord.x = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
					CurIndex+=1;
					Coord.y = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
					CurIndex+=1;
					Coord.z = float.Parse (LoadFlow [CurIndex].Replace (H_Core.rep_it, H_Core.rep_on));
					CurIndex+=1;
					CurIndex+=1;
					PlayerSpoun [i].rotation = Quaternion.Euler (0, float.Parse (LoadFlow [CurIndex].Replace (
						H_Core.rep_it, H_Core.rep_on)), 0);
					CurIndex+=1;
					CurIndex+=1;  
					PlayerSpoun [i].position = Coord;
					PlayerSpoun [i].parent = NewLoc.transform;
				}
			}
		}

		
		// The spawns are still children here, so the rotation and placement move them with the
		// location.
		NewLoc.transform.rotation = Quaternion.Euler (0, LocRotation, 0);
		CoordOnMap.y = 0;
		// Height is dropped: a map point (3, 9, 4) puts the holder at (3, 0, 4) * SCALE_COORD -
		// OFFSET.
		NewLoc.transform.position = CoordOnMap * NewGlobalMap.SCALE_COORD -NewGlobalMap.OFFSET;
		
		
		// Detaching keeps each spawn's world pose but stops it following the holder.
		for (int i=0; i<7; i++) {
			PlayerSpoun [i].parent = null;
		}
		
		// Callers can read this flag to tell that a load is in progress.
		T_Core.LocaLoad = false;
		return NewLoc;
	}
}
