using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: loads the main menu, plays the frames that each typed line asks for, and shows the screen as a status line.
// A line may hold a number of frames (1 if none), keys held for them (A, D, R, Q, Mouse0), a mouse position X,Y in pixels
// (1280x720, origin bottom left) and the main menu's buttons (Easy, Hard, Start).
Scenes.Register();
// LoadScene only sets the scene as pending. The first RunFrame builds the menu, so a status
// printed before it would find no scene.
SceneManager.LoadScene(0);
PlayerLoop.RunFrame();
Console.WriteLine(Status());
string line;
while ((line = Console.ReadLine()) != null)
{
    int frames = 1;
    // Keys are held only for the frames of the line that names them.
    Input.held.Clear();
    foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        var xy = word.Split(',');
        // A bare number is tested first, so it is always a frame count. If a line holds several,
        // the last one wins.
        if (int.TryParse(word, out var n)) frames = n;
        else if (xy.Length == 2 && float.TryParse(xy[0], out var x) && float.TryParse(xy[1], out var y)) Input.mousePosition = new Vector3(x, y, 0);
        else if (Enum.GetNames<KeyCode>().Contains(word)) Input.held.Add(Enum.Parse<KeyCode>(word));
        else if (word is "Easy" or "Hard" or "Start" && GameObject.Find(word)?.GetComponent<Button>() is Button button) button.onClick.Invoke();
        else Console.WriteLine($"passed over: {word}");
    }
    for (int i = 0; i < frames; i++)
        if (!PlayerLoop.RunFrame()) return;
    Console.WriteLine(Status());
}

static string Status()
{
    var scene = SceneManager.GetActiveScene();
    // The menu shows only the difficulty. Every other value holds hard.
    if (scene.buildIndex == 0) return $"{scene.name}  difficulty {(difficultySettings.difficulty == 0 ? "easy" : "hard")}";
    string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;
    string X(string name) => GameObject.Find(name).transform.position.x.ToString("0.00");
    int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    return $"{scene.name}  time {Text("timerText")}  {Text("scoreText")}  launcher x {X("missileSpawn")}  target x {X("missileTarget")}  " +
        $"buildings {Count("Building")}  missiles {Count("playerMissile")}  interceptors {Count("enemyMissile")}  " +
        $"explosions {Count("explosion")}  markers {Count("marker")}  {Text("gameOverText")}  {Text("retryQuitText")}".TrimEnd();
}
