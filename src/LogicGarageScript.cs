/*
 * Runs the car shop. It reads the coin balance, the selected car index and the ownership string
 * from PlayerPrefs, then openGarage draws every slot from the parallel per-car arrays. Buying
 * checks the balance, flips that car's character in the ownership string, selects the car and
 * deducts the price through changeCoins, and each step writes straight back to PlayerPrefs.
 * Selecting only repaints the button labels and saves the index. Escape closes an open popup
 * before leaving for the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class LogicGarageScript : MonoBehaviour
{
    /// <summary>
    /// These are parallel per-car tables: index i of carNames, carPrices, carsBought and every
    /// button, label and sprite array refers to the same car. The eight buy and select methods
    /// hard-code indices 0 to 7.
    /// </summary>
    public string[] carNames = new string[] {"Savaro", "Aspen", "Lorien", "Ventura", "Camden", "Monarch", "Havok", "Rivaro"};
    /// <summary>
    /// Holds one character per car, and its positions must stay aligned with the arrays. The buy
    /// methods rebuild it with Substring, which throws if the string is shorter than the slice they
    /// take.
    /// </summary>
    public string carsBought = "10000000"; //0 - false, 1 - true;
    public int[] carPrices = new int[] {0, 100, 2500, 10000, 50000, 250000, 1000000, 5000000};

    public TMP_Text[] selectButtonsTexts;
    public GameObject[] selectButtons;
    public GameObject[] buyButtons;
    public TMP_Text[] buyButtonsText;
    public TMP_Text coinsText;
    /// <summary>
    /// This is the cached balance; changeCoins keeps it in step with the saved Coins key.
    /// </summary>
    public int coins;
    public TMP_Text changeCoinsObjectText;
    public GameObject changeCoinsObject;
    /// <summary>
    /// Marks the selected slot and is saved under CarSelected, the same key CarScript reads to
    /// choose the car in play.
    /// </summary>
    public int carSelected;
    public TMP_Text[] carNamesText;
    public GameObject errorMessage;
    public GameObject successMessage;
    public GameObject[] carsInGarage;
    public Sprite[] carTextures;



    // Start is called before the first frame update
    void Start()
    {   
        // Time scale is reset because the driving scene sets it to 0 on a crash. Invoke in
        // changeCoins runs on scaled time, so without this reset the coin popup would never hide.
        Time.timeScale = 1f;
        coins = loadCoinsData();
        setCoinsText();
        // carSelected and carsBought must both be loaded before openGarage, which reads them.
        carSelected = loadCarSelectedData();
        carsBought = loadCarsBoughtData();
        openGarage();
    }

    // Update is called once per frame
    void Update()
    {
        // Escape dismisses popups first, the error before the success popup, and leaves the scene
        // only when neither is open.
        if(Input.GetKeyDown(KeyCode.Escape)){
            if(errorMessage.activeSelf){
                closeErrorMessage();
            }else if(successMessage.activeSelf){
                closeSuccessMessage();
            }else{
                changeToMainMenuScene();
            }
               
        }
    }

    public void changeToMainMenuScene()
    {
        SceneManager.LoadScene("MainMenuScene");
    }

    public void saveCoinsData(){
        // Coins is the same key LogicMapsScript reads and writes, so both shops share one balance.
        PlayerPrefs.SetInt("Coins", coins);
    }

    public int loadCoinsData(){
        return PlayerPrefs.GetInt("Coins", 0);
    }

    /// <summary>
    /// Only subtracts; the buy methods check coins &gt;= x beforehand. For example, 3000 coins
    /// buying the 2500 car shows "-2500" for 1 s and leaves 500, which is saved at once.
    /// </summary>
    public void changeCoins(int x){
        changeCoinsObjectText.text = "-" + x.ToString();
        changeCoinsObject.SetActive(true);
        // Invoke looks the method up by name, so this string must match removeChangeCoinsText
        // exactly.
        Invoke("removeChangeCoinsText", 1);
        coins -= x;
        setCoinsText();
        saveCoinsData();
    }
    public void removeChangeCoinsText(){
        changeCoinsObject.SetActive(false);
    }

    public void setCoinsText(){
        coinsText.text = coins.ToString();
    }

    public void saveCarSelectedData(){
        PlayerPrefs.SetInt("CarSelected", carSelected);
    }

    public int loadCarSelectedData(){
        return PlayerPrefs.GetInt("CarSelected", 0);
    }

    public void saveCarsBoughtData(){
        PlayerPrefs.SetString("CarsBought", carsBought);
    }

    public string loadCarsBoughtData(){
        // The default means only the first, free car is owned on a fresh save.
        return PlayerPrefs.GetString("CarsBought", "10000000");
    }

    /// <summary>
    /// Rebuilds the whole garage view from the current state. carSelected must be a valid index
    /// into selectButtonsTexts, or the lookup below throws.
    /// </summary>
    public void openGarage(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            // Every select label is first reset to red "Select", so only one ends up as green
            // "Selected".
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[carSelected].text = "Selected";
        selectButtonsTexts[carSelected].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);

        for(int i = 0; i < buyButtonsText.Length; i++)
        {
            buyButtonsText[i].text = carPrices[i].ToString();
            buyButtonsText[i].color = new Color(0f, 0f, 0f);
        }
        for(int i = 0; i < carsInGarage.Length; i++)
        {
            carsInGarage[i].GetComponent<Image>().sprite = carTextures[i];
        }

        for(int i = 0; i < carNamesText.Length; i++)
        {
            carNamesText[i].text = carNames[i];
        }

        // The loop runs over the ownership string, so it must not be longer than selectButtons and
        // buyButtons. Owned cars show Select and unowned cars show Buy.
        for(int i = 0; i < carsBought.Length; i++){
            if(carsBought[i] == '1'){
                selectButtons[i].SetActive(true);
                buyButtons[i].SetActive(false);
            }else{
                selectButtons[i].SetActive(false);
                buyButtons[i].SetActive(true);
            }
        }

        
    }

    /// <summary>
    /// Each selectCarN does the same with index N-1: it clears all labels, marks slot N-1 and
    /// stores and saves the index.
    /// </summary>
    public void selectCar1(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[0].text = "Selected";
        selectButtonsTexts[0].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        carSelected = 0;
        saveCarSelectedData();
    }

    public void selectCar2(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[1].text = "Selected";
        selectButtonsTexts[1].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        carSelected = 1;
        saveCarSelectedData();
    }

    public void selectCar3(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[2].text = "Selected";
        selectButtonsTexts[2].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        carSelected = 2;
        saveCarSelectedData();
    }

    public void selectCar4(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[3].text = "Selected";
        selectButtonsTexts[3].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        carSelected = 3;
        saveCarSelectedData();
    }

    public void selectCar5(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[4].text = "Selected";
        selectButtonsTexts[4].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        carSelected = 4;
        saveCarSelectedData();
    }

    public void selectCar6(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[5].text = "Selected";
        selectButtonsTexts[5].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        carSelected = 5;
        saveCarSelectedData();
    }

    public void selectCar7(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[6].text = "Selected";
        selectButtonsTexts[6].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        carSelected = 6;
        saveCarSelectedData();
    }

    public void selectCar8(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[7].text = "Selected";
        selectButtonsTexts[7].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        carSelected = 7;
        saveCarSelectedData();
    }

    /// <summary>
    /// Each buyCarN checks the balance and then sets character N-1 of carsBought to '1'. It swaps
    /// Buy for Select, selects the car, saves ownership, deducts the price and shows the success
    /// popup. If coins fall short, only the error popup appears and nothing is saved.
    /// </summary>
    public void buyCar1(){
        if(coins >= carPrices[0]){
            // Replaces the first character and keeps the rest; for example, "00000000" becomes
            // "10000000".
            carsBought = "1" + carsBought.Substring(1);
            buyButtons[0].SetActive(false);
            selectButtons[0].SetActive(true);
            selectCar1();
            saveCarsBoughtData();
            changeCoins(carPrices[0]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyCar2(){
        if(coins >= carPrices[1]){
            carsBought = carsBought.Substring(0, 1) + "1" + carsBought.Substring(2);
            buyButtons[1].SetActive(false);
            selectButtons[1].SetActive(true);
            selectCar2();
            saveCarsBoughtData();
            changeCoins(carPrices[1]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyCar3(){
        if(coins >= carPrices[2]){
            // Splices index 2: "11000000" gives "11" + "1" + "00000" = "11100000".
            carsBought = carsBought.Substring(0, 2) + "1" + carsBought.Substring(3);
            buyButtons[2].SetActive(false);
            selectButtons[2].SetActive(true);
            selectCar3();
            saveCarsBoughtData();
            changeCoins(carPrices[2]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyCar4(){
        if(coins >= carPrices[3]){
            carsBought = carsBought.Substring(0, 3) + "1" + carsBought.Substring(4);
            buyButtons[3].SetActive(false);
            selectButtons[3].SetActive(true);
            selectCar4();
            saveCarsBoughtData();
            changeCoins(carPrices[3]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyCar5(){
        if(coins >= carPrices[4]){
            carsBought = carsBought.Substring(0, 4) + "1" + carsBought.Substring(5);
            buyButtons[4].SetActive(false);
            selectButtons[4].SetActive(true);
            selectCar5();
            saveCarsBoughtData();
            changeCoins(carPrices[4]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyCar6(){
        if(coins >= carPrices[5]){
            carsBought = carsBought.Substring(0, 5) + "1" + carsBought.Substring(6);
            buyButtons[5].SetActive(false);
            selectButtons[5].SetActive(true);
            selectCar6();
            saveCarsBoughtData();
            changeCoins(carPrices[5]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyCar7(){
        if(coins >= carPrices[6]){
            carsBought = carsBought.Substring(0, 6) + "1" + carsBought.Substring(7);
            buyButtons[6].SetActive(false);
            selectButtons[6].SetActive(true);
            selectCar7();
            saveCarsBoughtData();
            changeCoins(carPrices[6]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyCar8(){
        if(coins >= carPrices[7]){
            // Keeps the first seven characters and appends "1", so the result is eight characters
            // long; for example, "11100000" becomes "11100001".
            carsBought = carsBought.Substring(0, 7) + "1";
            buyButtons[7].SetActive(false);
            selectButtons[7].SetActive(true);
            selectCar8();
            saveCarsBoughtData();
            changeCoins(carPrices[7]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    /// <summary>
    /// Update also calls this when Escape is pressed while the popup is open.
    /// </summary>
    public void closeErrorMessage(){
        errorMessage.SetActive(false);
    }
    
    public void closeSuccessMessage(){
        successMessage.SetActive(false);
    }
}
