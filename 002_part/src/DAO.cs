/*
 * Sends Unity WWW web requests through one shared DAO object, either a plain GET by URL or a form
 * POST built from key-value pairs. If creating the request throws, the message is logged and null
 * is returned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DAO : Singleton<DAO>
{
    public static DAO Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the WWW constructor fails, so callers must check the
    /// result.
    /// </summary>
    public WWW OpenURL(String url)
    {
        WWW www = null;
        try
        {
            www = new WWW(url);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return www;
    }

    public WWW OpenURL(String url, Dictionary<String, String> paramDic)
    {
        WWWForm form = new WWWForm();
        // 添加所有参数
        foreach (KeyValuePair<string, string> entry in paramDic)
        {
            form.AddField(entry.Key, entry.Value, Encoding.UTF8);
        }
        return OpenURL(url, form);
    }

    public WWW OpenURL(String url, WWWForm form)
    {
        WWW www = null;
        try
        {
            www = new WWW(url, form);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return www;
    }
}
