using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The Game Scene as the example builds it.</summary>
public class GameSceneTests : Play
{
    [Fact]
    public void Chunk_triggers_save_the_safe_spot_and_extend_the_track_and_far_chunks_go()
    {
        // Four chunks exist right after loading, and the one found first is kept as the chunk
        // expected to survive at the end.
        LoadGame();
        Chunk first = Object.FindObjectOfType<Chunk>();
        Assert.Equal(4, Object.FindObjectsOfType<Chunk>().Length);
        // z 13 lies on the first chunk's trigger; the safe spot expected afterwards is the same
        // point half a unit higher, (0, 1.5, 13).
        player.transform.position = new Vector3(0, 1, 13);
        Run(0.04f);
        Assert.Equal(new Vector3(0, 1.5f, 13), player.LastSafeSpot);
        Assert.Same(first.gameObject, gm.SafeChunk);
        // A further 0.12 s lets the trigger add one chunk to the track, giving five.
        Run(0.12f);
        Assert.Equal(5, Object.FindObjectsOfType<Chunk>().Length);
        // A last chunk that has spawned already gives no next one, and the manager skips it.
        gm.Get<Chunk>("LastChunk").NextChunk();
        gm.NextChunk();
        Assert.Equal(6, Object.FindObjectsOfType<Chunk>().Length);
        // Moving 600 units ahead leaves every later chunk far behind, so only the first chunk is
        // expected to remain.
        player.transform.position = new Vector3(0, 1, 600);
        Run(0.04f);
        Assert.Equal(new[] { first }, Object.FindObjectsOfType<Chunk>());
    }

    [Fact]
    public void The_ball_speeds_up_steers_by_touch_zone_and_jumps_from_the_ground()
    {
        LoadGame();
        // Backdating the last speed step by a second means a step is due inside the next 1.1 s,
        // which should take the speed to 6.5.
        Backdate(player, "lastSpeedIncrease", 1);
        Run(1.1f);
        Assert.Equal(6.5f, player.Speed);
        Assert.True(player.transform.position.z > 0.5f);
        Rigidbody body = player.PlayerRigidBody;
        // A touch at the right edge steers right at 4 units per second and tilts the model, which
        // shows as a negative z in its rotation.
        Touch(Screen.width - 1);
        Run(0.06f);
        Assert.Equal(4f, body.velocity.x);
        Assert.True(GameObject.Find("Model").transform.rotation.z < 0);
        // Touches stay held until cleared, so each zone is cleared before the next one is tried.
        Host.Touches.Clear();
        Touch(1);
        Run(0.06f);
        Assert.Equal(-4f, body.velocity.x);
        Host.Touches.Clear();
        // A touch in the middle of the screen is the jump zone; lastJumpSound is backdated so the
        // jump sound is not held back.
        Touch(Screen.width / 2);
        Backdate(player, "lastJumpSound", 1);
        Run(0.04f);
        Host.Touches.Clear();
        Assert.True(body.velocity.y > 10);
        var sounds = player.GetComponent<AudioSource>().oneShots;
        Assert.Contains(player.Get<AudioClip>("audioJump"), sounds);
        // 3.5 s is enough for the jump to come back down, and the landing sound is expected as
        // well.
        Run(3.5f);
        Assert.Contains(player.Get<AudioClip>("audioLand"), sounds);
    }

    [Fact]
    public void Tilt_steers_past_its_dead_zone_any_touch_jumps_and_no_jump_leaves_the_air()
    {
        // ControlMethod 1 picks tilt steering, so it must be saved before the scene loads.
        PlayerPrefs.SetInt("ControlMethod", 1);
        LoadGame();
        Rigidbody body = player.PlayerRigidBody;
        // A tilt of 0.1 stays inside the dead zone and gives no sideways speed; -0.5 is past it
        // and steers left at -4.
        Host.Acceleration = new Vector3(0.1f, 0, 0);
        Run(0.06f);
        Assert.Equal(0f, body.velocity.x);
        Host.Acceleration = new Vector3(-0.5f, 0, 0);
        Run(0.06f);
        Assert.Equal(-4f, body.velocity.x);
        // At y 6 the ball is in the air, so the touch gives no jump and it keeps falling.
        player.transform.position = new Vector3(0, 6, 2);
        Touch(Screen.width - 1);
        Run(0.06f);
        Assert.True(body.velocity.y < 0);
        // The touch from the air is never cleared, so it is still held when the ball is back on
        // the ground, and this time it jumps.
        player.transform.position = new Vector3(0, 1, 2);
        Run(0.06f);
        Assert.True(body.velocity.y > 10);
    }

    [Fact]
    public void A_gem_is_collected_once_and_adds_to_the_score_label()
    {
        LoadGame();
        // The player is held so that the gem placed on it is the only thing that changes the
        // score.
        Hold();
        GameObject gem = Object.Instantiate(Resources.Load("Pickups/Gem") as GameObject, player.transform.position, Quaternion.identity);
        Run(0.1f);
        Assert.Equal(1, gm.Score);
        // The score label pads to three digits, so a score of 1 reads "001".
        Assert.Equal("001", Label("Label Score"));
        // A further second must not count the gem again, and the gem object should be gone, so the
        // destroyed object compares as false.
        Run(1);
        Assert.Equal(1, gm.Score);
        Assert.False(gem);
    }

    [Fact]
    public void Spawners_hide_their_child_and_spawn_a_pickup_later_and_containers_keep_theirs_by_chance()
    {
        // With only a placeholder child, after one frame the placeholder is gone and the parent
        // still has one child, the spawner.
        GameObject gem = Host.Asset("Item", "Item");
        var parent = new GameObject("Parent");
        var spawner = new GameObject("Spawner");
        spawner.transform.parent = parent.transform;
        new GameObject("Placeholder").transform.parent = spawner.transform;
        spawner.AddComponent<PickupSpawner>().Set("prefabs", new[] { gem });
        Run(0.02f);
        Assert.Null(GameObject.Find("Placeholder"));
        Assert.Equal(1, parent.transform.childCount);
        // After 0.14 s more the item is expected at (0, 1, 0).
        Run(0.14f);
        Assert.Equal(new Vector3(0, 1, 0), GameObject.Find("Item(Clone)").transform.position);
        var kept = new GameObject("Kept");
        // Each container is added while its object is inactive, so Set writes spawnChance before
        // Unity runs the component's start-up code on activation. A chance of 100 keeps the object
        // and -1 removes it.
        kept.SetActive(false);
        kept.AddComponent<PickupContainer>().Set("spawnChance", 100f);
        kept.SetActive(true);
        var dropped = new GameObject("Dropped");
        dropped.SetActive(false);
        dropped.AddComponent<PickupContainer>().Set("spawnChance", -1f);
        dropped.SetActive(true);
        Run(0.02f);
        Assert.True(kept);
        Assert.False(dropped);
    }

    [Fact]
    public void Boost_doubles_gem_score_and_speed_for_five_seconds_and_the_magnet_pulls_near_gems_for_eight()
    {
        LoadGame();
        Hold();
        // The shared profile is read so the motion blur that the boost switches can be checked.
        var profile = gm.Get<PostProcessingProfile>("postProcessingProfile");
        gm.PickupItem(PickupType.Boost);
        Run(0.04f);
        Assert.Equal(0.75f, profile.motionBlur.settings.frameBlending);
        Assert.NotNull(GameObject.Find("Speed Particle"));
        // While boosting, the forward speed is expected to be currentSpeed times 1.25.
        Assert.Equal(player.Get<float>("currentSpeed") * 1.25f, player.PlayerRigidBody.velocity.z, 4);
        // The doubled score modifier makes one gem worth 2.
        gm.PickupItem(PickupType.Gem);
        Assert.Equal(2, gm.Score);
        // Six seconds back is past the five-second boost, so the modifier returns to 1 and the
        // blur to 0.
        Backdate(player, "lastBoost", 6);
        Run(0.04f);
        Assert.Equal(1, gm.ScoreModifier);
        Assert.Equal(0f, profile.motionBlur.settings.frameBlending);

        var gem = Resources.Load("Pickups/Gem") as GameObject;
        float z = player.transform.position.z;
        // With a gem 10 units ahead and one 20 ahead, the magnet is expected to pull the near gem
        // within 8 units of z and leave the far one where it is.
        Transform near = Object.Instantiate(gem, new Vector3(0, 1, z + 10), Quaternion.identity).transform;
        Transform far = Object.Instantiate(gem, new Vector3(0, 1, z + 20), Quaternion.identity).transform;
        gm.PickupItem(PickupType.Magnet);
        Run(0.04f);
        Assert.NotNull(GameObject.Find("Magnet Particle"));
        Assert.True(near.position.z < z + 8);
        Assert.Equal(z + 20, far.position.z);
        // Nine seconds back is past the eight-second magnet, so it turns off.
        Backdate(gm, "lastMagnet", 9);
        Run(0.04f);
        Assert.False(gm.Magnet);
    }

    [Fact]
    public void Distance_is_the_furthest_z_reached_and_is_frozen_in_the_countdown()
    {
        LoadGame();
        Run(1);
        // After a second of running, the distance equals the player's z to 4 places.
        Assert.Equal(player.transform.position.z, gm.DistanceTravelled, 4);
        float furthest = gm.DistanceTravelled;
        // Moving back to z 0 must not lower the distance, because it keeps the furthest point
        // reached.
        player.transform.position = new Vector3(0, 1, 0);
        Run(0.1f);
        Assert.Equal(furthest, gm.DistanceTravelled);
        // The label uses "000.0", so for example 12.34 shows as "012.3".
        Assert.Equal(string.Format("{0:000.0}", furthest), Label("Label Distance"));
        // During the countdown the distance is frozen, so a jump to z 50 adds nothing.
        gm.ResetCountdown();
        player.transform.position = new Vector3(0, 1, 50);
        Run(0.1f);
        Assert.Equal(furthest, gm.DistanceTravelled);
    }

    [Fact]
    public void The_nose_hitting_a_wall_crashes_and_game_over_saves_and_shows_the_totals()
    {
        LoadGame();
        Run(1);
        // The block carries the Chunk tag and sits 0.2 up and 1.2 ahead of the ball, where the
        // nose meets it within 0.3 s.
        var wall = new GameObject("Block") { tag = "Chunk" };
        wall.AddComponent<BoxCollider>();
        wall.transform.position = player.transform.position + new Vector3(0, 0.2f, 1.2f);
        Run(0.3f);
        Assert.True(player.Dead);
        Assert.Null(GameObject.Find("Model"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Contains(player.Get<AudioClip>("audioExplode"), player.GetComponent<AudioSource>().oneShots);
        Assert.True(ui.GameOverPanel.activeSelf);
        // This is the first game, so TotalGames is 1 and TotalDistance equals the best distance
        // just saved.
        float best = PlayerPrefs.GetFloat("BestDistance");
        Assert.True(best > 1);
        Assert.Equal(1f, PlayerPrefs.GetFloat("TotalGames"));
        Assert.Equal(best, PlayerPrefs.GetFloat("TotalDistance"));
        // The "0000" format rounds, so a best of 12.6 shows as "DISTANCE: 0013".
        Assert.Equal(string.Format("DISTANCE: {0:0000}", best), Label("Label Distance Current"));
        // After game over the music is expected to settle at a quarter volume.
        Run(1);
        Assert.Equal(0.25f, Find<AudioSource>("Music Manager").volume);
    }

    [Fact]
    public void Game_over_adds_to_the_saved_totals_keeps_the_best_and_continue_takes_them_back()
    {
        LoadGame();
        PlayerPrefs.SetFloat("BestDistance", 50);
        PlayerPrefs.SetFloat("TotalGames", 2);
        PlayerPrefs.SetFloat("TotalDistance", 60);
        // A run of 30 against best 50, 2 games and 60 in total gives best 50, games 3 and total
        // 90, and an average of 90 / 3 = 30.
        gm.DistanceTravelled = 30;
        gm.GameOver();
        Assert.Equal(new[] { 50f, 3f, 90f }, new[] { PlayerPrefs.GetFloat("BestDistance"), PlayerPrefs.GetFloat("TotalGames"), PlayerPrefs.GetFloat("TotalDistance") });
        Assert.Equal(new[] { "BEST: 0050", "AVERAGE: 0030" }, new[] { Label("Label Distance Best"), Label("Label Distance Average") });
        // Continuing takes the last game back off the totals: 3 - 1 = 2 games and 90 - 30 = 60
        // distance.
        gm.ContinueGame();
        Assert.Equal(new[] { 2f, 60f }, new[] { PlayerPrefs.GetFloat("TotalGames"), PlayerPrefs.GetFloat("TotalDistance") });
        // 70 beats the saved 50, so it becomes the new best.
        gm.DistanceTravelled = 70;
        gm.GameOver();
        Assert.Equal(70f, PlayerPrefs.GetFloat("BestDistance"));
    }

    [Fact]
    public void The_game_over_panel_reads_the_saved_games_as_the_float_that_is_saved_and_shows_the_interstitial_after_half_a_second()
    {
        LoadGame();
        gm.GameOver();
        // Each call builds a fresh panel with its three labels and runs one 0.02 s frame so the
        // panel can start.
        GameOverPanel StartPanel()
        {
            var panel = Make<GameOverPanel>("Panel");
            panel.ScoreLabel = Make<Text>("Score");
            panel.BestScoreLabel = Make<Text>("Best");
            panel.AverageScoreLabel = Make<Text>("Average");
            Run(0.02f);
            return panel;
        }
        // After one game with no distance covered, the average label reads "0".
        Assert.Equal("0", StartPanel().AverageScoreLabel.text);
        // At 0.46 s in total no interstitial has shown yet, and by 0.56 s exactly one has.
        Run(0.44f);
        Assert.Equal(0, Advertisement.shown);
        Run(0.1f);
        Assert.Equal(1, Advertisement.shown);
        // With NoAds saved, a new panel given a whole second shows no further advert.
        PlayerPrefs.SetInt("NoAds", 1);
        StartPanel();
        Run(1);
        Assert.Equal(1, Advertisement.shown);
    }

    [Fact]
    public void A_fall_below_minus_ten_ends_the_run_and_ads_come_one_game_in_three_from_the_second_on_unless_NoAds()
    {
        LoadGame();
        // y -11 is below the -10 limit, so the run ends on the next frame.
        player.transform.position = new Vector3(0, -11, 0);
        Run(0.04f);
        Assert.True(player.Dead);
        // The first game is marked in FirstGame and shows no advert.
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGame"));
        Assert.Equal(0, Advertisement.shown);
        // At one game in three, 30 more game overs would give about ten adverts; the bounds 4 to
        // 20 leave room around that.
        for (int i = 0; i < 30; i++)
            gm.GameOver();
        Assert.InRange(Advertisement.shown, 4, 20);
        PlayerPrefs.SetInt("NoAds", 1);
        int shown = Advertisement.shown;
        // With NoAds set, another 30 game overs must not change the advert count.
        for (int i = 0; i < 30; i++)
            gm.GameOver();
        Assert.Equal(shown, Advertisement.shown);
    }

    [Fact]
    public void The_first_chunk_past_the_best_distance_carries_the_marker_which_shows_NEW_RECORD()
    {
        // The best distance must be saved before loading so the marker is placed when the track is
        // built; with a best of 30 it is expected at z 35.
        PlayerPrefs.SetFloat("BestDistance", 30);
        LoadGame();
        Hold();
        GameObject goal = GameObject.Find("Goal(Clone)");
        Assert.Equal(35, goal.transform.position.z);
        player.transform.position = new Vector3(0, 1, 35);
        Run(0.2f);
        Assert.Equal("NEW RECORD", Label("HUD Message"));
        Assert.Equal("Goal", Find<AudioSource>("Universal Audio").oneShots[0].name);
        // At z 200 the marker is far behind and should be gone.
        player.transform.position = new Vector3(0, 1, 200);
        Run(0.04f);
        Assert.False(goal);
    }

    [Fact]
    public void Escape_pauses_and_resume_counts_down_before_play_goes_on()
    {
        LoadGame();
        Run(1);
        // Escape pauses the game, opens the pause panel and selects the resume button.
        Press(KeyCode.Escape);
        Assert.True(gm.Paused);
        Assert.True(ui.PausePanel.activeSelf);
        Assert.Equal("Button Resume", EventSystem.current.currentSelectedGameObject.name);
        float z = player.transform.position.z;
        // While paused the ball stays still and the music drops to a quarter volume.
        Run(1);
        Assert.Equal(z, player.transform.position.z);
        Assert.Equal(0.25f, Find<AudioSource>("Music Manager").volume);
        // Backspace closes the pause panel, then Escape resumes the game.
        Press(KeyCode.Backspace);
        Assert.False(ui.PausePanel.activeSelf);
        Press(KeyCode.Escape);
        Assert.False(gm.Paused);
        // Resuming starts a countdown: after 1 s the HUD shows "3" and the ball still has not
        // moved, and 3.2 s later it shows "GO" and play goes on.
        Run(1);
        Assert.Equal("3", Label("HUD Message"));
        Assert.Equal(z, player.transform.position.z);
        Run(3.2f);
        Assert.Equal("GO", Label("HUD Message"));
        Run(0.1f);
        Assert.True(player.transform.position.z > z);
    }

    [Fact]
    public void Continue_after_a_finished_ad_resumes_from_the_safe_spot_and_takes_back_the_totals()
    {
        LoadGame();
        Run(1);
        // Falling at z 20 ends the run, and the game counts in TotalGames.
        player.transform.position = new Vector3(0, -11, 20);
        Run(0.04f);
        Assert.Equal(1f, PlayerPrefs.GetFloat("TotalGames"));
        // A skipped advert must not revive the player; the second click is expected to revive, so
        // the Skipped result applies only to the first.
        Advertisement.nextResult = ShowResult.Skipped;
        ui.ContinueClicked();
        Assert.True(player.Dead);
        ui.ContinueClicked();
        Assert.False(player.Dead);
        Assert.False(ui.GameOverPanel.activeSelf);
        // The player comes back at the last safe spot, (0, 1, 0), and the game is taken back off
        // TotalGames.
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        Assert.Equal(0f, PlayerPrefs.GetFloat("TotalGames"));
        // The countdown starts at 4 and reaches 0 within 4.3 s, after which the ball moves again.
        Assert.Equal(4, gm.CountDown);
        Run(4.3f);
        Assert.Equal(0, gm.CountDown);
        Assert.True(player.transform.position.z > 0.1f);
    }

    [Fact]
    public void Retry_banks_the_gems_and_reloads_once_and_escape_while_dead_quits_to_the_main_menu()
    {
        LoadGame();
        int loads = 0;
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        gm.Score = 5;
        // Retry is called twice to show that only one reload follows.
        ui.ReTry();
        ui.ReTry();
        Assert.Equal(88893, PlayerPrefs.GetInt("Gems"));
        // The reload comes between 0.7 s and 0.8 s after retry.
        Run(0.7f);
        Assert.Equal(0, loads);
        Run(0.1f);
        Assert.Equal(1, loads);
        Assert.Equal("Game Scene", Application.loadedLevelName);
        Run(0.04f);
        // In the reloaded scene the player falls below -10, and Escape then leaves for the main
        // menu within 0.8 s.
        Find<PlayerController>("Player").transform.position = new Vector3(0, -11, 0);
        Run(0.04f);
        Press(KeyCode.Escape);
        Run(0.8f);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void The_first_game_shows_the_touch_panel_a_newer_message_restarts_the_timer_and_ToggleUI_hides()
    {
        LoadGame();
        Assert.NotNull(GameObject.Find("Panel Controls"));
        var hud = Find<TextMeshProUGUI>("HUD Message");
        // "B" comes a second after "A", and its timer starts again: a second after "B" the HUD
        // still shows it, with one Expand trigger for each message.
        ui.ShowMessage("A");
        Run(1);
        ui.ShowMessage("B");
        Run(1);
        Assert.True(hud.enabled);
        Assert.Equal("B", hud.text);
        Assert.Equal(new[] { "Expand", "Expand" }, hud.GetComponent<Animator>().triggers);
        // 1.6 s after "B" the message has gone.
        Run(0.6f);
        Assert.False(hud.enabled);
        // GameObject.Find only finds active objects, so the score label not being found shows that
        // ToggleUI hid it.
        ui.ToggleUI();
        Assert.Null(GameObject.Find("Label Score"));
        ui.ToggleUI();
        Assert.NotNull(GameObject.Find("Label Score"));
    }

    [Fact]
    public void With_tilt_the_first_game_says_TAP_TO_JUMP_and_the_on_screen_controls_hide()
    {
        // With tilt saved, the first game asks for a tap to jump and the on-screen buttons and
        // touch panel are not shown.
        PlayerPrefs.SetInt("ControlMethod", 1);
        LoadGame();
        Assert.Equal("TAP TO JUMP", Label("HUD Message"));
        Assert.Null(GameObject.Find("Button Left"));
        Assert.Null(GameObject.Find("Panel Controls"));
    }

    [Fact]
    public void The_camera_follows_fades_in_and_sees_through_a_wall_in_the_way()
    {
        LoadGame();
        Hold();
        // The texture drawn with GUI is the fade; it starts almost opaque and is clear 2.6 s
        // later.
        var fade = (Texture2D)GUI.drawnTexture;
        Assert.True(fade.GetPixel(0, 0).a > 0.9f);
        Transform container = GameObject.Find("Camera Container").transform;
        // The camera container keeps 6 units behind in z at once, while x eases from 0 toward the
        // player's 2 and gets there after 2.5 s more.
        player.transform.position = new Vector3(2, 1, 3);
        Run(0.1f);
        Assert.Equal(player.transform.position.z - 6, container.position.z, 1);
        Assert.InRange(container.position.x, 0.1f, 1.9f);
        Run(2.5f);
        Assert.Equal(2f, container.position.x, 1);
        Assert.Equal(0f, fade.GetPixel(0, 0).a, 3);

        // A Chunk-tagged wall halfway between the camera and the ball should fade its _TopColor
        // below 0.4 alpha within 0.5 s, and come back above 0.9 within 1 s of moving out of the
        // way.
        var wall = new GameObject("Wall") { tag = "Chunk" };
        wall.AddComponent<BoxCollider>();
        Material material = wall.AddComponent<Renderer>().material = new Material((Shader)null);
        material.SetColor("_TopColor", Color.white);
        wall.AddComponent<AutoTransparent>();
        wall.transform.position = (Camera.main.transform.position + player.transform.position) / 2;
        Run(0.5f);
        Assert.True(material.GetColor("_TopColor").a < 0.4f);
        wall.transform.position += new Vector3(10, 0, 0);
        Run(1);
        Assert.True(material.GetColor("_TopColor").a > 0.9f);
    }

    [Fact]
    public void Orbit_turns_by_the_mouse_at_the_saved_sensitivity_glides_in_and_resets()
    {
        // Sensitivity 2 and one unit of Mouse X turn the orbit offset by 5 degrees around the
        // vertical axis.
        PlayerPrefs.SetInt("Sensitivity", 2);
        LoadGame();
        Hold();
        var orbit = Make<Orbit>("Orbit Camera");
        orbit.transform.position = new Vector3(0, 2, -5);
        Host.Axes["Mouse X"] = 1;
        Run(0.02f);
        Host.Axes.Clear();
        Vector3 offset = orbit.Get<Vector3>("offset");
        Assert.Equal(5f, Mathf.Atan2(-offset.x, -offset.z) * Mathf.Rad2Deg, 3);
        Assert.False(Cursor.visible);
        // The orbit camera starts more than 7 units behind where its offset puts it, and reaches
        // that spot within 1.6 s.
        Assert.True(orbit.transform.position.z < player.transform.position.z + offset.z - 7);
        Run(1.6f);
        Assert.Equal(player.transform.position.z + offset.z, orbit.transform.position.z, 3);
        // Reset puts the offset back to the (0, 2, -5) the camera started from.
        orbit.Reset();
        Assert.Equal(new Vector3(0, 2, -5), orbit.Get<Vector3>("offset"));
    }

    [Fact]
    public void StayAtPosition_follows_its_target()
    {
        LoadGame();
        var stay = Make<StayAtPosition>();
        stay.Target = player.transform;
        Run(0.1f);
        Assert.Equal(player.transform.position, stay.transform.position);
    }

    [Fact]
    public void Chunks_ease_to_a_new_colour_every_ten_seconds_keeping_alpha_and_the_model_takes_the_saved_colour()
    {
        // Model Colour 2 is expected to give the model a blue _MainColor.
        PlayerPrefs.SetInt("Model Colour", 2);
        LoadGame();
        Hold();
        Material m = Object.FindObjectOfType<Chunk>().GetComponent<Renderer>().material;
        Assert.Equal(gm.ChunkColour, m.GetColor("_TopColor"));
        Color first = gm.ChunkColour;
        // After ten seconds the previous colour is the first one, so a new colour has been chosen.
        Run(10);
        Assert.Equal(first, gm.PreviousColour);
        // The chunk material is set to red with alpha 0.5; six seconds later it has eased to the
        // green target and still has alpha 0.5.
        gm.ChunkColour = new Color(0, 1, 0);
        m.SetColor("_TopColor", new Color(1, 0, 0, 0.5f));
        Run(6);
        Assert.Equal(new Color(0, 1, 0, 0.5f), m.GetColor("_TopColor"));
        Assert.Equal(Color.blue, GameObject.Find("Model").GetComponent<Renderer>().material.GetColor("_MainColor"));
    }

    [Fact]
    public void The_sky_and_fog_take_a_palette_colour_images_a_random_one_and_textures_tile_by_world_scale()
    {
        // Each palette has one entry, so whichever colour is picked is known: red at the start,
        // then green within 36 s for both the sky and the fog.
        RenderSettings.skybox = new Material((Shader)null);
        Color red = new Color(1, 0, 0), green = new Color(0, 1, 0);
        var sky = Make<SkyColourizer>();
        sky.PossibleColours = new[] { red };
        Run(0.02f);
        Assert.Equal(red, RenderSettings.skybox.GetColor("_GroundColor"));
        sky.PossibleColours = new[] { green };
        Run(36);
        Assert.Equal(green, RenderSettings.skybox.GetColor("_GroundColor"));
        Assert.Equal(green, RenderSettings.fogColor);

        var image = Make<Image>();
        image.gameObject.AddComponent<RandomImageColour>().PossibleColours = new[] { green };
        var tile = Make<Renderer>("Tiled");
        tile.material = new Material((Shader)null);
        // The tiled texture's scale is expected to match the object's x and y scale, (4, 2).
        tile.transform.localScale = new Vector3(4, 2, 1);
        var texture = new Texture2D(1, 1);
        tile.gameObject.AddComponent<AutoTileTexture>().Texture = texture;
        Run(0.02f);
        Assert.Equal(green, image.color);
        Assert.Same(texture, tile.material.mainTexture);
        Assert.Equal(new Vector3(4, 2), (Vector3)tile.material.mainTextureScale);
    }

    [Fact]
    public void The_saved_model_is_spawned_as_a_ship_and_the_hamster_gets_its_hammy_and_keeps_its_rotation()
    {
        // PlayerModel 2 is expected to spawn Ship3 under the Model object.
        PlayerPrefs.SetInt("PlayerModel", 2);
        LoadGame();
        Assert.Equal("Ship3(Clone)", GameObject.Find("Model").transform.GetChild(0).name);
        Host.Asset("Player Models/Hammy3", "Hammy3");
        var hamster = Make<HamsterAnimator>("Hamster");
        // The hamster is turned 30 degrees before its first frame, and ResetRotation is expected
        // to bring that rotation back.
        hamster.transform.localRotation = Quaternion.Euler(0, 30, 0);
        Run(0.02f);
        Assert.Equal("Hammy3(Clone)", hamster.transform.GetChild(0).name);
        hamster.transform.localRotation = Quaternion.identity;
        hamster.ResetRotation();
        Assert.Equal(Quaternion.Euler(0, 30, 0) * Vector3.forward, hamster.transform.forward);
    }

    [Fact]
    public void One_music_manager_plays_a_new_game_tune_when_one_ends_and_effects_follow_the_mute()
    {
        LoadGame();
        var music = Find<AudioSource>("Music Manager");
        Assert.StartsWith("Game Tune", music.clip.name);
        // A stopped tune is expected to be followed by another one within 0.04 s.
        music.Stop();
        Run(0.04f);
        Assert.True(music.isPlaying);
        // Reloading the scene must leave one MusicManager, using the same AudioSource as before.
        Application.LoadLevel("Game Scene");
        Run(0.04f);
        Assert.Single(Object.FindObjectsOfType<MusicManager>());
        Assert.Same(music, Find<AudioSource>("Music Manager"));
        var effects = Find<UniversalAudio>("Universal Audio");
        effects.PlayGem();
        // With MuteEffects set, the second gem sound is not played, so one one-shot remains.
        PlayerPrefs.SetInt("MuteEffects", 1);
        effects.PlayGem();
        Assert.Single(Find<AudioSource>("Universal Audio").oneShots);
    }

    [Fact]
    public void Music_is_off_with_MuteMusic_the_menu_tune_fades_up_from_a_quarter_and_pitch_rises_to_its_max()
    {
        var go = new GameObject("Music Manager") { tag = "MusicManager" };
        var source = go.AddComponent<AudioSource>();
        // Built by hand with one clip for each mode; at start the volume is a quarter.
        var music = go.AddComponent<MusicManager>().Set("musicMenu", Clip("Menu")).Set("musicGame", new[] { Clip("Game") });
        Run(0.02f);
        Assert.Equal(0.25f, source.volume);
        // With MuteMusic set, asking for game music plays nothing.
        PlayerPrefs.SetInt("MuteMusic", 1);
        music.PlayMusic(MusicMode.Game);
        Assert.False(source.isPlaying);
        PlayerPrefs.SetInt("MuteMusic", 0);
        // The menu tune fades up to full volume within 0.9 s.
        music.PlayMusic(MusicMode.Menu);
        Assert.Equal("Menu", source.clip.name);
        Run(0.9f);
        Assert.Equal(1f, source.volume);

        var pitch = Make<AudioSource>("Pitch").gameObject.AddComponent<PitchIncreaser>();
        pitch.MaxPitch = 0.4f;
        Run(0.02f);
        pitch.Play();
        pitch.Play();
        pitch.Play();
        Assert.Equal(0.45f, pitch.GetComponent<AudioSource>().pitch, 4);
    }

    [Fact]
    public void A_saved_low_quality_turns_the_costly_effects_off()
    {
        // CustomQuality 1 makes the saved QualityLevel 1 apply at load, and every effect in the
        // profile is then off.
        PlayerPrefs.SetInt("CustomQuality", 1);
        PlayerPrefs.SetInt("QualityLevel", 1);
        LoadGame();
        var p = gm.Get<PostProcessingProfile>("postProcessingProfile");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(p.motionBlur.enabled || p.ambientOcclusion.enabled || p.depthOfField.enabled || p.antialiasing.enabled || p.colorGrading.enabled);
    }

    [Fact]
    public void Level_two_keeps_antialiasing_and_grading_and_level_three_keeps_all()
    {
        var two = new PostProcessingProfile();
        var three = new PostProcessingProfile();
        // Each manager gets its own profile, so the results for levels two and three can be
        // checked apart.
        QualitySettings.SetQualityLevel(2, true);
        Make<QualityManager>().Set("postProcessingProfile", two);
        Run(0.02f);
        QualitySettings.SetQualityLevel(3, true);
        Make<QualityManager>().Set("postProcessingProfile", three);
        Run(0.02f);
        Assert.Equal(new[] { false, false, false, true, true }, new[] { two.motionBlur.enabled, two.ambientOcclusion.enabled, two.depthOfField.enabled, two.antialiasing.enabled, two.colorGrading.enabled });
        Assert.True(three.motionBlur.enabled && three.ambientOcclusion.enabled && three.depthOfField.enabled);
    }
}
