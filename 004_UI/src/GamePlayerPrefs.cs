/*
 * Wraps Unity PlayerPrefs so that every key is namespaced. Plain keys get the fixed AppPrefix, and
 * role keys start with the current player's server ID and UID. Each setter writes at once and
 * raises the shared NeedSave flag. Save writes to disk only while that flag is set and then clears
 * it, so calling Save often costs nothing. Longs and Vector3 values are stored as strings, and
 * bools as the ints 1 and 0.
 */
using System;
using System.Globalization;
using GARBEZO;
using UnityEngine;


/// <summary>
/// PlayerPrefs缓存类通过此工具类进行操作 不允许让外部直接使用缓存操作
/// </summary>
public static class GamePlayerPrefs
{
    private static string AppPrefix = "H1_";
    private static bool NeedSave { get; set; }

    /// <summary>
    /// 缓存key没找到
    /// </summary>
    private static string KEY_NOT_FOUND_DEFAULT_ERROR = "Could not find PlayerPref {0}. Please ensure it has been set.";

    /// <summary>
    /// 获取缓存中的键 
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private static string GetKey(string key)
    {
        // Example: the key "Volume" becomes "H1_Volume". Role keys do not use this prefix.
        return AppPrefix + key;
    }

    /// <summary>
    /// 判断缓存中是否有数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool HasKey(string key)
    {
        bool has_key = PlayerPrefs.HasKey(GetKey(key));
        if (!has_key)
        {
            // A warning is logged on every miss, so call this only where a missing key is
            // unexpected.
            D.I?.Warn(string.Format(KEY_NOT_FOUND_DEFAULT_ERROR, key), true);
        }
        return has_key;
    }

    #region Set Data Method

    /// <summary>
    /// int类型数据保存到缓存
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void Set(string key, int value)
    {
        PlayerPrefs.SetInt(GetKey(key), value);
        NeedSave = true;
    }

    /// <summary>
    /// bool类型数据 转换为 int 类型数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void Set(string key, bool value)
    {
        // true is stored as 1 and false as 0, and GetBool reads only 1 as true.
        Set(key, value ? 1 : 0);
    }

    /// <summary>
    /// float类型数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void Set(string key, float value)
    {
        PlayerPrefs.SetFloat(GetKey(key), value);
        NeedSave = true;
    }

    /// <summary>
    /// string类型数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void Set(string key, string value)
    {
        PlayerPrefs.SetString(GetKey(key), value);
        NeedSave = true;
    }
    #endregion

    #region Get Data Method
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(GetKey(key), defaultValue);
    }
    /// <summary>
    /// Reads a string because longs are kept as text, and defaultValue is an int here. A missing or
    /// empty string returns defaultValue, but text that does not parse returns 0, the value
    /// TryParse leaves on failure.
    /// </summary>
    public static long GetLong(string key, int defaultValue = 0)
    {
        var str = PlayerPrefs.GetString(GetKey(key), "");
        if (string.IsNullOrEmpty(str))
        {
            return defaultValue;
        }
        long.TryParse(str, out long result);
        return result;
    }
    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Any stored int other than 1, for example 2, reads as false.
        return PlayerPrefs.GetInt(GetKey(key), defaultValue ? 1 : 0) == 1;
    }
    public static float GetFloat(string key, float defaultValue = 0.0f) { return PlayerPrefs.GetFloat(GetKey(key), defaultValue); }
    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(GetKey(key), defaultValue);
    }
    #endregion

    #region Get Data of role  by roleID
    /// <summary>
    /// 带角色的缓存
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private static string GetRoleKey(string key)
    {
        // With no player, both IDs fall back to 0 and the key starts with "0_0_". Example: server
        // 3, UID 1001 and key "Map" give "3_1001_Map", with no AppPrefix.
        int uid = Logic.G.Player?.GetMeta<Logic.BasicMeta>().UID ?? 0;
        int serverID = Logic.G.Player?.GetMeta<Logic.BasicMeta>().ServerID ?? 0;
        return serverID + "_" + uid + "_" + key; 
    }
    
    public static void SetByRole(string key, string value)
    {
        PlayerPrefs.SetString(GetRoleKey(key), value);
        NeedSave = true;
    }
    public static string GetByRole(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(GetRoleKey(key), defaultValue); 
    }
    public static void SetByRole(string key, int value)
    {
        PlayerPrefs.SetInt(GetRoleKey(key), value);
        NeedSave = true;
    }
    public static int GetIntByRole(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(GetRoleKey(key), defaultValue); 
    }
    public static void SetLongByRole(string key, long value)
    {
        // Stored as text because PlayerPrefs has no long type, and GetLongByRole parses it back.
        PlayerPrefs.SetString(GetRoleKey(key), value.ToString());
        NeedSave = true;
    }
    public static long GetLongByRole(string key, long defaultValue = 0)
    {
        var str = PlayerPrefs.GetString(GetRoleKey(key), "");
        if (string.IsNullOrEmpty(str))
        {
            return defaultValue;
        }
        // As in GetLong, text that does not parse yields 0 rather than defaultValue.
        long.TryParse(str, out long result);
        return result;
    }
    public static void SetByRole(string key, bool value)
    {
        SetByRole(key, value ? 1 : 0);
    }
    public static bool GetBoolByRole(string key, bool defaultValue = false)
    {
        return GetIntByRole(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetByRole(string key, Vector3 pos)
    {
        // InvariantCulture keeps "." as the decimal point, so the commas that separate the parts
        // stay unambiguous. For example, (1.5, 0, -2) is stored as "1.5,0,-2".
        string value = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pos.x, pos.y, pos.z);
        SetByRole(key, value);
    }

    public static bool TryGetVector3ByRole(string key, out Vector3 pos)
    {
        string str = GetByRole(key);

        // Nothing stored under the role key gives false and a zero vector.
        if (string.IsNullOrEmpty(str))
        {
            pos = Vector3.zero;
            return false;
        }

        // Expects at least three parts, as written by SetByRole(Vector3). A part that fails to
        // parse becomes 0.
        var formArr = str.Split(',');

        float.TryParse(formArr[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x);
        float.TryParse(formArr[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y);
        float.TryParse(formArr[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var z);

        pos = new Vector3(x, y, z);
        return true;
    }

    /// <summary>
    /// 删除角色自己的缓存数据
    /// </summary>
    /// <param name="key"></param>
    public static void DeleteByRole(string key)
    {
        PlayerPrefs.DeleteKey(GetRoleKey(key));
        NeedSave = true;
    }
    #endregion

    #region Clear
    /// <summary>
    /// 清除指定key的缓存数据
    /// </summary>
    /// <param name="key"></param>
    public static void RemoveData(string key)
    {
        PlayerPrefs.DeleteKey(GetKey(key));
        NeedSave = true;
    }

    /// <summary>
    /// 清除所有缓存数据 
    /// </summary>
    public static void RemoveAllData()
    {
        // Deletes every PlayerPrefs entry, including keys without this class's prefixes.
        PlayerPrefs.DeleteAll();
        NeedSave = true;
    }
    #endregion

    #region Save Method
    /// <summary>
    /// 保存缓存
    /// </summary>
    public static void Save()
    {
        // Skips the disk write when nothing has changed since the last Save.
        if (NeedSave)
        {
            PlayerPrefs.Save();
            NeedSave = false;
        }
    }
    #endregion
}
