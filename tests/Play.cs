using System;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the stand-in afresh and plays frames of 0.02 s, one fixed step each. The Game
/// Scene is the example's, loaded as the example loads it.
/// </summary>
public abstract class Play
{
    protected GameManager gm;
    protected UIManager ui;
    protected PlayerController player;

    protected Play()
    {
        Host.Reset();
        UnityEngine.Random.InitState(1);
    }

    protected static void Run(float seconds, float step = 0.02f)
    {
        for (int i = 0; i < Math.Round(seconds / step); i++)
            Host.Frame(step);
    }

    protected void LoadGame()
    {
        GameScene.Register();
        Application.LoadLevel("Game Scene");
        Run(0.04f);
        gm = Find<GameManager>("Game Manager");
        ui = gm.GetComponent<UIManager>();
        player = Find<PlayerController>("Player");
    }

    /// <summary>Keeps the player nearly still, so that it rolls into nothing on the track.</summary>
    protected void Hold() => player.Speed = player.MaxSpeed = 0;

    /// <summary>Loads an empty scene by name and gives it a main camera that fades.</summary>
    protected static void LoadMenu(string scene)
    {
        Application.LoadLevel(scene);
        Run(0.02f);
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFade>();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Label(string name) => Find<TextMeshProUGUI>(name).text;
    protected static T Make<T>(string name = "Test") where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>Moves a wall-clock timestamp back, instead of waiting for it.</summary>
    protected static void Backdate(object target, string field, double seconds) => target.Set(field, DateTime.Now.AddSeconds(-seconds));

    protected static void Touch(float x, TouchPhase phase = TouchPhase.Began, float dx = 0, float dy = 0) =>
        Host.Touches.Add(new Touch { position = new Vector2(x, 100), phase = phase, deltaPosition = new Vector2(dx, dy) });

    protected static void Press(KeyCode key)
    {
        Host.Keys.Add(key);
        Run(0.02f);
        Host.Keys.Clear();
        Run(0.02f);
    }

    protected static AudioClip Clip(string name) => new AudioClip { name = name, length = 1 };
    protected static TextMeshProUGUI Text(string name) => Make<TextMeshProUGUI>(name);
}
