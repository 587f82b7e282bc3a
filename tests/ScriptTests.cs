/*
 * Exercises the input test screens, the hamster ball controller, UI animation helpers, scene
 * effects, the example wheel controller and the post-processing material factory, each on objects
 * built for the test. Input goes in through Host's touches, keys and acceleration, time advances
 * with Run, and results are read from fields, transforms, rigidbodies and material properties.
 * Only the hamster test loads the game scene, because it checks the GameManager's score modifier.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>The test screens, the hamster-ball player, UI and scene effects, the wheel
/// and the material factory.</summary>
public class ScriptTests : Play
{
    [Fact]
    public void Swipes_and_the_tilt_quadrant_are_labelled()
    {
        var swipe = Make<TestSwipe>();
        swipe.LabelInterpretation = Make<Text>("Swipe");
        var tilt = swipe.gameObject.AddComponent<TestTilt>();
        tilt.LabelVector = Make<Text>("Vector");
        tilt.LabelInterpretation = Make<Text>("Quadrant");
        Host.Acceleration = new Vector3(0.5f, -0.5f, 0);
        // Touches are cleared each pass so one moved touch is seen at a time. A (5, 20) delta
        // counts as up, so the larger axis decides the direction.
        foreach (var (dx, dy, word) in new[] { (20f, 0f, "right"), (-20f, 0f, "left"), (5f, 20f, "up"), (5f, -20f, "down") })
        {
            Host.Touches.Clear();
            Touch(0, TouchPhase.Moved, dx, dy);
            Run(0.02f);
            Assert.EndsWith("swipe " + word, swipe.LabelInterpretation.text);
        }
        // The tilt vector prints one decimal per component. (0.5, -0.5, 0) is labelled East.
        Assert.Equal("(0.5, -0.5, 0.0)", tilt.LabelVector.text);
        Assert.Equal("East", tilt.LabelInterpretation.text);
    }

    [Fact]
    public void The_hamster_rolls_forward_changes_speed_by_key_dies_below_minus_ten_and_continues()
    {
        LoadGame();
        // Hold stops the game's own player so that only the separate hamster ball moves. The
        // ground check sits 0.45 below the ball's centre.
        Hold();
        Host.Asset("Player Models/Hammy1", "Hammy1");
        Make<HamsterAnimator>("Hamster");
        Camera.main.gameObject.AddComponent<Orbit>();
        var body = Make<Rigidbody>("Hamster Ball");
        body.gameObject.AddComponent<BoxCollider>();
        body.transform.position = new Vector3(-1.5f, 1, 0);
        var check = new GameObject("Ground Check");
        check.transform.parent = body.transform;
        check.transform.localPosition = new Vector3(0, -0.45f, 0);
        var hamster = body.gameObject.AddComponent<HamsterController>()
            .Set("groundCheckPoint", check.transform).Set("speedParticle", new GameObject("Particle"));
        Run(0.5f);
        Assert.True(body.velocity.z > 1);
        Press(KeyCode.W);
        Assert.Equal(6.5f, hamster.Speed);
        Run(2.1f);
        Assert.Equal(11.5f, hamster.Speed);
        // Backdate moves the last speed change a second into the past instead of waiting for it.
        Backdate(hamster, "lastSpeedIncrease", 1);
        // Each down press takes 2.5 off: 11.5 falls to 6.5 after S and DownArrow, then to 4 after
        // one more.
        Press(KeyCode.S);
        Press(KeyCode.DownArrow);
        Assert.Equal(6.5f, hamster.Speed);
        Backdate(hamster, "lastSpeedIncrease", 1);
        Press(KeyCode.DownArrow);
        Assert.Equal(4f, hamster.Speed);
        hamster.Boost();
        Run(0.02f);
        Assert.Equal(2, gm.ScoreModifier);
        // Dropping to y = -11, below -10, kills the hamster within two frames and resets the score
        // modifier from 2 to 1. ContinueGame revives it at its start position.
        body.transform.position = new Vector3(-1.5f, -11, 0);
        Run(0.04f);
        Assert.True(hamster.Dead);
        Assert.Equal(1, gm.ScoreModifier);
        hamster.ContinueGame();
        Assert.False(hamster.Dead);
        Assert.Equal(new Vector3(-1.5f, 1, 0), body.transform.position);
    }

    [Fact]
    public void A_panel_slides_in_from_its_offset_and_text_grows_then_shrinks()
    {
        var panel = Make<RectTransform>("Panel");
        panel.position = new Vector3(100, 100, 0);
        var slide = panel.gameObject.AddComponent<PanelAnimator>();
        slide.OffsetX = 500;
        slide.Speed = 5;
        Run(0.02f);
        // After one frame the panel is still right of 500, so it starts from its offset; a second
        // later it has settled within 5 of its x of 100.
        Assert.True(panel.position.x > 500);
        Run(1);
        Assert.InRange(panel.position.x, 100, 105);

        var text = Make<Text>("Title");
        text.fontSize = 36;
        var grow = text.gameObject.AddComponent<LerpTextSize>();
        // Over 100 frames (2 s) the size peaks between 62 and 72, then returns to within 10 of the
        // original 36.
        Run(0.02f);
        grow.SetText("HELLO");
        int largest = 0;
        for (int i = 0; i < 100; i++)
        {
            Run(0.02f);
            largest = Math.Max(largest, text.fontSize);
        }
        Assert.Equal("HELLO", text.text);
        Assert.InRange(largest, 62, 72);
        Assert.InRange(text.fontSize, 36, 46);
        // At 200 frames a second the steps near the top are under a point; it still grows and shrinks back.
        grow.SetText("AGAIN");
        Run(2, 0.005f);
        Assert.InRange(text.fontSize, 36, 46);
    }

    [Fact]
    public void Hover_selects_a_control_whose_deselect_clears_its_hover_look()
    {
        // An EventSystem must exist for EventSystem.current. The first hover goes to the
        // Selectable so that it is marked as pointer-inside before HighlightFix selects it.
        Make<EventSystem>("EventSystem");
        var first = Make<HighlightFix>("First");
        var second = Make<HighlightFix>("Second");
        first.GetComponent<Selectable>().OnPointerEnter(null);
        first.OnPointerEnter(null);
        Assert.Same(first.gameObject, EventSystem.current.currentSelectedGameObject);
        second.OnPointerEnter(null);
        Assert.Same(second.gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.False(first.GetComponent<Selectable>().isPointerInside);
    }

    [Fact]
    public void Scene_effects_turn_at_their_rpm_mirror_at_random_and_a_stopper_zone_stops_the_player_once()
    {
        var turn = Make<RotateContinuously>();
        turn.Axis = RotationAxis.X;
        Run(1);
        // 60 degrees about X in one second is 10 turns a minute.
        Assert.True(Vector3.Distance(Quaternion.Euler(60, 0, 0) * Vector3.forward, turn.transform.forward) < 0.001f);

        // Twenty mirrors with seed 1 give both signs while keeping the size 2.
        var scales = new float[20];
        for (int i = 0; i < scales.Length; i++)
        {
            var mirror = Make<RandXDirection>();
            mirror.transform.localScale = new Vector3(2, 1, 1);
            Run(0.02f);
            scales[i] = mirror.transform.localScale.x;
        }
        Assert.Contains(2f, scales);
        Assert.Contains(-2f, scales);
        Assert.All(scales, x => Assert.Equal(2f, Math.Abs(x)));

        var zone = Make<StopperZone>("Zone");
        zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // A unit box scaled by 4 spans -2 to 2. The ball starts at z = -3 moving +5 and reaches it
        // within 10 frames; x and z velocity are zeroed and y is kept.
        zone.transform.localScale = Vector3.one * 4;
        var ball = Make<BoxCollider>("Ball");
        ball.tag = "Player";
        var body = ball.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(3, 2, 5);
        ball.transform.position = new Vector3(0, 0, -3);
        Run(0.2f);
        Assert.Equal(new Vector3(0, 2, 0), body.velocity);
        // Leaving for a frame and entering again leaves the velocity alone, so the zone stops the
        // player once.
        ball.transform.position = new Vector3(0, 0, -10);
        Run(0.02f);
        body.velocity = new Vector3(0, 0, 5);
        ball.transform.position = new Vector3(0, 0, -3);
        Run(0.2f);
        Assert.Equal(new Vector3(0, 0, 5), body.velocity);
    }

    [Fact]
    public void Up_spins_the_wheel_and_the_clamped_spin_ratio_goes_to_the_motion_shader()
    {
        var wheel = Make<Rigidbody>("Wheel");
        var renderer = wheel.gameObject.AddComponent<Renderer>();
        renderer.material = new Material((Shader)null);
        var controller = wheel.gameObject.AddComponent<ExampleWheelController>();
        controller.acceleration = 10;
        controller.motionVectorRenderer = renderer;
        // Up stays held for the whole test. The shader value is about 0.1 after 1 s; by 13 s the
        // spin reads -100 and the value holds at 0.25.
        Host.Keys.Add(KeyCode.UpArrow);
        Run(1);
        Assert.Equal(0.1f, renderer.material.GetFloat("_MotionAmount"), 2);
        Run(12);
        Assert.Equal(-100f, wheel.angularVelocity.x, 3);
        Assert.Equal(0.25f, renderer.material.GetFloat("_MotionAmount"));
    }

    [Fact]
    public void The_factory_keeps_one_material_per_shader_and_dispose_destroys_them()
    {
        // Registering the shader name lets Get find it, while the unregistered name throws
        // ArgumentException.
        Shader.Known.Add("Hidden/Post FX/Blur");
        var factory = new MaterialFactory();
        Material blur = factory.Get("Hidden/Post FX/Blur");
        Assert.Same(blur, factory.Get("Hidden/Post FX/Blur"));
        Assert.Equal("PostFX - Blur", blur.name);
        Assert.Equal(HideFlags.DontSave, blur.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        // After Dispose and a frame, the material compares equal to null, and Get builds a new
        // one.
        factory.Dispose();
        Run(0.02f);
        Assert.True(blur == null);
        Assert.NotSame(blur, factory.Get("Hidden/Post FX/Blur"));
    }
}
