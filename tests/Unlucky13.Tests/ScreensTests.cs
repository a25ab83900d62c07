// The screens' jobs, run below their views (scene and prefab objects are not written): theme,
// options, sound, scene changes, panels, tutorial, preloader texts, and the texts they ask for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using DarkTonic.MasterAudio;
using UnityEngine;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Games.Flags;
using ValleRia.Localization;
using Xunit;

/// <summary>
/// Each test starts the app through AppHarness.StartUp and works on its shared services and
/// singletons, so whatever a test changes (settings, flags, listeners, mixer levels) is put back in
/// a finally block for the tests after it.
/// </summary>
public class ScreensTests
{
    /// <summary>
    /// Looked up in the service registry on each access rather than cached, so it always reads the
    /// instance registered at that moment.
    /// </summary>
    private static IPlayerSettings Settings { get { return ServicesByType.GetService<IPlayerSettings>(); } }

    [Fact]
    public void ThemeSwitchRecoloursUnloadsTheOldThemeAndSurvivesARestart() {
        AppHarness.StartUp();
        string before = Settings.Theme;
        List<ThemeUpdatedEvent> updates = new List<ThemeUpdatedEvent>();
        // The test expects exactly one update from one assignment; Single throws if the setter
        // raised none or several.
        EventReceiver<ThemeUpdatedEvent> listener = new EventReceiver<ThemeUpdatedEvent>(_e => updates.Add(_e));
        ThemeSelector.Instance.AddListener(listener);
        // Taken before the switch so its identity can be compared once the theme has changed and
        // this material has been unloaded.
        Material oldBackground = ResourceCache.GetMaterial(GameResourceConsts.BGMaterialID);
        try {
            // The update is checked straight after this assignment with no frames run, so the
            // event must be raised within the setter.
            Settings.Theme = Themes.Stripes;

            ThemeUpdatedEvent update = updates.Single();
            Assert.Equal(before, update.PreviousTheme);
            Assert.Equal(Themes.Stripes, update.NewTheme);
            Assert.Equal(new Color32(0xFA, 0xF0, 0xD6, 0xFF), ThemeSelector.Instance.ActiveTheme.InGameColor);
            Assert.Equal(new Color32(0x1B, 0xB6, 0xBB, 0xFF), ThemeSelector.Instance.ActiveTheme.MainMenuColor);
            // The background material in the cache is now the one named after the new theme.
            Assert.Equal(Themes.Stripes, ResourceCache.GetMaterial(GameResourceConsts.BGMaterialID).name);
            // the old theme's background was unloaded, so loading it again gives a new object
            Assert.NotSame(oldBackground, Resources.Load<Material>("BGs/" + oldBackground.name));

            // a fresh start: another theme shown, the choice on file
            ThemeSelector.Instance.ActivateTheme(before);
            // The active theme was set back to the old one just before, so Stripes can only be
            // active again after UpdateAll if it was read from the saved preferences.
            ScreenParts.ReloadPreferences();
            new StorageBasedSettings(new StandardSettingsExecutor()).UpdateAll();
            Assert.Equal(Themes.Stripes, ThemeSelector.Instance.ActiveThemeName);
        }
        finally {
            ThemeSelector.Instance.RemoveListener(listener);
            // The listener is already removed, so this second theme change adds nothing to the
            // recorded updates.
            Settings.Theme = before;
        }
    }

    [Fact]
    public void OptionsSetVolumesAndLanguageAndTheySurviveARestart() {
        AppHarness.StartUp();
        int music = Settings.MusicVolumePercent, sound = Settings.SoundVolumePercent;
        string language = Settings.Language;
        List<string> changes = new List<string>();
        // Records each change as "previous>new", so the list shows both the order of the switches
        // and where each one started.
        LanguageChangedHandler onChange = (_dic, _new, _prev) => changes.Add(_prev + ">" + _new);
        Localizer.OnGlobalLanguageChanged += onChange;
        try {
            ScreenParts.InAdTestScene(_scene => {
                PauseGamePanel panel = ScreenParts.Make<PauseGamePanel>();
                // The slider holds the stored percentage as a fraction: 80 percent shows as 0.8.
                Assert.Equal(music / 100f, panel.m_musicSlider.value);
                // A slider value of 0.3 is stored as 30 percent, as the assertions after the scene
                // show.
                panel.OnMusicVolumeChanged(0.3f);
                panel.OnSoundVolumeChanged(0.5f);
                panel.Close();
            });
            Assert.Equal(30, Settings.MusicVolumePercent);
            Assert.Equal(50, Settings.SoundVolumePercent);
            // The music volume goes to the playlist master volume and the sound volume to the
            // master level, each as a 0 to 1 fraction.
            Assert.Equal(0.3f, MasterAudio.PlaylistMasterVolume);
            Assert.Equal(0.5f, MasterAudio.MasterVolumeLevel);

            // the language selector's choice; a language the dictionary lacks shows English
            Settings.Language = "fi";
            Assert.Equal("Do you really want to quit?", Localizer.GetText("msgReallyQuit"));
            Settings.Language = "de";
            Assert.Equal("de", Localizer.CurrentLang);
            // Only the two assignments above raised the event: the first starts from the language
            // the test found, the second from "fi".
            Assert.Equal(new[] { language + ">fi", "fi>de" }, changes);
            Assert.Equal("Möchtest du die App wirklich verlassen?", Localizer.GetText("msgReallyQuit"));

            // a fresh start: the mixer and the texts at their defaults, the settings on file
            Localizer.CurrentLang = "en";
            // Resetting the mixer to 1 means the 0.3 and 0.5 checked below can only come from the
            // settings read back from the file.
            MasterAudio.PlaylistMasterVolume = MasterAudio.MasterVolumeLevel = 1f;
            ScreenParts.ReloadPreferences();
            new StorageBasedSettings(new StandardSettingsExecutor()).UpdateAll();
            Assert.Equal("de", Localizer.CurrentLang);
            Assert.Equal(0.3f, MasterAudio.PlaylistMasterVolume);
            Assert.Equal(0.5f, MasterAudio.MasterVolumeLevel);
        }
        finally {
            Localizer.OnGlobalLanguageChanged -= onChange;
            Settings.MusicVolumePercent = music;
            Settings.SoundVolumePercent = sound;
            Settings.Language = language;
        }
    }

    [Fact]
    public void SoundsReachTheMixerByNameUntilTheSoundIsTurnedOff() {
        AppHarness.StartUp();
        float sound = SoundMgr.GetSoundVolume();
        try {
            // With the logger lowered to Debug, a played sound is logged under its constant's
            // name, here the one SoundIDs.BlockPlaced gives for a null argument.
            Assert.Contains("play sound " + SoundConsts.BlockPlaced, ServicesParts.Logged(() => SoundMgr.Play(SoundIDs.BlockPlaced(null))));
            SoundMgr.SetSoundVolume(0f);
            // At volume 0 the sound never reaches the mixer, so nothing is logged.
            Assert.DoesNotContain("play sound", ServicesParts.Logged(() => SoundMgr.Play(SoundConsts.ButtonClicked)));
        }
        finally {
            SoundMgr.SetSoundVolume(sound);
        }
    }

    [Fact]
    public void GoingToASceneRecordsItsNamesAndJoinsTheListenerToItsScene() {
        AppHarness.StartUp();
        List<string> heard = new List<string>(), relayed = new List<string>();
        // Listens on Scenes itself, while the receiver passed to InAdTestScene is joined to the
        // scene, so the two lists show which events reach which listener.
        EventReceiver relay = new EventReceiver(_e => relayed.Add(_e.type));
        Scenes.Instance.AddListener(relay);
        try {
            ScreenParts.InAdTestScene(_scene => {
                Assert.Equal("AdTestingScene", AppHarness.LoadedScenes.Last());
                Assert.Equal("AdTestingScene", Scenes.Instance.CurrentLevelName);
                Assert.Equal(AppHarness.MainMenuScene, Scenes.Instance.PreviousLevelName);
                Assert.Equal(SceneName.AdTesting, Scenes.Instance.CurrentSceneName);
                // Up to here Scenes has passed on only the SceneReady of the scene just opened.
                Assert.Equal(new[] { "SceneReady" }, relayed);

                // An event the scene dispatches reaches both the joined listener and Scenes' own
                // listeners.
                _scene.DispatchEvent(new ValleRia.Events.Event("Probe"));
                Assert.Equal(new[] { "Probe" }, heard);
                Assert.Equal("Probe", relayed.Last());
            }, new EventReceiver(_e => heard.Add(_e.type)));
        }
        finally {
            // Removed only after InAdTestScene has returned, which includes the exit to the main
            // menu, so that return is also recorded.
            Scenes.Instance.RemoveListener(relay);
        }
        // the scene's exit button went home
        Assert.Equal("AdTestingScene", Scenes.Instance.PreviousLevelName);
        // The "UI Root" holding the scene script was destroyed on leaving, so no current scene is
        // left.
        Assert.Null(Scenes.Instance.CurrentScene);
        Assert.Equal("SceneReady", relayed.Last());
    }

    [Fact]
    public void PanelMgrKeepsPanelsInOrderAndClosingOneHandsFocusBack() {
        AppHarness.StartUp();
        ScreenParts.InAdTestScene(_scene => {
            List<string> heard = new List<string>();
            EventReceiver listener = new EventReceiver(_e => heard.Add(_e.type == "PanelClosed" ? "closed " + ((PanelClosed)_e).Panel.PanelID : _e.type));
            // Panels already open before the test; the checks skip them and compare only what the
            // test adds.
            int open = PanelMgr.Instance.TotalOpenPanels;
            List<GenericPanelChoiceEvent> choices = new List<GenericPanelChoiceEvent>();
            PauseGamePanel pause = ScreenParts.Make<PauseGamePanel>();
            GenericPanel question = ScreenParts.Make<GenericPanel>();
            question.Init("GenericPanel", PanelButtonType.OKCancelType, Localizer.GetText("msgReallyEndGame"), choices.Add, "ctx");
            CreditsPanel credits = ScreenParts.Make<CreditsPanel>();
            PanelMgr.Instance.AddListener(listener);
            try {
                Assert.Equal(new[] { "PauseGamePanel", "GenericPanel", "CreditsPanel" }, PanelMgr.Instance.AllActivePanelNames.Skip(open));
                Assert.Same(credits, PanelMgr.Instance.LatestPanel);
                // Each panel's depth is twice its place in the open list: with no earlier panels
                // the question is second (place 1) and gets depth 2.
                Assert.Equal(2 * (open + 1), question.GetComponent<UIPanel>().depth);
                // ScreenParts.Make put each button under a holder object, which is the parent that
                // the OK/Cancel type shows or hides.
                Assert.True(question.m_noButton.transform.parent.gameObject.activeSelf);
                Assert.False(question.m_videoButton.transform.parent.gameObject.activeSelf);

                // only the latest panel's events go on to the manager's listeners
                pause.DispatchEvent(new QuitGameEvent());
                credits.DispatchEvent(new ValleRia.Events.Event("FromCredits"));
                Assert.Equal(new[] { "FromCredits" }, heard);

                // Answering no records a refusal with the context given to Init and closes the
                // question, which is heard as its PanelClosed.
                question.OnButtonClicked(question.m_noButton);
                Assert.False(choices.Single().UserDidAccept);
                Assert.Equal("ctx", choices.Single().Context);
                credits.Close("test");
                Assert.Equal(new[] { "PauseGamePanel" }, PanelMgr.Instance.AllActivePanelNames.Skip(open));
                Assert.Same(pause, PanelMgr.Instance.LatestPanel);
                pause.DispatchEvent(new QuitGameEvent());
                // QuitGame is heard only once the pause panel is the latest again.
                Assert.Equal(new[] { "FromCredits", "closed GenericPanel", "closed CreditsPanel", "QuitGame" }, heard);
            }
            finally {
                PanelMgr.Instance.RemoveListener(listener);
                // Closes all three whichever assertion failed, so the count of open panels can be
                // checked against the number found at the start.
                pause.Close();
                question.Close();
                credits.Close();
            }
            Assert.Equal(open, PanelMgr.Instance.TotalOpenPanels);
        });
    }

    [Fact]
    public void TutorialSectionsStartAndCompleteOnTheGameEventsAndStayDone() {
        AppHarness.StartUp();
        IFlagMgr flags = ServicesByType.GetService<IFlagMgr>();
        // Every tutorial flag is read first so the finally block can write each one back.
        Dictionary<string, bool> stored = TutorialConsts.AllTutorialSections.ToDictionary(_s => _s, flags.GetFlag);
        List<string> seen = new List<string>();
        // The cast in the else branch relies on only section started and completed events reaching
        // this listener.
        EventReceiver listener = new EventReceiver(_e => seen.Add(_e.type + " " + (_e is TutorialSectionStartedEvent ? ((TutorialSectionStartedEvent)_e).SectionID : ((TutorialSectionCompletedEvent)_e).SectionID)));
        // a manager of its own: a shown section waits for its panel, whose prefab is not written
        TutorialMgr tutorial = new TutorialMgr(), restarted = null;
        tutorial.AddListener(listener);
        try {
            tutorial.Reset();
            tutorial.HandleSignificantEvent(SignificantEvent.GameStarted, null, Stats(0, 0));
            // The started event comes only after frames have run, not within the call, hence the
            // wait.
            Assert.True(AppHarness.RunUntil(() => seen.Count > 0, 3f));
            Assert.Equal("TutorialSectionStarted purpose", seen.Single());

            tutorial.HandleSignificantEvent(SignificantEvent.BlockRotated, null, Stats(0, 1));
            // Two rotations (counts 1 and 2) lead to a single completion of the rotation section.
            tutorial.HandleSignificantEvent(SignificantEvent.BlockRotated, null, Stats(0, 2));
            Assert.Equal("TutorialSectionCompleted blockRotation", seen.Skip(1).Single());
            tutorial.SetFlagComplete(TutorialConsts.PurposeSection);    // as the closing panel does
            // With purpose and blockRotation done, the core sections are still not all complete.
            Assert.False(tutorial.AreCoreSectionsComplete());

            ScreenParts.ReloadPreferences();
            // A new manager reads the flags from the preferences just read back, as a restarted
            // app would.
            restarted = new TutorialMgr();
            restarted.AddListener(listener);
            seen.Clear();
            Assert.True(restarted.IsSectionComplete(TutorialConsts.BlockRotationSection));
            // blockRotation is done, so the second block's section is the one shown
            restarted.HandleSignificantEvent(SignificantEvent.GameStarted, null, Stats(2, 0));
            restarted.HandleSignificantEvent(SignificantEvent.BlockPlaced, null, Stats(1, 0));
            Assert.True(AppHarness.RunUntil(() => seen.Count > 0, 3f));
            Assert.Equal("TutorialSectionStarted dragSecondBlock", seen.Single());
        }
        finally {
            // A manager is skipped if it was never made; each is stopped and detached from the
            // listener and from PanelMgr.
            foreach (TutorialMgr mgr in new[] { tutorial, restarted }.Where(_m => _m != null)) {
                mgr.ClearScheduledActions();
                mgr.Stop();
                mgr.RemoveListener(listener);
                PanelMgr.Instance.RemoveListener(mgr);
            }
            // Flag values are written back one by one, including those the test never touched.
            foreach (KeyValuePair<string, bool> flag in stored) {
                flags.SetFlagValue(flag.Key, flag.Value);
            }
        }
    }

    private static FullPlayerStats Stats(int _blocksPlaced, int _rotations) {
        // The same stats serve as both arguments of FullPlayerStats: Stats(0, 2) gives 0 blocks
        // placed and 2 rotations.
        MemoizedAppStats allTime = new MemoizedAppStats { BlocksPlaced = _blocksPlaced, BlockRotations = _rotations };
        return new FullPlayerStats(allTime, allTime);
    }

    [Fact]
    public void PreloaderShowsATextForEachStartUpStep() {
        AppHarness.StartUp();
        // Kept asleep so only the notify calls below drive its labels and bar.
        PreloaderScene scene = ScreenParts.Make<PreloaderScene>(false);
        List<string> texts = new List<string>();
        foreach (AppSetupProgress progress in AppHarness.Progress) {
            scene.notify(progress);
            Assert.Equal(progress.Progress, scene.m_progressBar.fillAmount);
            // Only the first of several equal texts in a row is kept.
            if (texts.LastOrDefault() != scene.m_statusLbl.text) {
                texts.Add(scene.m_statusLbl.text);
            }
        }
        // A sync at step 2 of 5 should show the sync progress text filled with those two numbers.
        scene.notify(new Brimenex.Events.Sync(Brimenex.Events.Sync.Type.Progress, 2, 5));
        texts.Add(scene.m_statusLbl.text);

        // A text still holding "[" or "{" has a key or placeholder that was left unfilled.
        Assert.DoesNotContain(texts, _t => _t.Contains("[") || _t.Contains("{"));
        Assert.Contains(Localizer.GetTextInDefaultLang("loading_Resources"), texts);
        Assert.Contains(string.Format(Localizer.GetTextInDefaultLang("loading_GameService"), U13SocialUtils.DefaultGameServiceName), texts);
        Assert.Equal(string.Format(Localizer.GetTextInDefaultLang("loading_SyncProgress"), 2, 5), texts.Last());
        UnityEngine.Object.Destroy(scene.gameObject);
    }

    [Fact]
    public void FadingAnObjectWithLabelsCallsBackOnce() {
        AppHarness.StartUp();
        GameObject panel = new GameObject("CoinPanel");
        new GameObject("Coins").AddComponent<TMPro.TextMeshPro>().transform.parent = panel.transform;
        int calls = 0;
        // A 0.1 s fade with no delay, on an object whose child has a TextMeshPro label.
        SceneViewUtils.FadeOut(panel.transform, TimeSpan.FromSeconds(0.1), TimeSpan.Zero, UITweener.Method.EaseOut, () => calls++);
        Assert.True(AppHarness.RunUntil(() => calls > 0, 2f));
        // Gives another 0.3 s for a second callback; this wait is expected to time out, leaving
        // the count at one.
        AppHarness.RunUntil(() => calls > 1, 0.3f);
        Assert.Equal(1, calls);
        UnityEngine.Object.Destroy(panel);
    }

    [Fact]
    public void DictionaryHoldsTheScreensKeysAndEachTranslationKeepsThePlaceholders() {
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Content", "dictionary.json");
        // The file maps each language code to its own key-to-text table.
        Dictionary<string, Dictionary<string, string>> dic = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));
        Dictionary<string, string> en = dic["en"];
        // The keys the screens build: one per visible language, one per theme's resource name, one
        // per tutorial section except the extra-life one.
        IEnumerable<string> asked = U13AppConsts.VisibleLanguages.Select(_l => "lang_" + _l)
            .Concat(ThemeInfoProvider.AllThemeNames.Select(_t => "item_" + U13AppConsts.GetResoureNameByThemeID(_t)))
            .Concat(TutorialConsts.AllTutorialSections.Except(new[] { TutorialConsts.ExtraLifeSection }).Select(_s => "tut_" + _s));
        Assert.Empty(asked.Where(_k => !en.ContainsKey(_k)));
        foreach (KeyValuePair<string, Dictionary<string, string>> lang in dic) {
            // Every language in the file must be a supported one.
            Assert.Contains(lang.Key, U13AppConsts.SupportedLanguages);
            // a key a language lacks shows in English; one it has must fill the same placeholders
            Assert.Empty(lang.Value.Keys.Where(_k => !en.ContainsKey(_k) || Placeholders(lang.Value[_k]) != Placeholders(en[_k])).Select(_k => lang.Key + ":" + _k));
        }
    }

    private static string Placeholders(string _text) {
        // Single-digit placeholders, sorted and joined, so their order in the text doesn't matter:
        // "{1} of {0}" gives "{0},{1}"; a repeated placeholder is counted each time it appears.
        return string.Join(",", Regex.Matches(_text, @"\{\d\}").Select(_m => _m.Value).OrderBy(_p => _p));
    }
}
