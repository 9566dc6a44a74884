/*
 * Runs the map shop the same way as the car shop, but for three maps. It loads coins, the selected
 * map index and a three-character ownership string from PlayerPrefs, and openMaps paints each slot
 * from the parallel arrays. The buy and select methods update that state and save it. Coins share
 * the Coins key with the garage, while map choice and ownership use their own MapSelected and
 * MapsBought keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class LogicMapsScript : MonoBehaviour
{
    /// <summary>
    /// Index i of namesOfMaps, mapPrices, mapsBought and each UI array describes the same map. The
    /// select and buy methods hard-code indices 0 to 2.
    /// </summary>
    public string[] namesOfMaps = new string[] {"Woodlands", "Sandscape", "Snowdrift"};
    public string mapsBought = "100"; //0 - false, 1 - true;
    public int[] mapPrices = new int[] {0, 1000, 2000}; 

    public TMP_Text[] selectButtonsTexts;
    public GameObject[] selectButtons;
    public GameObject[] buyButtons;
    public TMP_Text[] buyButtonsText;
    public TMP_Text coinsText;
    public int coins;
    public TMP_Text changeCoinsObjectText;
    public GameObject changeCoinsObject;
    public int mapSelected;
    public TMP_Text[] namesOfMapsText;
    public GameObject errorMessage;
    public GameObject successMessage;
    public GameObject[] mapsInMenu;
    public Sprite[] mapTextures;



    // Start is called before the first frame update
    void Start()
    {   
        // Time scale is reset so the Invoke in changeCoins, which runs on scaled time, can fire
        // even after a crash left time at 0.
        Time.timeScale = 1f;
        coins = loadCoinsData();
        setCoinsText();
        // Both values must be loaded before openMaps reads them.
        mapSelected = loadMapSelectedData();
        mapsBought = loadMapsBoughtData();
        openMaps();
    }

    // Update is called once per frame
    void Update()
    {
        // Escape closes the error popup first, then the success popup, and only then returns to
        // the main menu.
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
        PlayerPrefs.SetInt("Coins", coins);
    }

    public int loadCoinsData(){
        return PlayerPrefs.GetInt("Coins", 0);
    }

    /// <summary>
    /// Shows the deduction for 1 s, then subtracts and saves; the buy methods check the balance
    /// first. For example, 1500 coins buying the map at index 1 for 1000 leaves 500.
    /// </summary>
    public void changeCoins(int x){
        changeCoinsObjectText.text = "-" + x.ToString();
        changeCoinsObject.SetActive(true);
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

    public void saveMapSelectedData(){
        PlayerPrefs.SetInt("MapSelected", mapSelected);
    }

    public int loadMapSelectedData(){
        return PlayerPrefs.GetInt("MapSelected", 0);
    }

    public void saveMapsBoughtData(){
        PlayerPrefs.SetString("MapsBought", mapsBought);
    }

    public string loadMapsBoughtData(){
        // On a fresh save, only the first, free map is owned.
        return PlayerPrefs.GetString("MapsBought", "100");
    }

    /// <summary>
    /// mapSelected must index selectButtonsTexts, so a saved value above 2 would throw here.
    /// </summary>
    public void openMaps(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[mapSelected].text = "Selected";
        selectButtonsTexts[mapSelected].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);

        for(int i = 0; i < buyButtonsText.Length; i++)
        {
            buyButtonsText[i].text = mapPrices[i].ToString();
            buyButtonsText[i].color = new Color(0f, 0f, 0f);
        }
        for(int i = 0; i < mapsInMenu.Length; i++)
        {
            mapsInMenu[i].GetComponent<Image>().sprite = mapTextures[i];
        }

        for(int i = 0; i < namesOfMapsText.Length; i++)
        {
            namesOfMapsText[i].text = namesOfMaps[i];
        }

        //mygtukai select ir buy pagal tai ar nusipirkta mape (false - 0, true - 1)
        for(int i = 0; i < mapsBought.Length; i++){
            // Owned maps show Select and hide Buy, and unowned maps do the reverse. The loop
            // follows mapsBought.Length, so the string must not outrun the button arrays.
            if(mapsBought[i] == '1'){
                selectButtons[i].SetActive(true);
                buyButtons[i].SetActive(false);
            }else{
                selectButtons[i].SetActive(false);
                buyButtons[i].SetActive(true);
            }
        }

        
    }

    /// <summary>
    /// Each selectMapN clears all labels to red "Select", marks slot N-1 as green "Selected" and
    /// saves N-1 under MapSelected.
    /// </summary>
    public void selectMap1(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[0].text = "Selected";
        selectButtonsTexts[0].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        mapSelected = 0;
        saveMapSelectedData();
    }

    public void selectMap2(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[1].text = "Selected";
        selectButtonsTexts[1].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        mapSelected = 1;
        saveMapSelectedData();
    }

    public void selectMap3(){
        for(int i = 0; i < selectButtonsTexts.Length; i++)
        {
            selectButtonsTexts[i].text = "Select";
            selectButtonsTexts[i].color = new Color(0.5773585f, 0.02941255f, 0.0865129f);
        }

        selectButtonsTexts[2].text = "Selected";
        selectButtonsTexts[2].color = new Color(0.05521531f, 0.5320754f, 0.09053826f);
        mapSelected = 2;
        saveMapSelectedData();
    }

    /// <summary>
    /// Each buyMapN checks coins against the price. On success it marks character N-1 as owned,
    /// swaps the buttons, selects the map, saves ownership, deducts the price and shows the success
    /// popup; otherwise it shows only the error popup.
    /// </summary>
    public void buyMap1(){
        if(coins >= mapPrices[0]){
            mapsBought = "1" + mapsBought.Substring(1);
            buyButtons[0].SetActive(false);
            selectButtons[0].SetActive(true);
            selectMap1();
            saveMapsBoughtData();
            changeCoins(mapPrices[0]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyMap2(){
        if(coins >= mapPrices[1]){
            // Splices index 1: "100" becomes "1" + "1" + "0" = "110".
            mapsBought = mapsBought.Substring(0, 1) + "1" + mapsBought.Substring(2);
            buyButtons[1].SetActive(false);
            selectButtons[1].SetActive(true);
            selectMap2();
            saveMapsBoughtData();
            changeCoins(mapPrices[1]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void buyMap3(){
        if(coins >= mapPrices[2]){
            // Keeps the first two characters and sets the last one; for example, "110" becomes
            // "111".
            mapsBought = mapsBought.Substring(0, 2) + "1";
            buyButtons[2].SetActive(false);
            selectButtons[2].SetActive(true);
            selectMap3();
            saveMapsBoughtData();
            changeCoins(mapPrices[2]);
            successMessage.SetActive(true);
        }else{
            errorMessage.SetActive(true);
        }
    }

    public void closeErrorMessage(){
        errorMessage.SetActive(false);
    }

    public void closeSuccessMessage(){
        successMessage.SetActive(false);
    }
}
