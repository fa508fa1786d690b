/*
 * Keeps the game's saved settings and progress in Unity PlayerPrefs under fixed string keys;
 * per-item keys append a slot index or a level name. Getters fall back to defaults, -1 or 0 when a
 * key is missing. The Reset, Locked and stop-reach setters only create missing keys or raise
 * values, so a startup routine can call them every run without wiping progress. Some calls depend
 * on an earlier one: SetBusPrices needs ResetBusPrice first, and isOneOffPresentGot needs
 * setOneOffPresentGotVariable.
 */
using UnityEngine;

public static class PlayerPrefManager
{
    /*
     * Language 
     */
    public static void CheckLanguage()
    {
        // The enum name of the device language, for example "Japanese"; it replaces whatever
        // SetLanguage stored before.
        string language = Application.systemLanguage.ToString();
        if (language != null)
        {
            PlayerPrefs.SetString("Language", language);
        }
        else
        {
            PlayerPrefs.SetString("Language", "Unknown");
        }
    }

    public static string GetLanguage()
    {
        if (PlayerPrefs.HasKey("Language"))
            return PlayerPrefs.GetString("Language");
        else
            return "Unknown";
    }

    public static void SetLanguage(string language)
    {
        PlayerPrefs.SetString("Language", language);
    }

    /*
     * sound
     */
    public static bool CheckSound()
    {
        if (PlayerPrefs.HasKey("sound"))
        {
            // Any stored value other than "on" counts as off.
            if (PlayerPrefs.GetString("sound") == "on")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // The first call stores "on" and unpauses audio; later calls only read the key and
            // leave AudioListener untouched.
            PlayerPrefs.SetString("sound", "on");
            AudioListener.pause = false;
            return true;
        }
    }

    public static void SetSoundOn(bool what)
    {
        if (what == true)
        {
            PlayerPrefs.SetString("sound", "on");
            // AudioListener.pause mutes all audio globally, so the setting takes effect at once as
            // well as being saved.
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
            PlayerPrefs.SetString("sound", "off");
        }
    }

    /*
     * control method
     */
    public static void SetControl(string tool)
    {
        PlayerPrefs.SetString("Control", tool);
    }

    public static string GetControl()
    {
        if (PlayerPrefs.HasKey("Control"))
            return PlayerPrefs.GetString("Control");
        else
            return "Phone";
    }



    /*
     * bus selection related settings
     */

    public static void SetBusUsed(string busName)
    {
        PlayerPrefs.SetString("busName", busName);
    }

    public static string GetBusUsedName()
    {
        if (PlayerPrefs.HasKey("busName"))
        {
            return PlayerPrefs.GetString("busName");
        }
        else
        {
            return "QbusVictoryTwoBodySelect5c";
        }
    }

    public static void DeleteBusUsed()
    {
        PlayerPrefs.DeleteKey("busName");
    }

    public static void SetBusSelectionPool(string[] selectionPool)
    {
        for (int i = 0; i < selectionPool.Length; i++)
        {
            // Stores one key per slot, starting at "selectionPool0", with the count stored
            // separately. A shorter pool leaves the older higher slots stored but outside the
            // saved count.
            PlayerPrefs.SetString("selectionPool"+i, selectionPool[i]);
        }
        PlayerPrefs.SetInt("selectionPoolSize", selectionPool.Length);
    }

    public static string[] GetBusSelectionPool()
    {
        // GetInt yields 0 when the size key is missing, so the result is then an empty array.
        int size = PlayerPrefs.GetInt("selectionPoolSize");
        string[] selectionPool = new string[size];
        for (int i = 0; i < size; i++)
        {
            selectionPool[i] = PlayerPrefs.GetString("selectionPool" + i);
        }
        return selectionPool;
    }

    public static void DeleteBusLockVariable(int place)
    {
        if (PlayerPrefs.HasKey("selectionPoollockStatus"+place))
        {
            PlayerPrefs.DeleteKey("selectionPoollockStatus"+place);
        }
    }

    /*
     * Lock statue: 1:unlocked	0: locked
     */

    public static void ResetBusLockStatus(int place)
    {
        if (!PlayerPrefs.HasKey("selectionPoollockStatus" + place))
        {
            PlayerPrefs.SetInt("selectionPoollockStatus" + place, 0);
        }
    }

    public static int GetBusLockStatus(int place)
    {
        if (PlayerPrefs.HasKey("selectionPoollockStatus"+place))
        {
            return PlayerPrefs.GetInt("selectionPoollockStatus" + place);
        }
        else
        {
            // -1 marks a slot with no saved lock state, distinct from 0 and 1.
            return -1;
        }
    }

    public static void UnlockBus(int place)
    {
        PlayerPrefs.SetInt("selectionPoollockStatus" + place, 1);
    }

    public static void LockBus(int place)
    {
        PlayerPrefs.SetInt("selectionPoollockStatus" + place, 0);
    }

    public static void DeleteBusPriceVariable(int place)
    {
        if(PlayerPrefs.HasKey("selectionPoolPrices"+place))
        {
            PlayerPrefs.DeleteKey("selectionPoolPrices" + place);
        }
    }

    public static void ResetBusPrice(int place)
    {
        if(!PlayerPrefs.HasKey("selectionPoolPrices" + place))
        {
            // Only a slot without a saved price gets the default of 100.
            PlayerPrefs.SetInt("selectionPoolPrices" + place, 100);
        }
    }

    public static int GetBusPrice(int place)
    {
        if (PlayerPrefs.HasKey("selectionPoolPrices" + place))
        {
            return PlayerPrefs.GetInt("selectionPoolPrices" + place);
        }
        else
        {
            return -1;
        }
    }

    public static void SetBusPrices(int place,int price)
    {
        // Writes only if the slot already has a price key, so ResetBusPrice must run for that slot
        // first or the price is dropped.
        if (PlayerPrefs.HasKey("selectionPoolPrices" + place))
        {
            PlayerPrefs.SetInt("selectionPoolPrices" + place,price);
        }
    }
   


    /*
     * coin number settings
     */
    public static void AddCoin(int moreCoinNum)
    {
        if (PlayerPrefs.HasKey("coinNum"))
        {
            // Clamps the balance at zero; for example, 30 coins plus -50 stores 0.
            if ((PlayerPrefs.GetInt("coinNum") + moreCoinNum) < 0)
            {
                PlayerPrefs.SetInt("coinNum", 0);
            }
            else
            {
                PlayerPrefs.SetInt("coinNum", PlayerPrefs.GetInt("coinNum") + moreCoinNum);
            }
            
        }
        else
        {
            // With no balance stored yet, the amount itself becomes the balance.
            PlayerPrefs.SetInt("coinNum",moreCoinNum);
        }
    }

    public static int GetCoinNum()
    {
        if(PlayerPrefs.HasKey("coinNum"))
        {
            return PlayerPrefs.GetInt("coinNum");
        }
        else
        {
            // The first read creates the key so later reads find it.
            PlayerPrefs.SetInt("coinNum", 0);
            return PlayerPrefs.GetInt("coinNum");
        }
    }

    public static void ResetCoinNum()
    {
        PlayerPrefs.SetInt("coinNum", 0);
    }


    /*
     * OneOffPresent settings
     */

    public static void setOneOffPresentGotVariable()
    {
        if (! PlayerPrefs.HasKey("isOneOffPresentGot"))
        {
            PlayerPrefs.SetString("isOneOffPresentGot", "no");
        }
    }

    public static bool isOneOffPresentGot()
    {
        // Only the stored value "no" means not yet received; any other value counts as received,
        // so setOneOffPresentGotVariable has to run first.
        if(PlayerPrefs.GetString("isOneOffPresentGot")=="no")
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public static void GotOneOffPresent()
    {
        PlayerPrefs.SetString("isOneOffPresentGot","yes");
    }

    public static void DeleteOneOffPresentVariable()
    {
        if (PlayerPrefs.HasKey("isOneOffPresentGot"))
        {
            PlayerPrefs.DeleteKey("isOneOffPresentGot");
        }
    }



    /*
     * Level Locking
     */

    public static void SetNumOfLevel(int num)
    {
        if (PlayerPrefs.HasKey("numOfLevel"))
        {
            // Either branch leaves num stored; the comparison only skips rewriting an equal value.
            if (PlayerPrefs.GetInt("numOfLevel") != num)
            {
                PlayerPrefs.SetInt("numOfLevel",num);
            }
        }
        else
        {
            PlayerPrefs.SetInt("numOfLevel", num);
        }
    }

    public static int GetNumOfLevel()
    {
        return PlayerPrefs.GetInt("numOfLevel");
    }

    public static bool LevelIsUnlocked(string levelname)
    {
        // Only the exact string "true" counts as unlocked.
        if(PlayerPrefs.GetString( levelname + "_unlocked" ) == "true")
        {
            return true;
        }
        return false;
    }

    public static void UnlockedLevel(string levelname)
    {
        PlayerPrefs.SetString(levelname + "_unlocked", "true");
    }

    public static void LockedLevel(string levelname)
    {
        // Leaves levels with a saved state alone, so this never relocks an unlocked level.
        if (!PlayerPrefs.HasKey(levelname + "_unlocked"))
        {
            PlayerPrefs.SetString(levelname + "_unlocked", "false");
        }
    }

    public static void DeleteLockedLevelVariablel(string levelname)
    {
        PlayerPrefs.DeleteKey(levelname + "_unlocked");
    }

    public static void SetLevelToGo(string levelname)
    {
        PlayerPrefs.SetString("levelToGo",levelname);
    }

    public static string GetLevelToGo()
    {
        if (PlayerPrefs.HasKey("levelToGo"))
        {
            return PlayerPrefs.GetString("levelToGo");
        }
        else
        {
            return "Level 1";
        }
    }

    public static void DeleteLevelToGo()
    {
        PlayerPrefs.DeleteKey("levelToGo");
    }

    public static string GetWhereLevelUpTo(string[] levelnames)
    {
        // Counts the unlocked names before the first locked one. For example, names 1-3 unlocked
        // and name 4 locked give "Level 3". When none is locked, the result is the fixed "Level
        // 12".
        int num = 0;
        foreach (string each in levelnames)
        {
            if (LevelIsUnlocked(each) == false)
            {
                return "Level " + num;
            }
            num++;
        }
        return "Level 12";
    }

    public static string GetLevelToUnlock(string[] levelnames)
    {
        // Returns the 1-based position of the first locked name; in the same example this gives
        // "Level 4", or a message once all are unlocked.
        int num = 1;
        foreach (string each in levelnames)
        {
            if (LevelIsUnlocked(each) == false)
            {
                return "Level " + num;
            }
            num++;
        }
        return "ALL LEVEL\nUNLOCKED";
    }

    /*
     * levelrequirement settings
     */

    public static void SetCoinRequired(string level,int coinNum)
    {
        PlayerPrefs.SetInt(level + "_requiredCoin",coinNum);
    }

    public static int GetCoinRequired(string level)
    {
        // GetInt returns 0 when the level has no requirement stored.
        return PlayerPrefs.GetInt(level + "_requiredCoin");
    }

    public static void SetCoin200Price(string price)
    {
        PlayerPrefs.SetString("coin200Price", price);
    }

    public static void SetBusStopNum(string level, int numOfStops)
    {
        PlayerPrefs.SetInt(level + "_numOfStop", numOfStops);
    }

    public static int GetBusStopNum(string level)
    {
        return PlayerPrefs.GetInt(level + "_numOfStop");
    }

    public static void SetBusStopReach(string level, int numOfStops)
    {
        if (PlayerPrefs.HasKey( level + "_numOfStopReach"))
        {
            // Only raises the stored count: with 2 stored, a new value of 1 keeps 2, while 3
            // stores 3.
            if (PlayerPrefs.GetInt(level + "_numOfStopReach") < numOfStops)
            {
                PlayerPrefs.SetInt(level + "_numOfStopReach", numOfStops);
            }
        }
        else
        {
            PlayerPrefs.SetInt(level + "_numOfStopReach", numOfStops);
        }
    }

    public static int GetBusStopReach(string level)
    {
        // Returns 0 for a level with no stored count.
        return PlayerPrefs.GetInt(level + "_numOfStopReach");
    }

    public static void DeleteBusStopReachVariable(string level)
    {
        PlayerPrefs.DeleteKey(level + "_numOfStopReach");
    }



}
