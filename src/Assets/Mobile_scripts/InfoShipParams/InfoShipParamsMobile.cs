/*
 * Shows a ship's stats as rows, each with a title, a value and a delta text. Init must run first:
 * it creates one row from the prefab for every ShipParameters value, and each later setter finds
 * its row by that enum value and does nothing if none is found. FillShipParameters writes titles
 * and values from a ship item. The SetParameterDelta overloads then put a colored change beside a
 * value, and SetParameterChange colors the value itself. The value and delta setters pass a unit
 * suffix between each other, so the suffix shows once, after the delta when there is one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AWE_global;

public class InfoShipParamsMobile : RectTransformMonoBehaviour {
	/// <summary>
	/// Up to two decimals with no trailing zeros: 2.5 prints as "2.5" and 3 prints as "3".
	/// </summary>
	private const string Format = "0.##";
	[SerializeField]
	private RectTransform parametersPanel;
	[SerializeField]
	private InfoShipParameter parameterPrefab;
	[SerializeField]
	private RectTransform expandView;
	[SerializeField]
	private Button hideButton;
	/// <summary>
	/// Filled by Init in enum order; the setters search it by ShipParameter, so an empty list makes
	/// every setter a no-op.
	/// </summary>
	private List<InfoShipParameter> parameters = new List<InfoShipParameter>();

	/// <summary>
	/// Green or red value colors set by SetParameterChange would otherwise still show the next time
	/// the panel is enabled.
	/// </summary>
	private void OnDisable() {
		foreach (InfoShipParameter parameter in parameters) {
			parameter.ValueText.color = ConfigPanel.Singleton.Normal_text;
		}
	}

	public void Init() {
		foreach (ShipParameters shipParameters in Enum.GetValues(typeof(ShipParameters))) {
			InfoShipParameter createdParameter = Instantiate(parameterPrefab);
			createdParameter.transform.SetParent(parametersPanel, false);
			createdParameter.ShipParameter = shipParameters;
			Text DeltaText = createdParameter.DeltaText, ValueText = createdParameter.ValueText, TitleText = createdParameter.TitleText;
			// Rows start blank until FillShipParameters or a SetParameterValue call fills them.
			DeltaText.text = ValueText.text = TitleText.text = string.Empty;
			Color normalTextColor = ConfigPanel.Singleton.Normal_text;
			TitleText.color = DeltaText.color = ValueText.color = normalTextColor;

			parameters.Add(createdParameter);
		}
	}

	public void FillShipParameters(Tovar shipTovar) {
		// Any other item type only logs and leaves the rows as they were.
		if (shipTovar._Type != AWE_global.SlotType.SHIP) {
			Debug.Log("Expected ship!");
			return;
		}

		// The leading space keeps the unit apart from the number, as in "12 sec".
		string sec = " " + H_Localization.GetTextLang("sec");
		SetParameterValue(ShipParameters.Speed, H_Localization.GetTextLang("_Speed"), shipTovar._Speed);
		SetParameterValue(ShipParameters.Maneur, H_Localization.GetTextLang("_Maneur"), shipTovar._Maneur);
		SetParameterValue(ShipParameters.ParusOpening, H_Localization.GetTextLang("_ParusOpening"), shipTovar._ParusOpening);
		SetParameterValue(ShipParameters.TrumExtension, H_Localization.GetTextLang("_TrumExtension"), shipTovar._TrumExtension);
		SetParameterValue(ShipParameters.ReloadSpeed, H_Localization.GetTextLang("_ReloadSpeed"), shipTovar._ReloadSpeed, extraText: sec);
		SetParameterValue(ShipParameters.Distance, H_Localization.GetTextLang("_distance"), shipTovar._distance);
		SetParameterValue(ShipParameters.CanonsShootCount, H_Localization.GetTextLang("_CanonsShootCount"), shipTovar._CanonsShootCount);
		SetParameterValue(ShipParameters.RotateLimit, H_Localization.GetTextLang("_Rotate_limit"), shipTovar._Rotate_limit);
		// The coefficient is 0.1, so a stored 25 shows as "2.5".
		SetParameterValue(ShipParameters.RotateSpeed, H_Localization.GetTextLang("_Rotate_speed"), shipTovar._Rotate_speed, extraCoef: 10f / 100f);
		SetParameterValue(ShipParameters.ShootZoneWide, H_Localization.GetTextLang("_ShootZone_Wide"), shipTovar._ShootZone_Wide, extraCoef: 10f / 100f);
		SetParameterValue(ShipParameters.Precision, H_Localization.GetTextLang("_Shoot_Precis"), shipTovar._Precision, extraText: "%");
		SetParameterValue(ShipParameters.ShootZonePrecisTime, H_Localization.GetTextLang("_ShootZone_PrecisTime"), shipTovar._ShootZone_PrecisTime, extraText: sec, extraCoef: 10f / 100f);
		SetParameterValue(ShipParameters.AbordReload, H_Localization.GetTextLang("_AbordReload"), shipTovar._AbordReload, extraText: sec);
		// The string overload shows the range unscaled: a min of 3 and a max of 7 show as "3-7".
		SetParameterValue(ShipParameters.AbordDamage, H_Localization.GetTextLang("_AbordDamage"), shipTovar._AbordDamage_min + "-" + shipTovar._AbordDamage_max);
		SetParameterValue(ShipParameters.DefPars, H_Localization.GetTextLang("_Def_pars"), shipTovar._Def_pars);
		SetParameterValue(ShipParameters.DefTeam, H_Localization.GetTextLang("_Def_team"), shipTovar._Def_team);
		SetParameterValue(ShipParameters.DefCase, H_Localization.GetTextLang("_Def_case"), shipTovar._Def_case);
		SetParameterValue(ShipParameters.ParuHP, H_Localization.GetTextLang("_ParuHP"), shipTovar._ParuHP);
		SetParameterValue(ShipParameters.TeamHP, H_Localization.GetTextLang("_TeamHP"), shipTovar._TeamHP);
		SetParameterValue(ShipParameters.CaseHP, H_Localization.GetTextLang("_CaseHP"), shipTovar._CaseHP);
		SetParameterValue(ShipParameters.RepairPars, H_Localization.GetTextLang("_RepairPars"), shipTovar._RepairPars);
		SetParameterValue(ShipParameters.RepairCase, H_Localization.GetTextLang("_RepairCase"), shipTovar._RepairCase);
		SetParameterValue(ShipParameters.TeamMAX, H_Localization.GetTextLang("_TeamMAX"), shipTovar._TeamMAX);
		SetParameterValue(ShipParameters.ArtefMagicMax, H_Localization.GetTextLang("_ArtefMagicMax"), shipTovar._ArtefMagicMax);
	}

	/// <summary>
	/// Scales the value by extraCoef, formats it and writes it with the title into the row for this
	/// parameter.
	/// </summary>
	public void SetParameterValue(ShipParameters parameter, string title, int value, string extraText = "", float extraCoef = 1) {
		InfoShipParameter parameterToChange = parameters.Find((InfoShipParameter s) => s.ShipParameter == parameter);
		if (parameterToChange) {
			parameterToChange.TitleText.text = title;
			string fullParameterText = (value * extraCoef).ToString(Format);
			if (!string.IsNullOrEmpty(extraText)) {
				// The suffix is left off when the delta text already ends with it, because
				// SetParameterDelta moved it there; "%" is an exception and is kept on both the
				// value and the delta.
				if (!parameterToChange.DeltaText.text.EndsWith(extraText) || extraText == "%") {
					fullParameterText += extraText;
				}
			}
			parameterToChange.ValueText.text = fullParameterText;
		}
	}

	public void SetParameterValue(ShipParameters parameter, string title, string value) {
		InfoShipParameter parameterToChange = parameters.Find((InfoShipParameter s) => s.ShipParameter == parameter);
		if (parameterToChange) {
			parameterToChange.TitleText.text = title;
			parameterToChange.ValueText.text = value;
		}
	}

	/// <summary>
	/// Writes the change next to a value and colors it green or red; positiveDeltaBetter decides
	/// which sign counts as good.
	/// </summary>
	public void SetParameterDelta(ShipParameters parameter, int delta, bool positiveDeltaBetter = true, string extraText = "", float deltaCoef = 1f) {
		InfoShipParameter parameterToChange = parameters.Find((InfoShipParameter s) => s.ShipParameter == parameter);
		if (parameterToChange) {
			// A zero delta clears the delta text and puts any suffix back on the value.
			if (delta == 0) {
				parameterToChange.DeltaText.text = string.Empty;
				if (!string.IsNullOrEmpty(extraText) && !parameterToChange.ValueText.text.EndsWith(extraText)) {
					parameterToChange.ValueText.text += extraText;
				}
			} else {
				string deltaString = (delta * deltaCoef).ToString(Format);
				if (!string.IsNullOrEmpty(extraText)) {
					// The suffix moves from the value to the delta: a value of "12 sec" with a
					// delta of -2 and " sec" becomes "12" and "-2 sec".
					if (parameterToChange.ValueText.text.EndsWith(extraText) && extraText != "%") {
						parameterToChange.ValueText.text = parameterToChange.ValueText.text.Remove(parameterToChange.ValueText.text.LastIndexOf(extraText));
					}
					deltaString += extraText;
				}
				if (positiveDeltaBetter) {
					if (delta > 0) {
						// Only positive deltas get a "+", because formatting already gives
						// negative ones a "-".
						parameterToChange.DeltaText.text = "+" + deltaString;
						parameterToChange.DeltaText.color = ConfigPanel.Singleton.Greeny_text;
					} else {
						parameterToChange.DeltaText.text = deltaString;
						parameterToChange.DeltaText.color = ConfigPanel.Singleton.Reddy_text;
					}
				} else {
					if (delta > 0) {
						parameterToChange.DeltaText.text = "+" + deltaString;
						parameterToChange.DeltaText.color = ConfigPanel.Singleton.Reddy_text;
					} else {
						parameterToChange.DeltaText.text = deltaString;
						parameterToChange.DeltaText.color = ConfigPanel.Singleton.Greeny_text;
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes a delta string as given; a null isPositive uses the normal color rather than green or
	/// red.
	/// </summary>
	public void SetParameterDelta(ShipParameters parameter, string delta, bool ? isPositive) {
		InfoShipParameter parameterToChange = parameters.Find((InfoShipParameter s) => s.ShipParameter == parameter);
		if (parameterToChange) {
			parameterToChange.DeltaText.text = delta;
			Color color;
			if (isPositive.HasValue) {
				color = isPositive.Value ? ConfigPanel.Singleton.Greeny_text : ConfigPanel.Singleton.Reddy_text;
			} else {
				color = ConfigPanel.Singleton.Normal_text;
			}
			parameterToChange.DeltaText.color = color;
		}
	}

	/// <summary>
	/// Sets the color of a value text depending on the previous and new value.
	/// </summary>
	/// <param name="oldValue">Old value. Should be -1000 if there is no previous value.</param>
	/// <param name="newValue">New value</param>
	/// <param name="newValueBetter">Indicates that a higher new value is better or not.</param>
	public void SetParameterChange(ShipParameters parameter, float oldValue, float newValue, bool newValueBetter = true) {
		InfoShipParameter parameterToChange = parameters.Find((InfoShipParameter s) => s.ShipParameter == parameter);
		if (parameterToChange) {
			// Exact comparison; an oldValue of -1000 or an unchanged value gives the normal color.
			if (oldValue == -1000 || oldValue == newValue) {
				parameterToChange.ValueText.color = ConfigPanel.Singleton.Normal_text;
			} else {
				if (newValueBetter) {
					if (oldValue < newValue) {
						parameterToChange.ValueText.color = ConfigPanel.Singleton.Greeny_text;
					} else {
						parameterToChange.ValueText.color = ConfigPanel.Singleton.Reddy_text;
					}
				} else {
					if (oldValue > newValue) {
						parameterToChange.ValueText.color = ConfigPanel.Singleton.Greeny_text;
					} else {
						parameterToChange.ValueText.color = ConfigPanel.Singleton.Reddy_text;
					}
				}
			}
		}
	}

	/// <summary>
	/// The expanded view and the hide button are always in opposite states.
	/// </summary>
	public void ChangeState(bool expand) {
		expandView.gameObject.SetActive(expand);
		hideButton.gameObject.SetActive(!expand);
	}
}
