/*
 * Calls into the Android app's Java main activity from Unity scripts. Each public method gets a
 * handle to the Java class, reads its static mMainActivity object and calls a Java method on it by
 * name, passing at most one string. The string the Java side returns is printed, and some methods
 * also return it to the caller. Class and object handles are built anew on every call and never
 * cached. Other scripts reach the component through the static m.
 */
using UnityEngine;

public class CallJavaCode : MonoBehaviour
{

    /// <summary>
    /// If more than one instance exists, m points at whichever ran Start last.
    /// </summary>
    public static CallJavaCode m;

    // Use this for initialization
    void Start()
    {
        // m is set in Start, not Awake, so a script that reads it in its own Awake, or
        // before this Start has run, gets null.
        m = this;
    }

    /// <summary>
    /// Calls the Java method getFileName and passes back its string without printing it.
    /// </summary>
    public string getSaveFilename()
    {
        AndroidJavaClass cls = new AndroidJavaClass("jp.co.fennovia.talrinia.MainActivity");
        AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("mMainActivity");
        return context.Call<string>("getFileName");
    }

    public void updateGallery(string filename)
    {


        AndroidJavaClass cls = new AndroidJavaClass("jp.co.fennovia.talrinia.MainActivity");
        AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("mMainActivity");
        // The Java reply is only printed, not returned, so callers cannot tell whether the gallery
        // update worked.
        string str = context.Call<string>("updateGallery", filename);
        print("updateGallery:" + str);
    }

    public void makeDir(string dir)
    {
        AndroidJavaClass cls = new AndroidJavaClass("jp.co.fennovia.talrinia.MainActivity");
        AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("mMainActivity");
        string str = context.Call<string>("makeDir", dir);
        print(str);
    }

    /// <summary>
    /// Prints and then returns the Java reply unchanged, so the caller has to read the string
    /// itself; checkFileExist and deleteFile2 both work this way.
    /// </summary>
    public string checkFileExist(string dir)
    {

        AndroidJavaClass cls = new AndroidJavaClass("jp.co.fennovia.talrinia.MainActivity");
        AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("mMainActivity");
        string str = context.Call<string>("checkFileExist", dir);
        print(str);
        return str;
    }

    public string deleteFile2(string dir)
    {

        AndroidJavaClass cls = new AndroidJavaClass("jp.co.fennovia.talrinia.MainActivity");
        AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("mMainActivity");
        string str = context.Call<string>("deleteFile2", dir);
        print(str);
        return str;
    }

    public void createCamera()
    {
        // createCamera and autoFocus take no arguments and only print what the Java side returns.
        AndroidJavaClass cls = new AndroidJavaClass("jp.co.fennovia.talrinia.MainActivity");
        AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("mMainActivity");
        string str = context.Call<string>("createCamera");
        print(str);
    }

    public void autoFocus()
    {
        AndroidJavaClass cls = new AndroidJavaClass("jp.co.fennovia.talrinia.MainActivity");
        AndroidJavaObject context = cls.GetStatic<AndroidJavaObject>("mMainActivity");
        string str = context.Call<string>("autoFocus");
        print(str);
    }
}
