// The five scenes, built in code on the stand-in engine in stubs/ (in Unity they are scene files),
// with blank named sprites for the art.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code and fills in the fields of the game's scripts.
/// SceneManager.LoadPending runs a builder and only then starts the scripts, so every field set
/// here is in place before any Start runs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// In the order of LogicGarageScript.carNames, which the saved car index points into.
    /// </summary>
    static readonly Sprite[] cars = new LogicGarageScript().carNames.Select(name => new Sprite(name)).ToArray();
    /// <summary>
    /// In the order of LogicMapsScript.namesOfMaps, which the saved map index points into.
    /// </summary>
    static readonly Sprite[] maps = new LogicMapsScript().namesOfMaps.Select(name => new Sprite(name)).ToArray();
    /// <summary>
    /// Range(1, 4) counts 1 to 4, so the sprites are Traffic1 to Traffic4.
    /// </summary>
    static readonly Sprite[] traffic = Enumerable.Range(1, 4).Select(i => new Sprite("Traffic" + i)).ToArray();

    public static void Register()
    {
        SceneManager.Register("MainMenuScene", () => new GameObject("MainMenu").AddComponent<ChangeSceneScript>());
        SceneManager.Register("DrivingScene", Driving);
        SceneManager.Register("GarageScene", Garage);
        SceneManager.Register("MapsScene", Maps);
        SceneManager.Register("HowToPlayScene", HowToPlay);
    }

    static void Driving()
    {
        // The tag lets GameObject.FindGameObjectWithTag("Logic") reach this object; the Logic
        // objects of the other scenes keep "Untagged".
        LogicScript logic = new GameObject("Logic") { tag = "Logic" }.AddComponent<LogicScript>();
        logic.speedText = Text("SpeedText");
        logic.speedometerHand = new GameObject("SpeedometerHand");
        logic.scoreText = Text("ScoreText", "Score: 0");
        logic.coinsText = Text("CoinsText");
        logic.personalBestText = Text("PersonalBestText");
        logic.addScoreObjectText = Popup("AddScore");
        // The popup object and its text are one object, so setting either active shows the text.
        logic.addScoreObject = logic.addScoreObjectText.gameObject;
        logic.gamePausedScreen = Popup("GamePausedScreen", "Paused").gameObject;
        logic.gameOverScreen = Popup("GameOverScreen", "Game over").gameObject;
        logic.addCoinsObjectText = Popup("AddCoins");
        logic.addCoinsObject = logic.addCoinsObjectText.gameObject;

        GameObject road = new GameObject("Road");
        road.AddComponent<MoveRoad>();
        RepeatRoad repeat = road.AddComponent<RepeatRoad>();
        repeat.mapTextures = maps;
        // The three tiles are children of the road, so moving the road moves them all.
        repeat.mapObject = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject tile = new GameObject("RoadTile" + (i + 1), road);
            // The tiles stack upward 85.57994 apart, at y 0, 85.58 and 171.16.
            tile.transform.position = new Vector3(0, i * 85.57994f, 0);
            tile.AddComponent<SpriteRenderer>();
            return tile;
        }).ToArray();

        // Kept out of SceneManager.objects as a prefab, so frames never update or collide it. Its
        // ScoreCollider child inherits inScene false. Only copies from Instantiate take part, and
        // each copy carries the child and these field values.
        GameObject carToDodge = new GameObject("CarToDodge", inScene: false);
        carToDodge.AddComponent<SpriteRenderer>();
        carToDodge.AddComponent<CapsuleCollider2D>().size = new Vector2(7.6f, 16f);
        carToDodge.AddComponent<CarToDodgeMove>().carsToDodge = traffic;
        // As a child it shares the car's root, so Physics never pairs it with the car's own
        // capsule.
        GameObject scoreCollider = new GameObject("ScoreCollider", carToDodge);
        Collider2D trigger = scoreCollider.AddComponent<Collider2D>();
        trigger.isTrigger = true;
        // Spans all three lanes, so a car in any other lane scores as it passes the player.
        trigger.size = new Vector2(80, 1);
        // The trigger is a plain Collider2D with isTrigger set, so an overlap sends
        // OnTriggerEnter2D rather than OnCollisionEnter2D.
        scoreCollider.AddComponent<ScoreColliderScript>();
        GameObject spawner = new GameObject("CarSpawner");
        spawner.transform.position = new Vector3(0, 60, 0);
        spawner.AddComponent<CarSpawn>().carToDodge = carToDodge;

        GameObject player = new GameObject("PlayerCar") { layer = 3 };
        player.transform.position = new Vector3(0, -25, 0);
        player.AddComponent<SpriteRenderer>();
        // This collider keeps size zero, so it counts as touching a traffic car when its centre
        // lies within 3.8 across and 8 along the car's box. It touches a score trigger within 40
        // across and 0.5 along.
        player.AddComponent<CapsuleCollider2D>();
        CarScript car = player.AddComponent<CarScript>();
        // Physics tests a pair only if one root has a body, and traffic copies have none. So only
        // pairs with the player are checked.
        car.rb = player.AddComponent<Rigidbody2D>();
        car.carTextures = cars;
    }

    static void Garage()
    {
        LogicGarageScript garage = new GameObject("Logic").AddComponent<LogicGarageScript>();
        garage.coinsText = Text("CoinsText");
        (garage.carNamesText, garage.carsInGarage, garage.selectButtonsTexts, garage.buyButtonsText) = Shop("Car", cars.Length);
        // Each select button is the object holding its text, so hiding the button hides the text.
        garage.selectButtons = garage.selectButtonsTexts.Select(text => text.gameObject).ToArray();
        garage.buyButtons = garage.buyButtonsText.Select(text => text.gameObject).ToArray();
        garage.changeCoinsObjectText = Popup("ChangeCoins");
        garage.changeCoinsObject = garage.changeCoinsObjectText.gameObject;
        garage.errorMessage = Popup("ErrorMessage", "Not enough coins").gameObject;
        garage.successMessage = Popup("SuccessMessage", "Car bought").gameObject;
        garage.carTextures = cars;
    }

    static void Maps()
    {
        LogicMapsScript shop = new GameObject("Logic").AddComponent<LogicMapsScript>();
        shop.coinsText = Text("CoinsText");
        (shop.namesOfMapsText, shop.mapsInMenu, shop.selectButtonsTexts, shop.buyButtonsText) = Shop("Map", maps.Length);
        shop.selectButtons = shop.selectButtonsTexts.Select(text => text.gameObject).ToArray();
        shop.buyButtons = shop.buyButtonsText.Select(text => text.gameObject).ToArray();
        shop.changeCoinsObjectText = Popup("ChangeCoins");
        shop.changeCoinsObject = shop.changeCoinsObjectText.gameObject;
        shop.errorMessage = Popup("ErrorMessage", "Not enough coins").gameObject;
        shop.successMessage = Popup("SuccessMessage", "Map bought").gameObject;
        shop.mapTextures = maps;
    }

    static void HowToPlay()
    {
        LogicHowToPlayScript howToPlay = new GameObject("Logic").AddComponent<LogicHowToPlayScript>();
        howToPlay.reassuranceMessage = Popup("ReassuranceMessage", "Delete all progress?").gameObject;
    }

    /// <summary>
    /// For each item: its name text, its image, and its select and buy buttons, each holding its
    /// text.
    /// </summary>
    static (TMP_Text[] names, GameObject[] images, TMP_Text[] select, TMP_Text[] buy) Shop(string item, int count)
    {
        // Every array has count entries; a count of zero gives four empty arrays.
        var shop = (names: new TMP_Text[count], images: new GameObject[count], select: new TMP_Text[count], buy: new TMP_Text[count]);
        for (int i = 0; i < count; i++)
        {
            // Names count from 1, so item 0 of the cars is CarName1, CarImage1, SelectButton1 and
            // BuyButton1.
            shop.names[i] = Text($"{item}Name{i + 1}");
            shop.images[i] = new GameObject($"{item}Image{i + 1}");
            shop.images[i].AddComponent<Image>();
            shop.select[i] = Text($"SelectButton{i + 1}");
            shop.buy[i] = Text($"BuyButton{i + 1}");
        }
        return shop;
    }

    static TMP_Text Text(string name, string text = "")
    {
        // Each text is its own root object, added to the open scene.
        TMP_Text component = new GameObject(name).AddComponent<TMP_Text>();
        component.text = text;
        return component;
    }

    /// <summary>
    /// A text that starts hidden.
    /// </summary>
    static TMP_Text Popup(string name, string text = "")
    {
        TMP_Text component = Text(name, text);
        // An inactive object is skipped by Update, Find, FindGameObjectWithTag and the show
        // command until a script sets it active.
        component.gameObject.SetActive(false);
        return component;
    }
}
