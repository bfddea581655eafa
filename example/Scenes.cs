/*
 * Builds the two scenes in code as actions that SceneManager runs when a scene loads. Register
 * must run before any LoadScene, because loading looks a scene up among the registered ones by
 * name or build index. The game scene makes its prefabs first, then the managers and spawners.
 * Each prefab must exist before the Set call that hands it to a script, so the explosion comes
 * before the missile.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The two scenes that the Unity editor holds for the game, made in code; the art is blank placeholders.
public static class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene("MainMenu", 0, MainMenu);
        SceneManager.AddScene("GameScene", 1, GameScene);
    }

    static void MainMenu()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        var menu = new GameObject("mainMenu").AddComponent<mainMenuScript>();
        // The host and the tests click these buttons by finding them with exactly these names.
        new GameObject("Easy").AddComponent<Button>().onClick.AddListener(menu.setEasy);
        new GameObject("Hard").AddComponent<Button>().onClick.AddListener(menu.setHard);
        new GameObject("Start").AddComponent<Button>().onClick.AddListener(menu.startGame);
    }

    static void GameScene()
    {
        var camera = Make("Main Camera", 0, 0).AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 5.625f;   // half the screen's height: x spans -10 to 10
        new GameObject("audioManager").AddComponent<AudioSource>();

        var explosion = Make("explosion", 0, 0, 1, 1, "explosion").AsPrefab();   // from scale 1, its 0.05 steps land on 1.5 and 3
        explosion.AddComponent<Collider>();
        Set(explosion.AddComponent<explosionScript>(), ("clip", new AudioClip("explosion", 1)));

        var missile = Make("missile", 0, 0, 0.2f, 0.5f).AsPrefab();   // the scripts set its side
        missile.AddComponent<AudioSource>();
        missile.AddComponent<Collider>();
        Set(missile.AddComponent<missileScript>(), ("explosionPrefab", explosion), ("clip", new AudioClip("launch", 0.5f)));

        var building = Make("building", 0, 0, 1, 1, "Building").AsPrefab();
        building.AddComponent<Collider>();
        Set(building.AddComponent<buildingScript>(), ("clip", new AudioClip("collapse", 1)));

        var marker = Make("marker", 0, 0, 0.3f, 0.3f, "marker").AsPrefab();

        // The game over and retry texts go in as GameObjects, the timer and score as Text
        // components. The building field gets the prefab, not an object in the scene.
        Set(new GameObject("gameManager").AddComponent<gameManagerScript>(),
            ("timerText", Text("timerText", "")), ("scoreText", Text("scoreText", "Score: 0")), ("building", building),
            ("gameOverText", Text("gameOverText", "GAME OVER").gameObject), ("retryQuitText", Text("retryQuitText", "R: retry  Q: quit").gameObject));

        // At y -5.23 the target lies inside the ground's box, which spans y -5.8 to -5.2 for a
        // height of 0.6 centred on -5.5.
        var target = Make("missileTarget", 0, -5.23f);
        target.AddComponent<AudioSource>();
        Set(new GameObject("playerManager").AddComponent<playerScript>(),
            ("missileTarget", target), ("missileSpawn", Make("missileSpawn", 0, 5)), ("missile", missile), ("targetClip", new AudioClip("target", 0.5f)));

        Make("ground", 0, -5.5f, 20, 0.6f, "ground").AddComponent<Collider>();   // met by a player missile at its target
        Spawner("enemySpawnerLeft", -6, missile, marker);
        Spawner("enemySpawnerRight", 6, missile, marker);
    }

    static void Spawner(string name, float x, GameObject missile, GameObject marker)
    {
        // A 3 by 2 box at (x, -2.5) spans x-1.5 to x+1.5 and y -3.5 to -1.5. For the left spawner
        // that is x -7.5 to -4.5.
        var spawner = Make(name, x, -2.5f, 3, 2);   // its box is its defence zone
        spawner.AddComponent<Collider>();
        Set(spawner.AddComponent<enemyMissilespawnScript>(), ("missile", missile), ("missileCountMarker", marker));
        // The tests find the container by name with Transform.Find on the spawner, so it must stay
        // a direct child called missileCountContainer.
        Make("missileCountContainer", x, -1).transform.SetParent(spawner.transform);
    }

    static GameObject Make(string name, float x, float y, float width = 1, float height = 1, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        // The scale also sets the collider's size, since the Collider's box is the localScale
        // centred on the position.
        go.transform.localScale = new Vector3(width, height, 1);
        return go;
    }

    static Text Text(string name, string text)
    {
        var component = new GameObject(name).AddComponent<Text>();
        component.text = text;
        return component;
    }

    // sets a script's fields as Unity's inspector would, private [SerializeField] ones too
    public static void Set(MonoBehaviour script, params (string field, object value)[] fields)
    {
        // A misspelt field name makes GetField return null, and the call then throws
        // NullReferenceException. A value of the wrong type makes SetValue throw
        // ArgumentException.
        foreach (var (field, value) in fields)
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
    }
}
