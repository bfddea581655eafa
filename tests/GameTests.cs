/*
 * Plays the example's scenes frame by frame as a player would, checking one behaviour per test.
 * Frames holds keys over a run of frames and then lets them go. Until repeats single frames up to
 * a cap. Fire and Buildings set up the board by moving objects and the mouse directly. Each test
 * starts by loading a scene, which destroys what the previous test left, but static values such as
 * the difficulty and Time.time carry over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// the stand-in's state is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game: the example's scenes, played frame by frame as a player would.
public class GameTests
{
    /// <summary>
    /// Runs once for the class. Registering again would add each scene a second time.
    /// </summary>
    static GameTests() => Scenes.Register();

    static void Load(int difficulty)
    {
        difficultySettings.difficulty = difficulty;
        Input.mousePosition = new Vector3(640, 0, 0);
        SceneManager.LoadScene("GameScene");
        // The first frame destroys the previous scene, builds this one and sends Start and Update.
        // With the mouse at pixel x 640, the target sits at world x 0.
        Frames(2);
    }

    // false when the game quit in one of the frames
    static bool Frames(int n, params KeyCode[] keys)
    {
        Input.held.UnionWith(keys);
        // All n frames run even after a quit: the &= only keeps the result false. The Clear
        // afterwards also drops keys that were held before the call.
        bool running = true;
        for (int i = 0; i < n; i++)
            running &= PlayerLoop.RunFrame();
        Input.held.Clear();
        return running;
    }

    static void Until(System.Func<bool> done, params KeyCode[] keys)
    {
        // Gives up silently after 300 frames, which is 5 s at the stub's 1/60 s step. The asserts
        // that follow then show what was not reached.
        for (int i = 0; i < 300 && !done(); i++)
            Frames(1, keys);
    }

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

    // the launcher over x, aimed at x on the ground, holds Mouse0 until one missile flies
    static GameObject Fire(float x)
    {
        GameObject.Find("missileSpawn").transform.position = new Vector3(x, 5, 0);
        // On this camera, pixel x p maps to world x (p - 640) / 64. For x = 2, p is 768, and (768
        // / 1280 - 0.5) * 20 gives 2.
        Input.mousePosition = new Vector3(640 + 64 * x, 0, 0);
        int before = Tagged("playerMissile").Length;
        Until(() => Tagged("playerMissile").Length > before, KeyCode.Mouse0);
        // Last is the newest missile, because new objects join the end of the scene's list and the
        // tag search keeps that order.
        return Tagged("playerMissile").Last();
    }

    // keeps a building for each x and places it there on the ground
    static GameObject[] Buildings(params float[] xs)
    {
        var buildings = Tagged("Building");
        // Destroy only takes effect at the end of the next frame, so the extra buildings still
        // count until then and stay in the returned array. There must be at least xs.Length
        // buildings, or the loop indexes past the array.
        foreach (var other in buildings.Skip(xs.Length))
            Object.Destroy(other);
        for (int i = 0; i < xs.Length; i++)
            buildings[i].transform.position = new Vector3(xs[i], -4.75f, 0);
        return buildings;
    }

    [Fact]
    public void MainMenuSetsTheDifficultyAndStartStartsTheGame()
    {
        SceneManager.LoadScene(0);
        // One frame builds the menu. The Start click only queues the load, which the next frame
        // carries out.
        Frames(1);
        GameObject.Find("Hard").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, difficultySettings.difficulty);
        GameObject.Find("Easy").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, difficultySettings.difficulty);
        GameObject.Find("Start").GetComponent<Button>().onClick.Invoke();
        Frames(1);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ARoundStartsWithTenBuildingsOnTheGroundTheTimerAtTenAndNoScore()
    {
        SceneManager.LoadScene("GameScene");
        Frames(1);
        Assert.Equal("10", Text("timerText"));
        Assert.Equal("Score: 0", Text("scoreText"));
        var buildings = Tagged("Building");
        Assert.Equal(10, buildings.Length);
        Assert.All(buildings, b => Assert.InRange(b.transform.position.x, -10, 10));
        Assert.All(buildings, b => Assert.InRange(b.transform.position.y, -5, -4.5f));
        Frames(1);
        // One more frame of 1/60 s must bring the timer below 10, but not below 9.9.
        Assert.InRange(float.Parse(Text("timerText")), 9.9f, 9.99f);
    }

    [Fact]
    public void DAndAMoveTheLauncherUpToTheScreensEdgesAndTheMouseMovesTheTargetOnTheGround()
    {
        Load(0);
        var launcher = GameObject.Find("missileSpawn").transform;
        var target = GameObject.Find("missileTarget").transform;
        Frames(90, KeyCode.D);
        Assert.Equal(10, launcher.position.x);
        Frames(150, KeyCode.A);
        Assert.Equal(-10, launcher.position.x);

        Input.mousePosition = new Vector3(960, 500, 0);
        Frames(1);
        // Pixel x 960 gives world x 5, and the mouse's y must leave the target at y -5.23. Vector3
        // equality allows an error of 1e-5.
        Assert.Equal(new Vector3(5, -5.23f, 0.3f), target.position);
        // Pixel 1400 maps to world x 11.875 and pixel -100 to -11.5625, both past the screen's
        // edge at 10.
        Input.mousePosition = new Vector3(1400, 300, 0);
        Frames(1);
        Assert.Equal(10, target.position.x);
        Input.mousePosition = new Vector3(-100, 300, 0);
        Frames(1);
        Assert.Equal(-10, target.position.x);
    }

    [Theory]
    [InlineData(0, 8, 10)]   // easy: one each 0.1 s
    [InlineData(1, 3, 4)]    // hard: one each 0.3 s
    public void HoldingMouse0LaunchesMissilesFromTheLauncherAtTheTargetAtMostOncePerFireRate(int difficulty, int least, int most)
    {
        Load(difficulty);
        Input.mousePosition = new Vector3(960, 0, 0);   // the target at x 5
        // A second with no key held must launch nothing. The next second, with Mouse0 held, must
        // give a count within the rate's range.
        Frames(60);
        Assert.Empty(Tagged("playerMissile"));
        Frames(60, KeyCode.Mouse0);
        Frames(1);
        var missiles = Tagged("playerMissile");
        Assert.InRange(missiles.Length, least, most);
        // each on the line from the launcher at (0, 5) to the target at (5, -5.23)
        Assert.All(missiles, m => Assert.Equal(5 * (5 - m.transform.position.y) / 10.23f, m.transform.position.x, 0.01f));
    }

    [Fact]
    public void AMissileThatMeetsABuildingDestroysItForAPointAndOneAtTheGroundIsRemoved()
    {
        Load(0);
        // The one building left stands at x 0, right under the launcher's path to a target at x 0.
        Buildings(0);
        Fire(0);
        Until(() => Tagged("playerMissile").Length == 0);
        Assert.Empty(Tagged("Building"));
        Assert.Equal("Score: 1", Text("scoreText"));

        var missile = Fire(2);
        Until(() => Tagged("playerMissile").Length == 0);
        Assert.Empty(Tagged("playerMissile"));
        // The destroyed missile's transform still reads its last position, which must be near the
        // ground at the target's y.
        Assert.InRange(missile.transform.position.y, -5.23f, -4.9f);
        Assert.Equal("Score: 1", Text("scoreText"));
    }

    [Fact]
    public void AMissileInAZoneMakesItsSpawnerLaunchOneInterceptorThereAndLoseAMarkerWhileItHasAny()
    {
        Load(0);
        var left = GameObject.Find("enemySpawnerLeft").GetComponent<enemyMissilespawnScript>();
        var right = GameObject.Find("enemySpawnerRight").GetComponent<enemyMissilespawnScript>();
        // x -6 is the left spawner's centre, so the missile's path crosses that zone, x -7.5 to
        // -4.5.
        Fire(-6);
        Until(() => Tagged("enemyMissile").Length > 0);
        Assert.Single(Tagged("enemyMissile"));
        Assert.Equal(9, left.transform.Find("missileCountContainer").childCount);
        Assert.Equal(-6, left.getMissileTargetPos().x);
        Assert.InRange(left.getMissileTargetPos().y, -1.5f, -1);   // the zone's top

        // With no interceptors left, the right spawner must let a missile through and keep all ten
        // markers.
        Scenes.Set(right, ("numMissiles", 0));
        Until(() => Tagged("enemyMissile").Length == 0);
        Fire(6);
        Until(() => Tagged("playerMissile").Length == 0 || Tagged("enemyMissile").Length > 0);
        Assert.Empty(Tagged("enemyMissile"));
        Assert.Equal(10, right.transform.Find("missileCountContainer").childCount);
    }

    [Fact]
    public void InterceptorsExplodeOnMissilesOrAtTheirPointAndExplosionsGrowThenGoTakingMissilesWithThem()
    {
        // easy: the interceptor meets the missile; both go and an explosion grows to 1.5
        Load(0);
        Fire(-6);
        Until(() => Tagged("explosion").Length > 0);
        Assert.Empty(Tagged("playerMissile"));
        Assert.Empty(Tagged("enemyMissile"));
        var explosion = Tagged("explosion").Single();
        Until(() => Tagged("explosion").Length == 0);
        Assert.Equal(1.5f, explosion.transform.localScale.x, 0.001f);

        // hard: the missile gets out of the way; the interceptor explodes at its point, the explosion grows to 3
        Load(1);
        var missile = Fire(-6);
        Until(() => Tagged("enemyMissile").Length > 0);
        // Moved out of every zone before the interceptor reaches it.
        missile.transform.position = new Vector3(8, 4, 0);
        var point = GameObject.Find("enemySpawnerLeft").GetComponent<enemyMissilespawnScript>().getMissileTargetPos();
        Until(() => Tagged("explosion").Length > 0);
        explosion = Tagged("explosion").Single();
        Assert.Equal(point, explosion.transform.position);
        Assert.Empty(Tagged("enemyMissile"));
        // Placed inside the explosion's box so the next frame's trigger check brings them
        // together.
        missile.transform.position = point;   // into the explosion
        Frames(1);
        Assert.Empty(Tagged("playerMissile"));
        Until(() => !Tagged("explosion").Contains(explosion));
        Assert.Equal(3, explosion.transform.localScale.x, 0.001f);
    }

    [Fact]
    public void BuildingsAreBroughtBackWithinTheScreenAndOverlappingOnesNudged()
    {
        Load(0);
        var buildings = Buildings(11, -11, 0, 0);
        // x 11 and -11 are off the 20-wide screen, and the two at 0 overlap. The six other
        // buildings are removed at the end of the first frame.
        Frames(3);
        Assert.InRange(buildings[0].transform.position.x, 2, 10);
        Assert.InRange(buildings[1].transform.position.x, -10, -2);
        Assert.NotEqual(buildings[2].transform.position, buildings[3].transform.position);
    }

    [Fact]
    public void WhenTheTimeRunsOutTheGameIsOverUntilRRetriesAndQQuits()
    {
        Load(0);
        // 600 frames at 1/60 s make up the round's 10 s.
        Frames(600);
        Assert.Equal("GAME OVER", Text("gameOverText"));
        Assert.Equal("R: retry  Q: quit", Text("retryQuitText"));
        Frames(30, KeyCode.D, KeyCode.Mouse0);
        Assert.Equal(0, GameObject.Find("missileSpawn").transform.position.x);
        // Copies of the missile prefab are named missile(Clone).
        Assert.Null(GameObject.Find("missile(Clone)"));
        Assert.False(Frames(1, KeyCode.Q));

        Frames(2, KeyCode.R);
        Assert.Equal("10", Text("timerText"));
        Assert.Equal(10, Tagged("Building").Length);
        // Null means no active object has this name, since Find skips inactive ones.
        Assert.Null(Text("gameOverText"));
    }
}
