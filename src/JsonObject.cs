/*
 * Wraps one parsed MiniJSON value, normally a Dictionary<string, object> root, and offers typed
 * reads and writes by key. Every keyed getter and setter goes through GetDictionary, which turns a
 * null root into an empty dictionary. Missing keys read as 0, false, an empty string, null or an
 * empty collection. Values are converted by parsing their ToString text, so numbers and bools work
 * whatever type the parser stored them as.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonObject
{
    protected object json;

    public JsonObject()
    {
        // The parameterless form starts as an object that holds status false.
        SetJson(MiniJSON.Json.Deserialize("{\"status\":false}"));
    }

    public JsonObject(string json_text)
    {
        // Deserialize returns object, so this calls the object overload of SetJson, and the
        // failure fallback in SetJson(string) does not apply here.
        SetJson(MiniJSON.Json.Deserialize(json_text));
    }

    public JsonObject(object json)
    {
        SetJson(json);
    }

    public static string JsonEncode(object json)
    {
        return MiniJSON.Json.Serialize(json as object);
    }

    public static object JsonDecode(string jsonString)
    {
        return MiniJSON.Json.Deserialize(jsonString);
    }

    protected void Init(object json)
    {
        this.json = json;
    }

    /// <summary>
    /// If parsing throws, the root becomes an object holding status false and the exception is not
    /// passed on.
    /// </summary>
    public void SetJson(string json_text)
    {
        try
        {
            Init(MiniJSON.Json.Deserialize(json_text));
        }
        catch
        {
            Init(MiniJSON.Json.Deserialize("{\"status\":false}"));
        }
    }

    public void SetJson(object json)
    {
        Init(json);
    }

    public object GetJson()
    {
        return json;
    }

    public string GetJsonString()
    {
        return MiniJSON.Json.Serialize(json);
    }

    /// <summary>
    /// A null root is replaced by a new empty dictionary, which is kept so later Set calls fill it.
    /// A root that is a list or a scalar gives null, and only GetList(key) checks for that.
    /// </summary>
    public Dictionary<string, object> GetDictionary()
    {
        if (json == null)
        {
            Dictionary<string, object> new_dic = new Dictionary<string, object>();
            json = new_dic;
        }

        return json as Dictionary<string, object>;
    }

    public List<object> GetList()
    {
        return json as List<object>;
    }

    public Dictionary<string, object> GetDictionary(string key)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            // A present key whose value is not an object gives null. A missing key gives a new
            // dictionary that is not stored in the root.
            return dic[key] as Dictionary<string, object>;
        }
        return new Dictionary<string, object>();
    }

    public List<object> GetList(string key)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic == null)
        {
            return new List<object>();
        }
        if (dic.ContainsKey(key))
        {
            // A value that is not an array gives null, and GetListToInt and GetListToString then
            // throw NullReferenceException when they iterate it.
            return dic[key] as List<object>;
        }
        return new List<object>();
    }

    public List<int> GetListToInt(string key)
    {
        List<object> list = GetList(key);
        List<int> resultList = new List<int>();
        foreach (object obj in list)
        {
            // Each element is parsed from its text, so [1, "2"] gives [1, 2], while 1.5 throws
            // FormatException.
            resultList.Add(int.Parse(obj.ToString()));
        }
        return resultList;
    }

    public List<string> GetListToString(string key)
    {
        List<object> list = GetList(key);
        List<string> resultList = new List<string>();
        foreach (object obj in list)
        {
            resultList.Add(obj.ToString());
        }
        return resultList;
    }

    public int GetInt(string key)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            // An empty string value reads as 0 instead of failing int.Parse. Other non-integer
            // text throws, and a key holding JSON null throws on ToString.
            if (string.IsNullOrEmpty(dic[key].ToString()) == false)
            {
                return int.Parse(dic[key].ToString());
            }
            return 0;
        }
        return 0;
    }

    public bool CheckKey(string key)
    {
        Dictionary<string, object> dic = GetDictionary();
        return dic.ContainsKey(key);
    }

    public float GetFloat(string key)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            return float.Parse(dic[key].ToString());
        }
        return 0;
    }

    public bool GetBool(string key)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            // bool.Parse accepts "true" or "false" in any case, which matches a stored bool's
            // ToString text. Any other text throws FormatException.
            return bool.Parse(dic[key].ToString());
        }
        return false;
    }

    public string GetString(string key)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            return dic[key].ToString();
        }
        return string.Empty;
    }

    public object GetObject()
    {
        return json;
    }

    public object GetObject(string key)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            return dic[key];
        }
        return null;
    }

    /// <summary>
    /// The Set methods overwrite or add the key in the shared dictionary, so GetJson and
    /// GetJsonString show the change at once. They need an object root, because GetDictionary
    /// returns null for a list.
    /// </summary>
    public void SetInt(string key, int value)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            dic[key] = value;
        }
        else
        {
            dic.Add(key, value);
        }
        json = dic;
    }

    public void SetFloat(string key, float value)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            dic[key] = value;
        }
        else
        {
            dic.Add(key, value);
        }
        json = dic;
    }

    public void SetBool(string key, bool value)
    {
        Dictionary<string, object> dic = GetDictionary();
        if (dic.ContainsKey(key))
        {
            dic[key] = value;
        }
        else
        {
            dic.Add(key, value);
        }
        json = dic;
    }

    public void SetString(string key, string value)
    {
        Dictionary<string, object> dic = GetDictionary();

        if (dic.ContainsKey(key))
        {
            dic[key] = value;
        }
        else
        {
            dic.Add(key, value);
        }
        json = dic;
    }
}
