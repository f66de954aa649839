using UnityEngine;

public class StoreManager {

    /// <summary>Adds to the coin wallet kept in PlayerPrefs; with save the prefs are written at once.</summary>
    public static void AddCoins(int coins, bool save)
    {
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + coins);
        if (save)
            PlayerPrefs.Save();
    }
}
