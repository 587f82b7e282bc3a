// The start. Unity would load the Game Scene and call its scripts; here the host's part loads it,
// plays it frame by frame in real time, gives scripted touches as a player's input, and prints
// what the screen shows: roll, jump, pick up, game over, continue, game over again, quit.
using System;
using System.Diagnostics;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

const float frame = 1 / 60f;
UnityEngine.Random.InitState(5);
GameScene.Register();
string loaded = null;
SceneManager.sceneLoaded += (scene, mode) =>
{
    loaded = scene.name;
    Console.WriteLine("scene loaded: " + scene.name);
};
Application.LoadLevel("Game Scene");
Host.Frame(frame);

GameManager gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
UIManager ui = gameManager.GetComponent<UIManager>();
PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
TextMeshProUGUI hud = GameObject.Find("HUD Message").GetComponent<TextMeshProUGUI>();
TextMeshProUGUI score = GameObject.Find("Label Score").GetComponent<TextMeshProUGUI>();
TextMeshProUGUI distance = GameObject.Find("Label Distance").GetComponent<TextMeshProUGUI>();

var clock = Stopwatch.StartNew();
float time = 0, deadSince = -1, shownDistanceAt = -1, steerAfter = 8;
string shownHud = null, shownScore = score.text, shownDistance = distance.text;
int gamesOver = 0;
bool steering = false, jumped = false, panelShown = false;

void Touch(float x, string what)
{
    Host.Touches.Add(new Touch { position = new Vector2(x, Screen.height / 2f), phase = TouchPhase.Began });
    if (what != null)
        Console.WriteLine("> touch: " + what);
}

while (loaded == "Game Scene")
{
    if (time > 50)
    {
        Console.WriteLine("the run did not end");
        return 1;
    }
    Host.Touches.Clear();
    float z = player.transform.position.z;
    float zInChunk = (z - GameScene.FirstChunkZ) % GameScene.ChunkLength;

    if (player.Dead)
    {
        if (deadSince < 0)
            deadSince = time;
        else if (time - deadSince > 1.5f && panelShown)
        {
            deadSince = -1;
            steering = false;
            if (gamesOver == 1)
            {
                Console.WriteLine("> click: Continue");
                ui.ContinueClicked();
                // Play on past the record marker, which the next chunks now carry.
                steerAfter = time + 4;
            }
            else
            {
                Console.WriteLine("> click: Quit");
                ui.Quit();
            }
        }
    }
    else if (time > 2 && !jumped)
    {
        Touch(Screen.width / 2f, "middle, jump");
        jumped = true;
    }
    else if (steering || (time > steerAfter && gameManager.CountDown == 0 && zInChunk > 7 && zInChunk < 10
                          && (gamesOver == 0 || gameManager.DistanceTravelled > PlayerPrefs.GetFloat("BestDistance") + 50)))
    {
        Touch(Screen.width - 10, steering ? null : "right quarter, held: steer off the edge");
        steering = true;
    }

    Host.Frame(frame);
    time += frame;
    if (loaded != "Game Scene")
        break;

    if (hud.enabled && hud.text != shownHud)
        Console.WriteLine("HUD: " + hud.text);
    shownHud = hud.enabled ? hud.text : null;
    if (score.text != shownScore)
        Console.WriteLine("score: " + (shownScore = score.text));
    if (distance.text != shownDistance && time - shownDistanceAt >= 1)
    {
        Console.WriteLine("distance: " + (shownDistance = distance.text));
        shownDistanceAt = time;
    }
    if (ui.GameOverPanel.activeSelf && !panelShown)
    {
        gamesOver++;
        foreach (string label in new[] { "Label Distance Current", "Label Distance Best", "Label Distance Average", "Label Gems" })
            Console.WriteLine("game over panel: " + GameObject.Find(label).GetComponent<TextMeshProUGUI>().text);
    }
    panelShown = ui.GameOverPanel.activeSelf;

    TimeSpan ahead = TimeSpan.FromSeconds(time) - clock.Elapsed;
    if (ahead > TimeSpan.Zero)
        Thread.Sleep(ahead);
}

Console.WriteLine("gems banked: " + PlayerPrefs.GetInt("Gems"));
return loaded == "Main Menu" ? 0 : 1;
