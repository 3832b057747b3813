// Test helper: a fresh data folder, the game's shared statics back at their start values, a fixed
// random seed, and the host to send commands to.
using System;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly Host host;
    protected readonly string dataDir;

    protected Play()
    {
        dataDir = Path.Combine(Path.GetTempPath(), "sugoroku-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = dataDir + "/files";
        UnityEngine.Random.InitState(1);
        common.reset();
        common.turn1p = true;
        common.dice_no = 1;
        common.passport_userID = 1;
        common.passport_pageNo = 1;
        common.photoframe_no = 1;
        common.photo_filename = string.Empty;
        common.scene_from_photoframe = null;
        user.gameUserList = null;
        user.editUserNo = 1;
        GameController.fromPhoto = false;
        global::GameTest.fromPhoto = false;
        TouchScreenKeyboard.Last = null;
        host = new Host();
    }

    /// <summary>Starts the host at a scene and runs the commands.</summary>
    protected void Start(string scene, params string[] commands)
    {
        Assert.True(host.Start(scene));
        Do(commands);
    }

    protected void Do(params string[] commands)
    {
        foreach (string c in commands) host.Do(c);
    }

    protected static string Scene { get { return Host.Scene; } }

    protected static string Show() { return Host.Show(); }

    /// <summary>Saves a profile with the game's own calls.</summary>
    protected static void Profile(int no, string name, int type = 1, int plane = 1)
    {
        user.saveUserName(no, name);
        user.saveUserType(no, type);
        user.saveUserPlane(no, plane);
        user.saveUserImage(no, string.Empty);
        user.saveUserCountry(no, new int[common.COUNTRY_NUM]);
        user.save();
    }

    public void Dispose()
    {
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
