// One test for each job of the game, driven through host/'s scenes and commands. The stand-in
// engine keeps its state in statics, so the tests run one at a time.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so the constructor below resets shared state before
/// every test, and each test starts at the main menu unless it clicks elsewhere.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The program under test, driven one command string at a time. Its output goes to
    /// TextWriter.Null because the tests read scene objects directly.
    /// </summary>
    readonly Program game;

    /// <summary>
    /// PlayerPrefs and Time.timeScale outlive a test. A crash leaves timeScale at 0, so without
    /// this reset later tests would never advance, and coins or purchases would carry over.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        game = new Program(TextWriter.Null);
    }

    /// <summary>
    /// Runs the commands in order through the game, e.g. "hold A 0.2" or "click buyCar2".
    /// </summary>
    void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            game.Command(command);
        }
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static string Text(string name) => Get<TMP_Text>(name).text;

    /// <summary>
    /// An object counts as hidden when Find cannot return it, which is how screens and popups are
    /// checked.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    static Transform Player => GameObject.Find("PlayerCar").transform;

    static float RoadY => GameObject.Find("Road").transform.position.y;

    /// <summary>
    /// The traffic cars, without CarSpawn's reference car, which it keeps at z = 10.
    /// </summary>
    static List<GameObject> Traffic() => SceneManager.objects.Where(o => o.name == "CarToDodge" && o.transform.position.z == 0).ToList();

    /// <summary>
    /// Puts the player beside the road, out of every lane, where a test is not about traffic.
    /// </summary>
    static void OffRoad() => Player.position = new Vector3(40, -25, 0);

    /// <summary>
    /// Waits for the next car to spawn and puts the player in its lane, or in another one.
    /// </summary>
    void NextCar(bool sameLane)
    {
        // Snapshot of the cars already on the road, so the new car is found by set difference.
        List<GameObject> before = Traffic();
        GameObject car;
        // Polls in 0.02 s steps until a car not in the snapshot appears.
        while ((car = Traffic().Except(before).FirstOrDefault()) == null)
        {
            Do("wait 0.02");
        }
        float lane = car.transform.position.x;
        // In another lane, a car at x = 0 sends the player to 15, and one at -15 or 15 sends it to
        // 0, all at y = -25.
        Player.position = new Vector3(sameLane ? lane : lane == 0 ? 15 : 0, -25, 0);
    }

    void Crash()
    {
        // Puts the player in the lane of the next car, then waits until the game-over screen
        // appears.
        NextCar(sameLane: true);
        while (!Shown("GameOverScreen"))
        {
            Do("wait 0.02");
        }
    }

    [Fact]
    public void MenuOpensEachSceneWhichGoBackOnEscapeAndQuitEndsTheProgramKeepingProgress()
    {
        // Each menu button with the scene it should load; Escape must lead back to the menu from
        // each.
        foreach ((string button, string scene) in new[] { ("changeToGarageScene", "GarageScene"), ("changeToMapsScene", "MapsScene"), ("changeToHowToPlayScene", "HowToPlayScene") })
        {
            Do("click " + button);
            Assert.Equal(scene, SceneManager.loaded);
            Do("press Escape");
            Assert.Equal("MainMenuScene", SceneManager.loaded);
        }
        Do("click changeToDrivingScene");
        Assert.Equal("DrivingScene", SceneManager.loaded);

        // PlayerPrefs file for Program.Run, one tab-separated type, key and value per line.
        string prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, "int\tCoins\t150\n");
        // The first run buys car 2 for 100 of the 150 coins. The second run reads the same file,
        // so "50" and SelectButton2 prove the purchase was saved.
        Program.Run(new StringReader("click changeToGarageScene\nclick buyCar2\n"), TextWriter.Null, prefs);
        StringWriter output = new StringWriter();
        Program.Run(new StringReader("click changeToGarageScene\nshow\nclick changeToMainMenuScene\nclick quitGame\nshow\n"), output, prefs);
        File.Delete(prefs);
        Assert.Contains("CoinsText (0, 0, 0) \"50\"", output.ToString());
        Assert.Contains("SelectButton2", output.ToString());
        // No menu in the output means the show after quitGame listed nothing.
        Assert.DoesNotContain("MainMenuScene", output.ToString());
    }

    [Fact]
    public void SteeringMovesEachWayWithinTheBoundsAndBothKeysCancel()
    {
        Do("click changeToDrivingScene", "hold A 0.2");
        Assert.True(Player.position.x < -5);
        // Left and right together give zero horizontal velocity.
        Do("hold A+RightArrow 0.1");
        Assert.Equal(0, Get<Rigidbody2D>("PlayerCar").velocity.x);
        // A second of D reaches the right bound, 17.75 to 18.55, where velocity is zeroed;
        // LeftArrow mirrors it on the left.
        Do("hold D 1");
        Assert.InRange(Player.position.x, 17.75f, 18.55f);
        Assert.Equal(0, Get<Rigidbody2D>("PlayerCar").velocity.x);
        Do("hold LeftArrow 1");
        Assert.InRange(Player.position.x, -18.55f, -17.75f);
        // From the left bound, the right key still moves the car inward.
        Do("hold RightArrow 0.1");
        Assert.True(Player.position.x > -17.75f);
    }

    [Fact]
    public void CarSelectedInTheGarageIsDrivenWithItsSpriteAndCollider()
    {
        PlayerPrefs.SetInt("Coins", 3000);
        // The first Escape closes the purchase message and the second returns to the menu.
        Do("click changeToGarageScene", "click buyCar3", "press Escape", "press Escape", "click changeToDrivingScene");
        Assert.Equal("Lorien", Get<SpriteRenderer>("PlayerCar").sprite.name);
        CapsuleCollider2D collider = Get<CapsuleCollider2D>("PlayerCar");
        // Compares the collider's vertical offset and its width and height against the values for
        // car 3.
        Assert.Equal((0.7f, 7.6f, 15.2f), (collider.offset.y, collider.size.x, collider.size.y));
    }

    [Fact]
    public void SpeedRisesAndFallsWithinItsBoundsAndTheFloorRisesOverTime()
    {
        Do("click changeToDrivingScene");
        OffRoad();
        // A second of W raises the speed to 35. The hand's angle is the speed over 1.22, negated:
        // -35 / 1.22 ≈ -28.7 degrees.
        Do("hold W 1");
        Assert.Equal(35, Get<LogicScript>("Logic").speed);
        Assert.Equal("35", Text("SpeedText"));
        Assert.Equal(-35 / 1.22f, GameObject.Find("SpeedometerHand").transform.rotation.eulerAngles.z, 3);
        // Up and down held together leave the speed alone, and braking for 1.5 s brings it to 20.
        Do("hold UpArrow+S 0.5", "hold DownArrow 1.5");
        Assert.Equal("20", Text("SpeedText"));
        Do("hold S 1");
        // 11 is the floor reached after a further second of braking; per the test name it has
        // risen by this point.
        Assert.Equal("11", Text("SpeedText"));
        // Starts one below 260, so a second of acceleration has to stop at the upper bound of 260.
        Get<MoveRoad>("Road").moveSpeed = 259;
        Do("hold W 1");
        Assert.Equal("260", Text("SpeedText"));
    }

    [Fact]
    public void RoadLoopsAndShowsTheSelectedMap()
    {
        // Map 2 costs 1000, so these coins are exactly enough.
        PlayerPrefs.SetInt("Coins", 1000);
        Do("click changeToMapsScene", "click buyMap2", "press Escape", "press Escape", "click changeToDrivingScene");
        OffRoad();
        Assert.All(Get<RepeatRoad>("Road").mapObject, tile => Assert.Equal("Sandscape", tile.GetComponent<SpriteRenderer>().sprite.name));
        // After 3.4 s the road has scrolled down to about -85. A tenth of a second later it is
        // back near 0, which shows it looped.
        Do("wait 3.4");
        Assert.InRange(RoadY, -85.58f, -84);
        Do("wait 0.1");
        Assert.InRange(RoadY, -3, 0);
    }

    [Fact]
    public void TrafficSpawnsInTheThreeLanesAsOftenAsTheSpeedAsksAndGoesAfterItsLifetime()
    {
        Do("click changeToDrivingScene");
        OffRoad();
        Dictionary<GameObject, int> born = new Dictionary<GameObject, int>(), died = new Dictionary<GameObject, int>();
        // Each frame is 0.02 s. The first 250 frames (5 s) run at the starting speed, and the rest
        // hold W so the speed rises.
        for (int frame = 1; frame <= 1500; frame++)
        {
            Do(frame <= 250 ? "wait 0.02" : "hold W 0.02");
            List<GameObject> cars = Traffic();
            // Records the first frame each car was seen, and then the first frame it was gone.
            cars.Where(car => !born.ContainsKey(car)).ToList().ForEach(car => born[car] = frame);
            born.Keys.Where(car => !cars.Contains(car) && !died.ContainsKey(car)).ToList().ForEach(car => died[car] = frame);
        }
        int[] births = born.Values.OrderBy(frame => frame).ToArray();
        // At the starting speed, cars spawn 100 to 103 frames (about 2 s) apart, and the first car
        // lives 124 to 127 frames (about 2.5 s). At the end, births are under 40 frames apart.
        Assert.InRange(births[1] - births[0], 100, 103);
        Assert.InRange(died[born.First().Key] - births[0], 124, 127);
        Assert.True(births[^1] - births[^2] < 40);
        Assert.Equal(new float[] { -15, 0, 15 }, born.Keys.Select(car => car.transform.position.x).Distinct().OrderBy(x => x));
    }

    [Fact]
    public void CarPassedInAnotherLaneAddsTheSpeedToTheScoreWithAPopupThatHides()
    {
        Do("click changeToDrivingScene");
        NextCar(sameLane: false);
        // Once the car is passed, the score rises by the speed at that moment, 25 here, and the
        // popup shows "+25" until 0.5 s later.
        Do("wait 1.6");
        Assert.Equal("Score: 25", Text("ScoreText"));
        Assert.Equal("+25", Text("AddScore"));
        Do("wait 0.5");
        Assert.False(Shown("AddScore"));
        Assert.False(Shown("GameOverScreen"));
    }

    [Fact]
    public void CrashStopsTimeAddsCoinsAndKeepsTheHigherPersonalBest()
    {
        PlayerPrefs.SetInt("Coins", 5);
        PlayerPrefs.SetInt("PersonalBest", 10);
        Do("click changeToDrivingScene");
        // Passing one car first gives a score of 25, which beats the stored best of 10.
        NextCar(sameLane: false);
        Crash();
        Assert.Equal(0, Time.timeScale);
        // Two coins are awarded for the run: 5 + 2 = 7, shown and saved.
        Assert.Equal(("+2", "7", 7), (Text("AddCoins"), Text("CoinsText"), PlayerPrefs.GetInt("Coins", 0)));
        Assert.Equal(("New Personal Best: 25", 25), (Text("PersonalBestText"), PlayerPrefs.GetInt("PersonalBest", 0)));

        // Space restarts: the score resets and time runs again.
        Do("press Space");
        Assert.Equal(("Score: 0", 1f), (Text("ScoreText"), Time.timeScale));
        Crash();
        // The second run cannot beat 25, so the best is kept and shown without "New".
        Assert.Equal(("Personal Best: 25", 25), (Text("PersonalBestText"), PlayerPrefs.GetInt("PersonalBest", 0)));
    }

    [Fact]
    public void EscapePausesAndResumesAndAfterACrashGoesToTheMenu()
    {
        Do("click changeToDrivingScene");
        OffRoad();
        // While paused the road stays still for a whole second; Escape again resumes it.
        Do("press Escape");
        float y = RoadY;
        Do("wait 1");
        Assert.Equal(y, RoadY);
        Assert.True(Shown("GamePausedScreen"));
        Do("press Escape", "wait 0.1");
        Assert.True(RoadY < y);
        Assert.False(Shown("GamePausedScreen"));
        // The gameContinue button resumes as well and restores timeScale to 1.
        Do("press Escape", "click gameContinue");
        Assert.False(Shown("GamePausedScreen"));
        Assert.Equal(1, Time.timeScale);

        Crash();
        // After a crash, Escape leaves for the menu instead of pausing.
        Do("press Escape");
        Assert.Equal("MainMenuScene", SceneManager.loaded);
    }

    [Fact]
    public void GarageBuysOnlyWithEnoughCoinsSavesItAndSelects()
    {
        PlayerPrefs.SetInt("Coins", 150);
        // 150 coins cannot buy car 3, so the error shows and coins and purchases stay unchanged.
        Do("click changeToGarageScene", "click buyCar3");
        Assert.True(Shown("ErrorMessage"));
        // CarsBought holds one character per car, '1' meaning owned, so buying car 2 turns
        // "10000000" into "11000000".
        Assert.Equal(("150", "10000000"), (Text("CoinsText"), PlayerPrefs.GetString("CarsBought", "10000000")));
        Do("press Escape");
        Assert.False(Shown("ErrorMessage"));

        Do("click buyCar2");
        // CarSelected is zero-based, so car 2 is 1. Coins fall from 150 to 50, shown as "-100"
        // until about a second later.
        Assert.Equal(("50", 50, "11000000", 1), (Text("CoinsText"), PlayerPrefs.GetInt("Coins", 0), PlayerPrefs.GetString("CarsBought", ""), PlayerPrefs.GetInt("CarSelected", 0)));
        Assert.Equal(("-100", "Selected", "Select"), (Text("ChangeCoins"), Text("SelectButton2"), Text("SelectButton1")));
        Assert.True(Shown("SuccessMessage") && !Shown("BuyButton2"));
        Do("wait 1");
        Assert.False(Shown("ChangeCoins"));

        Do("click selectCar1");
        Assert.Equal(0, PlayerPrefs.GetInt("CarSelected", -1));
        // The first Escape stays in the garage and the second goes to the menu.
        Do("press Escape");
        Assert.Equal("GarageScene", SceneManager.loaded);
        Do("press Escape");
        Assert.Equal("MainMenuScene", SceneManager.loaded);
    }

    [Fact]
    public void MapsBuyOnlyWithEnoughCoinsAndSelect()
    {
        PlayerPrefs.SetInt("Coins", 1500);
        Do("click changeToMapsScene", "click buyMap3");
        Assert.True(Shown("ErrorMessage"));
        // With 1500 coins map 3 fails but map 2 succeeds, leaving 500. MapsBought then reads
        // "110".
        Do("press Escape", "click buyMap2");
        Assert.Equal(("500", "110", 1), (Text("CoinsText"), PlayerPrefs.GetString("MapsBought", ""), PlayerPrefs.GetInt("MapSelected", 0)));
        Do("click selectMap1");
        Assert.Equal((0, "Selected"), (PlayerPrefs.GetInt("MapSelected", -1), Text("SelectButton1")));
    }

    [Fact]
    public void HowToPlayCancelKeepsProgressAndDeleteWipesIt()
    {
        PlayerPrefs.SetInt("Coins", 50);
        // checkDecision asks for confirmation, and Escape or cancelDeletingData closes it with
        // coins kept.
        Do("click changeToHowToPlayScene", "click checkDecision");
        Assert.True(Shown("ReassuranceMessage"));
        Do("press Escape");
        Assert.False(Shown("ReassuranceMessage"));
        Do("click checkDecision", "click cancelDeletingData");
        Assert.Equal(("HowToPlayScene", 50), (SceneManager.loaded, PlayerPrefs.GetInt("Coins", 0)));
        Do("click checkDecision", "click deleteData");
        // Delete wipes every key, so Coins returns its default of -1, and the game goes back to
        // the menu.
        Assert.Equal(("MainMenuScene", -1), (SceneManager.loaded, PlayerPrefs.GetInt("Coins", -1)));
    }
}
