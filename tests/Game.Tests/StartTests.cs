/*
 * Drives the game's start, main menu, message windows, settings, rate dialog and a tooltip through
 * xUnit facts that advance frames and then check the state that results. StartTests loads level 0
 * itself and follows the logo sequence into the first save. The other classes derive from
 * GameScene, and most of them first run 40 frames before they act. Keys are pressed through Engine
 * and released a frame later. Buttons are driven by invoking their onClick, or by calling the
 * handler methods directly. Assertions read singletons, PlayerPrefsExtra, save files and Engine's
 * recorded URLs and quit flag.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests : Scene
	{
		[Fact]
		public void TheLogosShowInTurnAKeySkipsOneThenTheGameLoads()
		{
			// A fresh temp folder with a GUID in "N" form (32 hex digits, no hyphens) keeps
			// earlier runs' saves out of this run, so the save file found at the end can only have
			// come from this start.
			Engine.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Host.Scene.Level0();
			H_logos logos = UnityEngine.Object.FindObjectOfType<H_logos>();
			// The first two logo objects are captured before any frame runs, so the test can
			// follow their active flags as the sequence advances.
			GameObject first = logos.logos[0], second = logos.logos[1];
			// The first logo is still shown at frame 150 and gone by frame 230, which places the
			// switch to the second logo between those two frames.
			Host.Program.Frames(150);
			Assert.True(first.activeSelf);
			Host.Program.Frames(80);
			Assert.False(first.activeSelf);
			Assert.True(second.activeSelf);
			// The key is held for exactly one frame, so the input check sees it down once, and one
			// press skips one logo.
			Engine.Press(KeyCode.Escape);
			Host.Program.Frames(1);
			Engine.Release(KeyCode.Escape);
			Host.Program.Frames(60);
			Assert.NotNull(H_Core.Singletoon);
			// The core singleton exists after 60 frames, but the logo scene only reports finished
			// one frame later.
			Host.Program.Frames(1);
			Assert.True(H_Core.IsLogoSceneFinished);
			Assert.True(File.Exists(Path.Combine(Engine.persistentDataPath, "nw_save0.save")));
		}
	}

	public class MenuTests : GameScene
	{
		[Fact]
		public void OnAFirstRunPlayStartsTheTutorialAfterARefusedSignIn()
		{
			Frames(40, 0.05f);
			// A refused sign-in still records that it was offered, and the play flow then turns
			// the tutorial on.
			Assert.False(H_Menu.singletone.LastGCLoginSuccess);
			Assert.True(PlayerPrefsExtra.GetBool("WasGCLoginOffer"));
			Assert.True(TUT.TUT_enabled);
			Assert.True(H_Menu.WasAskTutor);
		}

		[Fact]
		public void ThePlayersNameNeedsThreeLettersAndTheFirstCloseStartsTheTutorialOnce()
		{
			Frames(1);
			// PlayName.text is set directly, so CheckCanClose has to be called after each change.
			// "Al" has two letters and leaves Close disabled, while "Ali" has three and enables
			// it.
			H_profile.singletone.PlayName.text = "Al";
			H_profile.singletone.CheckCanClose();
			Assert.False(H_profile.singletone.Close.interactable);
			H_profile.singletone.PlayName.text = "Ali";
			H_profile.singletone.CheckCanClose();
			Assert.True(H_profile.singletone.Close.interactable);
			// Invoking onClick runs the same listeners a real click would, so the first close
			// marks the tutorial as auto-run and hides the menu.
			H_profile.singletone.Close.onClick.Invoke();
			Assert.True(PlayerPrefsExtra.GetBool("WasAutoRunTutor"));
			Assert.False(H_Menu.singletone.gameObject.activeSelf);
		}
	}

	public class WindowsTests : GameScene
	{
		public WindowsTests() : base(true)
		{
		}

		[Fact]
		public void TheFirstWindowPausesEscapeClosesTheTopAndTheLastResumes()
		{
			Frames(40, 0.05f);
			// Only a text and a title are given, with a null callback, and the message shows no
			// buttons. The first open window pauses the game and makes the main UI's CanvasGroup
			// non-interactable.
			H_Message.ShowMessage("ok", "ok", null);
			Assert.DoesNotContain(H_Message.singletone.Btns, b => b.gameObject.activeSelf);
			Assert.True(H_Core.Pause);
			Assert.False(H_Menu.singletone.UserMainUI.GetComponent<CanvasGroup>().interactable);
			// Escape closes the topmost window. Since that window is the last one open, the pause
			// ends and the main UI takes input again.
			Engine.Press(KeyCode.Escape);
			Frames(1);
			Engine.Release(KeyCode.Escape);
			Assert.False(H_Core.Pause);
			Assert.True(H_Menu.singletone.UserMainUI.GetComponent<CanvasGroup>().interactable);
		}

		[Fact]
		public void AMessageButtonClosesItAndRunsItsDelegate()
		{
			Frames(40, 0.05f);
			bool yes = false;
			H_Message.ShowMessage("loser_text", "yes", "no", () => yes = true, null);
			// The first button's label is its first child's Text, and it holds the localized "yes"
			// rather than the key itself.
			Assert.Equal(H_Localization.GetTextLang("yes"), H_Message.singletone.Btns[0].transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
			H_Message.singletone.Btns[0].onClick.Invoke();
			Assert.True(yes);
			Assert.False(H_Core.Pause);
		}

		[Fact]
		public void ATapBesideAOneButtonMessageAnswersItsButton()
		{
			Frames(40, 0.05f);
			NewControlling.singletone.HintMorale();
			Assert.True(H_Message.singletone.MsgWin.activeSelf);
			// A tap outside the one-button morale hint closes it and resumes the game, as its
			// single button would.
			H_Message.singletone.LockerMobileOnClick();
			Assert.False(H_Message.singletone.MsgWin.activeSelf);
			Assert.False(H_Core.Pause);
		}

		[Fact]
		public void APopupMessageFloatsUpFadesAndGoes()
		{
			Frames(1);
			// The parent needs a RectTransform so the popup is created as a UI child at index 0.
			Transform parent = new GameObject("parent", typeof(RectTransform)).transform;
			H_Message.ShowPopupMessage("+5", Color.white, parent, Vector3.zero);
			UnityEngine.UI.Text popup = parent.GetChild(0).GetComponent<UnityEngine.UI.Text>();
			Assert.Equal("+5", popup.text);
			Frames(10, 0.05f);
			Assert.True(popup.transform.localPosition.y > 0);
			Assert.True(popup.color.a < 1);
			Frames(30, 0.05f);
			// The bool conversion of UnityEngine.Object turns false once the popup is destroyed,
			// so this assertion shows the popup is gone.
			Assert.False(popup);
		}

		[Fact]
		public void TextsComeInTheChosenLanguageAndMissingKeysFallBack()
		{
			Frames(1);
			GameObject label = new GameObject("label", typeof(RectTransform), typeof(UnityEngine.UI.Text), typeof(H_locaHolder));
			label.GetComponent<H_locaHolder>().LocaLink = "ok";
			// Switching to language 3 updates a label that already holds the "ok" link. The
			// NotEqual check below makes sure the translated text differs from the key, so the
			// first assertion cannot pass by accident.
			H_Core.Singletoon.linker.SetLang(3);
			Assert.Equal(H_Localization.GetTextLang("ok"), label.GetComponent<UnityEngine.UI.Text>().text);
			Assert.NotEqual("ok", H_Localization.GetTextLang("ok"));
			// A missing key returns the fallback if one is given, and otherwise the key itself.
			Assert.Equal("fallback", H_Localization.GetTextLang("no such key", "fallback"));
			Assert.Equal("no such key", H_Localization.GetTextLang("no such key"));
			// LANG is set back to 0 before the word filter runs, and the listed word is masked
			// with asterisks.
			H_Localization.LANG = 0;
			Assert.Equal("Captain ****", H_Localization.AntiBlackword("Captain Damn"));
		}

		[Fact]
		public void ANotificationShowsForItsSecondsThenHides()
		{
			Frames(40, 0.05f);
			H_Notify.AddNotify(H_Notify.singletone.Piastr_Icon, 1, false, "+5", false, false, true);
			// At least one notify slot is shown at once, and none is left active after 30 more
			// frames.
			Assert.Contains(H_Notify.singletone.Notify, n => n.gameObject.activeSelf);
			Frames(30, 0.05f);
			Assert.DoesNotContain(H_Notify.singletone.Notify, n => n.gameObject.activeSelf);
		}
	}
}

namespace Game.Tests
{
	public class SettingsTests : GameScene
	{
		public SettingsTests() : base(true)
		{
		}

		[Fact]
		public void TheSettingsSetDifficultyWaterQualityLanguageAndVolumeAndTheyAreSaved()
		{
			Frames(40, 0.05f);
			Settings_mobile settings = Settings_mobile.singletone;
			// Each control's value is applied only by calling its Set method. Difficulty index 2
			// becomes 1.4, and water quality 0 switches to the mobile water object and turns the
			// PC one off.
			settings.Difficulty.value = 2;
			settings.SetDifficulty();
			settings.WaterQ.value = 0;
			settings.SetWaterQ();
			settings.Language.value = 3;
			settings.SetLanguage();
			settings.Snd.value = 0.25f;
			H_Settings.singletone.SetGlobalVolumeGame();
			Assert.Equal(1.4f, H_input.Difficulty);
			Assert.True(T_Core.MySelf.SingletoneMobile.gameObject.activeSelf);
			Assert.False(T_Core.MySelf.SingletonePC.gameObject.activeSelf);
			Assert.Equal(3, H_Localization.LANG);
			Assert.Equal(0.25f, H_Settings.VolumeSnd);
			// Saving, then overwriting Difficulty with 1 and loading again, shows that the 1.4
			// comes back from the save and not from memory.
			H_Core.GLOBAL_SAVE(true, false, false, false);
			H_input.Difficulty = 1;
			H_Core.GLOBAL_LOAD(true, false, false, false);
			Assert.Equal(1.4f, H_input.Difficulty);
			Assert.Equal(3, H_Localization.LANG);
		}

		/// <summary>
		/// Reads the window's windowBody field through Get, because the test checks that object's
		/// active flag.
		/// </summary>
		static GameObject Body(object window)
		{
			return (GameObject)Get(window, "windowBody");
		}

		[Fact]
		public void TheMenuOpensTheSettingsWindowCreditsOpenOverItClosingBothResumesAndExitQuits()
		{
			Frames(40, 0.05f);
			// The credits window is reached through the settings' creditsWindow field, and its
			// body is read the same way.
			GameObject settings = Body(Settings_mobile.singletone), credits = Body(Get(Settings_mobile.singletone, "creditsWindow"));
			Assert.False(settings.activeSelf);
			H_Menu.singletone.MM_CallMenu();
			Assert.True(settings.activeSelf);
			Assert.False(H_Message.singletone.MsgWin.activeSelf);
			// Credits open over the settings, hiding them while the pause stays on. CloseAndPop
			// then brings the settings back, so the windows behave as a stack.
			Settings_mobile.singletone.OnCredirtsButtonClicked();
			Assert.True(credits.activeSelf);
			Assert.False(settings.activeSelf);
			Assert.False(H_Message.singletone.MsgWin.activeSelf);
			Assert.True(H_Core.Pause);
			GUIWindowsController.Instance.CloseAndPop();
			Assert.False(credits.activeSelf);
			Assert.True(settings.activeSelf);
			Settings_mobile.singletone.Close();
			Assert.False(settings.activeSelf);
			Assert.False(H_Message.singletone.MsgWin.activeSelf);
			Assert.False(H_Core.Pause);
			Assert.True(H_Menu.singletone.UserMainUI.GetComponent<CanvasGroup>().interactable);
			H_Menu.singletone.MM_CallMenu();
			Assert.False(H_Menu.singletone.UserMainUI.GetComponent<CanvasGroup>().interactable);
			// CloseCredits also makes the main UI interactable again after the menu was opened.
			H_Menu.singletone.CloseCredits();
			Assert.True(H_Menu.singletone.UserMainUI.GetComponent<CanvasGroup>().interactable);
			H_Menu.singletone.MM_Exit();
			Assert.True(Engine.quit);
		}

		[Fact]
		public void ResettingTheSavesStartsAfreshKeepsTheAchievementsAndClosesTheSettings()
		{
			Frames(40, 0.05f);
			// The starting piastres, rum count and opaque fog cell 7 are recorded before they are
			// changed, so the reset can be checked against them.
			int piastres = ConfigPanel.Piastr.Get(), rum = Count("Rum");
			Assert.Equal(1f, NewGlobalMap.FogOfWar[7].color.a);
			ConfigPanel.ChangePiastr(5000, true);
			ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.Rum._SysIndex, 5);
			NewGlobalMap.FogOfWar[7].color = new Color(1, 1, 1, 0);
			H_Achieves.AchValue[0].Set(7);
			Frames(40, 0.05f);
			H_Menu.singletone.MM_CallMenu();
			AfterSaveCooldown();
			Assert.True(H_Core.MainGameplayTime > 2);

			// The reset restores money, cargo, fog and gameplay time and closes the settings
			// without pause, but the achievement value 7 survives.
			H_Settings.singletone.ResetSaves();
			Frames(20, 0.05f);
			Assert.Equal(piastres, ConfigPanel.Piastr.Get());
			Assert.Equal(rum, Count("Rum"));
			Assert.Equal(1f, NewGlobalMap.FogOfWar[7].color.a);
			Assert.Equal(7, H_Achieves.AchValue[0].Get());
			Assert.True(H_Core.MainGameplayTime < 1);
			Assert.False(Body(Settings_mobile.singletone).activeSelf);
			Assert.False(H_Core.Pause);
			// The achievement is zeroed in memory and then loaded with the second flag, and it
			// reads 7 again. So achievements are saved apart from the reset game state, while the
			// piastres stay at their reset value.
			H_Achieves.AchValue[0].Set(0);
			H_Core.GLOBAL_LOAD(false, true, false, false);
			Assert.Equal(7, H_Achieves.AchValue[0].Get());
			Assert.Equal(piastres, ConfigPanel.Piastr.Get());
		}
	}
}

namespace Game.Tests
{
	public class DialogTests : GameScene
	{
		public DialogTests() : base(true)
		{
		}

		[Fact]
		public void FourStarsOpenTheStorePageAfterASecondAndClosingUnratedAsksAgainLater()
		{
			Frames(40, 0.05f);
			ConfigPanel.Singleton.CallRateMeDialog();
			RateMeDialog dialog = NEW_UI_aditional.singletne.UI_RateMeDialog;
			Assert.True(H_Core.Pause);
			dialog.OnCloseButtonClick();
			Assert.False(H_Core.Pause);
			// Closing without rating sets the next showing to the current gameplay time plus 15*60
			// = 900, checked to one decimal place.
			Assert.Equal(H_Core.MainGameplayTime + 15 * 60, dialog.TimeToShow, 1);

			ConfigPanel.Singleton.CallRateMeDialog();
			// Setting the fourth star's toggle through Host.Program also turns on star0, so the
			// lower stars follow the chosen one.
			Host.Program.Set("RateMeDialog.starToggles[3].isOn", "True");
			Assert.True(GameObject.Find("star0").GetComponent<UnityEngine.UI.Toggle>().isOn);
			Frames(60, 0.02f);
			Assert.Contains(Engine.openedURLs, url => url.StartsWith("market://"));
			Assert.False(dialog.gameObject.activeSelf);
			Assert.True(dialog.WasRate);
		}

		[Fact]
		public void TwoStarsOfferFeedbackByMail()
		{
			Frames(40, 0.05f);
			ConfigPanel.Singleton.CallRateMeDialog();
			RateMeDialog dialog = NEW_UI_aditional.singletne.UI_RateMeDialog;
			// star1 is the second star. This rating keeps the dialog open, and the feedback button
			// opens a mailto: URL instead.
			GameObject.Find("star1").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			Assert.True(dialog.gameObject.activeSelf);
			dialog.OnWriteFeedbackButtonClick();
			Assert.Contains(Engine.openedURLs, url => url.StartsWith("mailto:"));
			Assert.False(dialog.gameObject.activeSelf);
		}
	}
}

namespace Game.Tests
{
	public class TooltipTests : GameScene
	{
		public TooltipTests() : base(true)
		{
		}

		[Fact]
		public void AHalfSecondPressOnTheMoraleShowsItsTooltipAndReleaseRemovesIt()
		{
			Frames(40, 0.05f);
			PopupInfoMobile info = NewControlling.singletone.Morale.GetComponent<PopupInfoMobile>();
			// A pointer held for 10 frames shows no tooltip yet. The view appears only after 30
			// more frames, with the formatted, localized HintMorale2 text.
			info.OnPointerDown(null);
			Frames(10, 0.02f);
			Assert.Null(UnityEngine.Object.FindObjectOfType<PopupInfoViewMobile>());
			Frames(30, 0.02f);
			PopupInfoViewMobile view = UnityEngine.Object.FindObjectOfType<PopupInfoViewMobile>();
			Assert.Equal(TextFormatting.FormatGameText(H_Localization.GetTextLang("HintMorale2")), view.Text);
			Assert.True(view.Visible);
			info.OnPointerUp(null);
			Frames(20, 0.02f);
			// Releasing the pointer destroys the view within 20 frames.
			Assert.False(view);
		}
	}
}
