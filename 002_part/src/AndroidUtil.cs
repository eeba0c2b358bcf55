/*
 * Bridges Unity C# calls to Java code on Android through UnityEngine's JNI wrapper classes. Most
 * methods get the current activity from the UnityPlayer class and call a named Java method on it
 * with boxed arguments. The image helpers instead build a FileUtil Java object and call a static
 * method through it. Each wrapper sits in a using block, so its Java reference is released as soon
 * as the call returns. Only the image helpers and EndGame catch exceptions; the login, share and
 * quit calls let JNI errors reach the caller.
 */
using System;
using UnityEngine;

public class AndroidUtil
{
    public AndroidUtil()
        : base()
    {
    }

    public static void Login()
    {
        using (AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The empty object array means the Java login method is called with no arguments.
                currentActivity.Call("login", new object[0]);
            }
        }
    }

    public static void logout()
    {
        using (AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The activity object itself is passed as the one argument of the Java logout
                // method.
                currentActivity.Call("logout", new object[]{ currentActivity});
            }
        }
    }

    public static void GiftConvertPng(string filePath)
    {
        try
        {
            using (AndroidJavaObject fileUtil = new UnityEngine.AndroidJavaObject("com.lanvevan.zumalocal.FileUtil", new object[0]))
            {
                // CallStatic on an instance resolves the static method through that object's Java
                // class, so the constructed instance is only a route to the class.
                fileUtil.CallStatic("gifConvertPng", new object[]{filePath});
            }
        }
        catch (Exception e)
        {
            Debugger.Log("gifConvertPng has exception: " + e.StackTrace);
        }
    }

    //把字节数组编成gif, 重新编码为Png图片
    public static void GiftConvertPng(byte[] dataArray, string savePath)
    {
        try
        {
            using (AndroidJavaObject fileUtil = new UnityEngine.AndroidJavaObject("com.lanvevan.zumalocal.FileUtil", new object[0]))
            {
                // This overload passes the raw bytes and the target path, so Java needs a
                // gifConvertPng overload taking a byte array and a string.
                fileUtil.CallStatic("gifConvertPng", new object[]{ dataArray, savePath});
            }
        }
        catch (Exception e)
        {
            // Only the stack trace is logged, and the call returns normally, so the caller cannot
            // tell whether the conversion succeeded.
            Debugger.Log("gifConvertPng has exception: " + e.StackTrace);
        }
    }

    public static void shareToWXFriendCircle(byte[] image, byte[] thumbImage)
    {
        using (AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The first argument is 1 here and 0 in shareToWXFriend; the two share methods
                // differ in nothing else.
                currentActivity.Call("wxShare", new object[]{1, image, thumbImage});
            }
        }
    }

    public static void shareToWXFriend(byte[] image, byte[] thumbImage)
    {
        using (AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("wxShare", new object[]{0, image, thumbImage});
            }
        }
    }

    public static void compressPng(string filePath, int width, int height)
    {
        try
        {
            // FileUtil is loaded from a different Java package path than the one the GIF helpers
            // use.
            using (AndroidJavaObject fileUtil = new UnityEngine.AndroidJavaObject("com.lanvevan.zuma.FileUtil", new object[0]))
            {
                fileUtil.CallStatic("compressPng", new object[]{filePath, width, height});
            }
        }
        catch (Exception e)
        {   
            Debugger.Log("gifConvertPng has exception: " + e.StackTrace);
        }
    }

    public static void Quit()
    {        
        using (AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("quit", new object[0]);
            }
        }
    }

    public static void EndGame(int level)
    {
        try
        {
            using (AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = javaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The int is boxed and sent to Java as the single argument of endGame.
                    currentActivity.Call("endGame", new object[]{ level });
                }
            }
        }
        catch (Exception e)
        {
            // Only the exception message is logged, and the failure is not passed on.
            Debug.Log(e.Message);
        }
    }
}
