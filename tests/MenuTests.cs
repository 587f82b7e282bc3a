/*
 * Drives the menu-side scripts frame by frame and checks the scenes they load, the PlayerPrefs
 * they write, and the labels and sounds they produce. Helpers such as Splash, Menu, Colours and
 * Options build only the named objects a script looks up, and Set fills its fields by name. Tests
 * then advance time with Run and Press from Play. PlayerPrefs carries state inside a test: values
 * written before a helper runs are what the script reads on its first frame. The Play constructor
 * calls Host.Reset and seeds Random with 1 before every test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using XftWeapon;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The splash, the menus, the store, the ads and the reset.</summary>
public class MenuTests : Play
{
    /// <summary>
    /// A single entry in AdScenes means any ad scene the splash moves to can only be "Ad Scene".
    /// </summary>
    static SplashScreenScript Splash()
    {
        var splash = Make<SplashScreenScript>();
        splash.AdScenes = new[] { "Ad Scene" };
        return splash;
    }

    [Fact]
    public void The_splash_goes_to_input_choice_first_then_to_an_ad_scene_or_with_NoAds_to_the_main_menu()
    {
        Splash();
        // Run(5.9f) plays 295 frames of 0.02 s and nothing has loaded yet; ten more frames bring
        // the total to 6.1 s and the input picker is loaded, so the automatic move falls between
        // those two times.
        Run(5.9f);
        Assert.Equal("", Application.loadedLevelName);
        Run(0.2f);
        Assert.Equal("Pick Input Method", Application.loadedLevelName);
        // SetControlMethod reads 1 once the picker has been shown; with it set, a fresh splash's
        // NextScene goes to the ad scene instead of the picker.
        Assert.Equal(1, PlayerPrefs.GetInt("SetControlMethod"));
        // NextScene is called directly, and one frame is enough for the requested load to show in
        // loadedLevelName.
        Splash().NextScene();
        Run(0.02f);
        Assert.Equal("Ad Scene", Application.loadedLevelName);
        // With NoAds at 1, NextScene skips the ad scene and goes straight to the main menu.
        PlayerPrefs.SetInt("NoAds", 1);
        Splash().NextScene();
        Run(0.02f);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void The_splash_ad_opens_the_active_stores_link_and_moves_on()
    {
        var ad = Make<SplashAd>();
        ad.GoogleURL = "google";
        ad.AmazonURL = "amazon";
        ad.IOSURL = "ios";
        // ActiveStore is static and must be set before OpenAd; with Amazon active only the amazon
        // URL is opened, and one frame later the main menu has loaded.
        SplashAd.ActiveStore = Store.Amazon;
        ad.OpenAd();
        Run(0.02f);
        Assert.Equal("amazon", Application.openedURL);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void Picking_touch_or_tilt_saves_it_and_goes_to_the_main_menu()
    {
        LoadMenu("Pick Input Method");
        // The OptionsManager shares its object with a MainMenuManager, and one frame runs their
        // start-up before any setting changes.
        var options = Make<OptionsManager>("Picker");
        options.gameObject.AddComponent<MainMenuManager>();
        Run(0.02f);
        // ControlMethod starts at 1 so that choosing touch visibly writes 0. Tilt then writes 1,
        // and 0.6 s (30 frames) later the main menu has loaded.
        PlayerPrefs.SetInt("ControlMethod", 1);
        options.SetControlsTouch();
        Assert.Equal(0, PlayerPrefs.GetInt("ControlMethod"));
        options.SetControlsTilt();
        Assert.Equal(1, PlayerPrefs.GetInt("ControlMethod"));
        Run(0.6f);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    /// <summary>
    /// Builds the main menu: ship assets "Player Models/Ship1" to "Ship3", each carrying an
    /// XWeaponTrail, a model container holding one placeholder child, an ad manager, and a
    /// MainMenuManager whose labels, movie icon, container and three clips are set by field name.
    /// </summary>
    static MainMenuManager Menu()
    {
        LoadMenu("Main Menu");
        for (int i = 1; i <= 3; i++)
            Host.Asset("Player Models/Ship" + i, "Ship" + i).AddComponent<XWeaponTrail>();
        var container = new GameObject("Model Container");
        // The container already has a child when the menu starts; afterwards child 0 is expected
        // to be the spawned Ship1 clone.
        new GameObject("Placeholder").transform.parent = container.transform;
        Make<UnityAdManager>("Unity Ad Manager");
        return Make<AudioSource>("Main Menu Manager").gameObject.AddComponent<MainMenuManager>()
            .Set("labelPlayerModel", Text("Label Model")).Set("labelSelect", Text("Label Select"))
            .Set("labelTotalGems", Text("Label Gems")).Set("labelGemCost", Text("Label Cost"))
            .Set("iconMovie", new GameObject("Icon Movie")).Set("modelContainer", container.transform)
            .Set("audioBeep", Clip("Beep")).Set("audioUnlock", Clip("Unlock")).Set("audioError", Clip("Error"));
    }

    [Fact]
    public void The_main_menu_shows_the_saved_model_and_select_starts_the_game_with_the_shown_one()
    {
        // Both keys are written before the menu exists so its first frame reads them; MuteAudio 1
        // shows up as AudioListener.pause.
        PlayerPrefs.SetInt("ModelUnlocked1", 1);
        PlayerPrefs.SetInt("MuteAudio", 1);
        MainMenuManager menu = Menu();
        Run(0.02f);
        Assert.True(AudioListener.pause);
        // Model 0 is HAMMY and open, so the select label reads START; zero gems are padded to four
        // digits as "0000".
        Assert.Equal(new[] { "HAMMY", "START", "0000" }, new[] { Label("Label Model"), Label("Label Select"), Label("Label Gems") });
        Assert.Equal("Ship1(Clone)", GameObject.Find("Model Container").transform.GetChild(0).name);
        // The asset carries an XWeaponTrail, yet no trail is left anywhere in the scene after the
        // model is shown.
        Assert.Empty(Object.FindObjectsOfType<XWeaponTrail>());
        // NextModel moves from index 0 to 1, SOOTY, which ModelUnlocked1 opened, and plays exactly
        // one Beep. Selecting it saves PlayerModel 1.
        menu.NextModel();
        Assert.Equal("SOOTY", Label("Label Model"));
        Assert.Equal("Beep", menu.GetComponent<AudioSource>().oneShots.Single().name);
        menu.SelectClicked();
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerModel"));
        Run(0.6f);
        Assert.Equal("Game Scene", Application.loadedLevelName);
    }

    [Fact]
    public void Models_wrap_and_a_locked_one_offers_a_reward_ad_worth_25_gems_or_unlocks_for_250()
    {
        MainMenuManager menu = Menu();
        Run(0.02f);
        // PreviousModel from index 0 wraps to the last model, PANDA. It is locked, so the select
        // label is empty, the cost shows 250 and the movie icon stays active.
        menu.PreviousModel();
        Assert.Equal(new[] { "PANDA", "", "250" }, new[] { Label("Label Model"), Label("Label Select"), Label("Label Cost") });
        Assert.NotNull(GameObject.Find("Icon Movie"));
        // Selecting the locked model with no gems ends with 25 gems saved and shown as "0025".
        menu.SelectClicked();
        Assert.Equal(25, PlayerPrefs.GetInt("Gems"));
        Assert.Equal("0025", Label("Label Gems"));
        menu.NextModel();
        Assert.Equal("HAMMY", Label("Label Model"));
        // From HAMMY, PreviousModel wraps back to PANDA. With 260 gems, selecting it spends 250,
        // leaves 10 and turns the label to START.
        PlayerPrefs.SetInt("Gems", 260);
        menu.PreviousModel();
        menu.SelectClicked();
        Assert.Equal(10, PlayerPrefs.GetInt("Gems"));
        Assert.Equal("START", Label("Label Select"));
        // Press holds Escape for one frame and releases it for another; the main menu responds by
        // requesting quit.
        Press(KeyCode.Escape);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Unlocking_costs_250_a_model_and_100_a_colour_never_leaves_gems_below_zero_and_index_zero_is_open()
    {
        // Index 0 of both models and colours counts as unlocked with nothing saved; index 1 does
        // not.
        Assert.True(UnlockManager.IsModelUnlocked(0) && UnlockManager.IsColourUnlocked(0));
        Assert.False(UnlockManager.IsModelUnlocked(1) || UnlockManager.IsColourUnlocked(1));
        // 249 gems is one short of a model's 250 but enough for a 100-gem colour. UnlockModel
        // still unlocks model 1, and the balance stops at 0 instead of reaching -1.
        PlayerPrefs.SetInt("Gems", 249);
        Assert.False(UnlockManager.CanAffordModel(1));
        Assert.True(UnlockManager.CanAffordColour(1));
        UnlockManager.UnlockModel(1);
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
        Assert.True(UnlockManager.IsModelUnlocked(1));
        // 150 - 100 leaves 50 after colour 5 is unlocked.
        PlayerPrefs.SetInt("Gems", 150);
        UnlockManager.UnlockColour(5);
        Assert.Equal(50, PlayerPrefs.GetInt("Gems"));
        Assert.True(UnlockManager.IsColourUnlocked(5));
        // For index 11 the name comes back as the digits "11".
        Assert.Equal("11", UnlockManager.GetPlayerModelName(11));
    }

    /// <summary>
    /// Builds the colour screen with a four-colour palette, indices 0 to 3 (white, red, blue,
    /// black). The MainMenuManager and UnlockManager share one object, and so one AudioSource.
    /// </summary>
    static UnlockManager Colours()
    {
        LoadMenu("Customise Model Colour");
        var menu = Make<AudioSource>("Main Menu Manager").gameObject;
        menu.AddComponent<MainMenuManager>().Set("labelTotalGems", Text("Label Gems")).Set("audioUnlock", Clip("Unlock")).Set("audioError", Clip("Error"));
        return menu.AddComponent<UnlockManager>()
            .Set("possibleColours", new[] { Color.white, Color.red, Color.blue, Color.black }).Set("imageHamsterBall", Make<Image>("Ball"))
            .Set("labelSelect", Text("Label Select")).Set("labelGemCost", Text("Label Cost"));
    }

    [Fact]
    public void The_colour_screen_opens_at_the_saved_colour_unlocks_it_for_100_gems_then_selects_it()
    {
        // Saved colour 2 (blue) and 150 gems are read at start, so NextColour lands on 3, black,
        // which is locked: UNLOCK and a cost of 100.
        PlayerPrefs.SetInt("Model Colour", 2);
        PlayerPrefs.SetInt("Gems", 150);
        UnlockManager unlock = Colours();
        var padlock = new GameObject("Lock 3");
        // Button 3's myNumber matches the colour index, so unlocking colour 3 hides its padlock.
        Make<ColourButton>("Button 3").Set("myNumber", 3).Set("imageLock", padlock);
        Run(0.02f);
        unlock.NextColour();
        Assert.Equal(Color.black, Find<Image>("Ball").color);
        Assert.Equal(new[] { "UNLOCK", "100" }, new[] { Label("Label Select"), Label("Label Cost") });
        // The first click on the locked colour spends 100 of 150, shown as "0050", and plays
        // Unlock once. The second click on the now open colour saves Model Colour 3 and returns to
        // the main menu.
        unlock.SelectColourClicked(3);
        Assert.Equal("0050", Label("Label Gems"));
        Assert.False(padlock.activeSelf);
        Assert.Equal("Unlock", unlock.GetComponent<AudioSource>().oneShots.Single().name);
        unlock.SelectColourClicked(3);
        Assert.Equal(3, PlayerPrefs.GetInt("Model Colour"));
        Run(0.6f);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void Colours_wrap_round_the_palette_and_an_unaffordable_one_plays_the_error()
    {
        UnlockManager unlock = Colours();
        Run(0.02f);
        // With nothing saved the screen opens at 0; PreviousColour wraps to index 3, black.
        unlock.PreviousColour();
        Assert.Equal(Color.black, Find<Image>("Ball").color);
        // With zero gems the locked colour cannot be bought, and exactly one Error sound plays.
        unlock.SelectColourClicked(3);
        Assert.Equal("Error", unlock.GetComponent<AudioSource>().oneShots.Single().name);
        // NextColour wraps from 3 to 0, which is open. The label reads SELECT and the cost label
        // is inactive, so GameObject.Find no longer finds it.
        unlock.NextColour();
        Assert.Equal("SELECT", Label("Label Select"));
        Assert.Null(GameObject.Find("Label Cost"));
    }

    static OptionsManager Options()
    {
        LoadMenu("Options");
        // The OptionsManager sits beside a MainMenuManager. Its labels are public fields assigned
        // directly, and one frame of start-up fills them from saved settings.
        var options = Make<MainMenuManager>("Options Manager").gameObject.AddComponent<OptionsManager>();
        options.labelAudio = Text("Audio");
        options.labelEffects = Text("Effects");
        options.labelMusic = Text("Music");
        options.labelQuality = Text("Quality");
        options.labelControls = Text("Controls");
        options.labelSensitivity = Text("Sensitivity");
        options.labelFullScreen = Text("Full Screen");
        Run(0.02f);
        return options;
    }

    /// <summary>
    /// The order matches the Toggle calls in the test below, so each default and toggled value
    /// lines up by position.
    /// </summary>
    static string[] Labels(OptionsManager o) => new[] { o.labelAudio.text, o.labelEffects.text, o.labelMusic.text,
        o.labelQuality.text, o.labelControls.text, o.labelSensitivity.text, o.labelFullScreen.text };

    [Fact]
    public void Options_show_each_setting_and_toggle_it_and_escape_goes_back()
    {
        OptionsManager o = Options();
        // With empty prefs every setting shows its default. One toggle each turns them into the
        // second array after 15 frames.
        Assert.Equal(new[] { "ON", "ON", "ON", "ULTRA", "TOUCH", "MEDIUM", "TRUE" }, Labels(o));
        o.ToggleAudio();
        o.ToggleEffects();
        o.ToggleMusic();
        o.ToggleQuality();
        o.ToggleControls();
        o.ToggleSensitivity();
        o.ToggleFullScreen();
        Run(0.3f);
        Assert.Equal(new[] { "OFF", "OFF", "OFF", "VERY LOW", "TILT", "HIGH", "FALSE" }, Labels(o));
        Assert.True(AudioListener.pause);
        // Reads the four keys in order: music muted 1, quality 0, ShownInstructions 0 and tilt 1.
        Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { "MuteMusic", "QualityLevel", "ShownInstructions", "ControlMethod" }.Select(k => PlayerPrefs.GetInt(k)));
        Press(KeyCode.Escape);
        Run(0.6f);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void Sensitivity_wraps_from_two_to_minus_two()
    {
        // Sensitivity 2 shows VHIGH. One toggle wraps it to -2, VLOW, just as the default MEDIUM
        // steps up to HIGH.
        PlayerPrefs.SetInt("Sensitivity", 2);
        OptionsManager o = Options();
        Assert.Equal("VHIGH", o.labelSensitivity.text);
        o.ToggleSensitivity();
        Assert.Equal(-2, PlayerPrefs.GetInt("Sensitivity"));
        Assert.Equal("VLOW", o.labelSensitivity.text);
    }

    [Fact]
    public void The_store_connects_an_unpaid_purchase_removes_no_ads_and_a_tests_own_purchase_does()
    {
        // The two buttons exist so the test can check that the store removes them once NoAds is
        // owned. The handler collects every purchase result the static event raises.
        var store = Make<StoreManager>("Store Manager");
        store.PurchaseSKUs = new[] { "eh_noads", "spinners_credits5" };
        new GameObject("Button No Ads");
        new GameObject("Button Restore");
        var results = new List<BillingResult>();
        AndroidInAppPurchaseManager.ActionProductPurchased += results.Add;
        Run(0.06f);
        Assert.Equal(store.PurchaseSKUs, AndroidInAppPurchaseManager.Client.Products);
        // RemoveAds alone yields one unsuccessful result and leaves NoAds at 0. Only after the
        // client's TestPurchase of eh_noads does NoAds become 1 and both buttons disappear.
        store.RemoveAds();
        Run(0.04f);
        Assert.False(results.Single().IsSuccess);
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        AndroidInAppPurchaseManager.Client.TestPurchase("eh_noads");
        Run(0.04f);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.Null(GameObject.Find("Button No Ads"));
        Assert.Null(GameObject.Find("Button Restore"));
    }

    [Fact]
    public void Restore_applies_only_an_owned_no_ads_and_credit_packs_buy_their_skus()
    {
        var store = Make<StoreManager>("Store Manager");
        store.PurchaseSKUs = new string[0];
        Run(0.02f);
        // With nothing owned, RestoreAds leaves NoAds at 0.
        store.RestoreAds();
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        var asked = new List<string>();
        AndroidInAppPurchaseManager.ActionProductPurchased += r => asked.Add(r.Purchase.SKU);
        // 100, 50, 10 and 5 buy their own credit SKUs. 7 has no pack of its own and is asserted to
        // buy spinners_credits5.
        foreach (int amount in new[] { 100, 50, 10, 5, 7 })
            store.PurchaseCredits(amount);
        Run(0.02f);
        Assert.Equal(new[] { "spinners_credits100", "spinners_credits50", "spinners_credits10", "spinners_credits5", "spinners_credits5" }, asked);
        AndroidInAppPurchaseManager.Client.TestPurchase("eh_noads");
        Run(0.02f);
        // DeleteAll clears the NoAds that the purchase wrote, so the final 1 can only come from
        // RestoreAds finding the owned eh_noads.
        PlayerPrefs.DeleteAll();
        store.RestoreAds();
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
    }

    [Fact]
    public void One_ad_manager_survives_loads_and_only_a_finished_rewarded_ad_rewards()
    {
        // A second manager is made after a level load. Only the first survives, as the Assert.Same
        // check shows.
        var ads = Make<UnityAdManager>("Unity Ad Manager");
        Application.LoadLevel("Other");
        Run(0.02f);
        Make<UnityAdManager>("Unity Ad Manager");
        Run(0.02f);
        Assert.Same(ads, Object.FindObjectsOfType<UnityAdManager>().Single());
        Assert.Equal("YOUR_GAME_ID", Advertisement.gameId);
        // The first ShowAd runs with NoAds 0 and the second with NoAds 1; only one ad is counted
        // as shown.
        ads.ShowAd();
        PlayerPrefs.SetInt("NoAds", 1);
        ads.ShowAd();
        Assert.Equal(1, Advertisement.shown);
        // The skipped reward ad adds no credit; the following one adds exactly one.
        Advertisement.nextResult = ShowResult.Skipped;
        ads.ShowRewardAd();
        Assert.Equal(0, PlayerPrefs.GetInt("Credits"));
        ads.ShowRewardAd();
        Assert.Equal(1, PlayerPrefs.GetInt("Credits"));
    }

    [Fact]
    public void Reset_wipes_saved_data_and_loads_the_splash_and_clear_wipes_it()
    {
        PlayerPrefs.SetInt("Gems", 5);
        // On its first frame ResetPlayerPrefs wipes the saved gems and loads Splash.
        // ClearPlayerPrefs is checked only for the wipe.
        Make<ResetPlayerPrefs>();
        Run(0.02f);
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
        Assert.Equal("Splash", Application.loadedLevelName);
        PlayerPrefs.SetInt("Gems", 5);
        Make<ClearPlayerPrefs>();
        Run(0.02f);
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
    }
}
