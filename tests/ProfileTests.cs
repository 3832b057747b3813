// Jobs 4 and 5: a new profile from 01_user_init (type, name, photo or skip, register) and the
// face photo cut by the type's mask.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs on top of Play's setup, so PlayerPrefs, the data folder and the random seed start
/// fresh every time.
/// </summary>
public class ProfileTests : Play
{
    /// <summary>Taps the centre of the GUI button drawn with that style.</summary>
    void TapButton(string style)
    {
        // Single throws unless exactly one button line in the dump ends with that style, so a
        // missing or duplicated button fails the test here.
        string line = Show().Split('\n').Single(l => l.Contains("button") && l.EndsWith("style " + style));
        // The four numbers after " at " are read as x, y, width and height.
        float[] r = line.Split(" at ")[1].Split(' ').Take(4).Select(float.Parse).ToArray();
        // For example, a button at 10 20 100 40 is tapped at 60 40.
        Do("tap " + (r[0] + r[2] / 2) + " " + (r[1] + r[3] / 2));
    }

    void ToPhotoStep(int slot, string typeBtn)
    {
        // Creates a profile in the given slot, picks the type, types a hiragana name and moves on,
        // leaving the flow at the photo choice step.
        Start("01_user_select", "click createBtn" + slot, "click " + typeBtn, "click baseBtn", "type たろう", "click nextBtn");
    }

    [Fact]
    public void NewProfileKeepsSevenHiraganaAndRegisters()
    {
        Start("01_user_select", "click createBtn3", "click btn2", "click nextBtn");
        Assert.Contains("clip CreateUserInputName", Show());
        // Only the hiragana are kept and then cut to the first seven, as checked below; btn2 on
        // the photo step skips, so type 2's default face is shown.
        Do("click baseBtn", "type あaいbうえ1おかきくけ", "click nextBtn", "click btn2");
        Assert.Contains("object photoPreview texture default/face2 8x8", Show());
        Do("click registBtn");
        Assert.Equal("あいうえおかき", PlayerPrefs.GetString("username3"));
        Assert.Equal(2, PlayerPrefs.GetInt("usertype3"));
        Assert.Equal("", PlayerPrefs.GetString("userimage3"));
        Assert.Equal("01_user_select", Scene);
        Assert.Contains("label \"あいうえおかき\"", Show());
    }

    [Fact]
    public void NameWithNoHiraganaIsEmptiedAndDoesNotMoveOn()
    {
        // Latin letters, punctuation and katakana are all dropped, so the name is empty and the
        // flow stays on the name step.
        Start("01_user_init", "click btn1", "click baseBtn", "type Taro!カナ", "click nextBtn");
        Assert.Contains("clip CreateUserInputName", Show());
        Assert.Contains("label \"\" at", Show());
    }

    /// <summary>
    /// The profile type decides the mask size: type 1 gives 16x12 and type 2 gives 12x16.
    /// </summary>
    [Theory]
    [InlineData(2, "btn1", 16, 12)]
    [InlineData(4, "btn2", 12, 16)]
    public void FacePhotoIsCutByTheTypesMaskAndRegistered(int slot, string typeBtn, int w, int h)
    {
        ToPhotoStep(slot, typeBtn);
        Do("click btn1");
        TapButton("takeBtn");
        // The wait gives the capture time to finish; afterwards temp.png must already be gone and
        // only the masked user file remains.
        Do("wait 10");
        string file = Application.persistentDataPath + "/user" + slot + ".png";
        Assert.False(File.Exists(Application.persistentDataPath + "/temp.png"));
        Texture2D face = new Texture2D(0, 0);
        face.LoadImage(File.ReadAllBytes(file));
        Assert.Equal((w, h), (face.width, face.height));
        Assert.Equal(new Color(0, 0, 0, 1), face.GetPixel(w / 2, h / 2));
        Assert.Contains("object photoPreview texture photo " + w + "x" + h, Show());
        Do("click registBtn");
        Assert.Equal(file, PlayerPrefs.GetString("userimage" + slot));
    }

    [Fact]
    public void BackFromCameraKeepsTheHeldPhotoAndSkipClearsIt()
    {
        ToPhotoStep(1, "btn1");
        Do("click btn1");
        TapButton("backBtn");
        Assert.Contains("object photoPreview texture default/face1 8x8", Show());
        Assert.False(File.Exists(Application.persistentDataPath + "/user1.png"));
        // Leaving the camera without taking a photo kept the default face; the photo taken next
        // must survive a second back-out, and skipping then clears it.
        Do("click backBtn", "click btn1");
        TapButton("takeBtn");
        Do("wait 10", "click backBtn", "click btn1");
        TapButton("backBtn");
        Assert.Contains("object photoPreview texture photo 16x12", Show());
        Do("click backBtn", "click btn2", "click registBtn");
        Assert.Equal("", PlayerPrefs.GetString("userimage1"));
    }

    [Theory]
    [InlineData("", "scene 01_user_select")]
    [InlineData("click btn1", "clip CreateUserSelectType")]
    [InlineData("click btn1|click baseBtn|type たろう|click nextBtn", "clip CreateUserInputName")]
    [InlineData("click btn1|click baseBtn|type たろう|click nextBtn|click btn2", "clip CreateUserChoosePhoto")]
    public void BackKeyStepsBackOne(string steps, string shown)
    {
        // RemoveEmptyEntries turns the empty step string into no commands, so Escape is pressed on
        // the first screen.
        Start("01_user_init", steps.Split('|', System.StringSplitOptions.RemoveEmptyEntries));
        Do("key Escape");
        Assert.Contains(shown, Show());
    }
}
