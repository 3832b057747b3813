// Jobs 11, 13, 14 and 15: the clear screen, the passport, the photo frame and the test scene.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AlbumTests : Play
{
    /// <summary>
    /// Screen points sent as host commands: after Right the left page goes from 1 to 3, Left goes
    /// back by one spread, Back leaves the passport, and Shutter takes the photo in the frame
    /// scene.
    /// </summary>
    const string Right = "tap 745 225", Left = "tap 50 225", Back = "tap 70 400", Shutter = "tap 400 430";
    /// <summary>
    /// A right-to-left drag at one height; it turns the spread forward like Right (3/24 becomes
    /// 5/6).
    /// </summary>
    const string Drag = "swipe 700 240 100 240";

    /// <summary>
    /// Every country starts unstamped and each listed index is set to 1 for user 1; an index at or
    /// above COUNTRY_NUM throws IndexOutOfRangeException, and a repeated index only sets the same
    /// slot again.
    /// </summary>
    static void Stamp(params int[] pages)
    {
        int[] list = new int[common.COUNTRY_NUM];
        foreach (int p in pages) list[p] = 1;
        user.saveUserCountry(1, list);
    }

    static int Clip(string path) { return GameObject.Find(path).GetComponent<MovieClipBehaviour>().movieClip.currentFrame; }

    static string Texture(string path) { return GameObject.Find(path).renderer.material.mainTexture.name; }

    static string[] PhotoButtons()
    {
        // The x of each photoBtn control as text, in the order the controls are listed, so the
        // rows below expect left before right ("334" then "662").
        return GUI.LastControls.Where(c => c.style == "photoBtn").Select(c => c.rect.x.ToString()).ToArray();
    }

    [Theory]
    [InlineData("GoalPassportBtn", "03_passport_select")]
    [InlineData("GoalReturnBtn", "00_top")]
    public void ClearShowsTheSecondPlayerAsWinnerAndLeadsOn(string button, string scene)
    {
        // With turn1p false the winner is profile 2 (Ben): his name, the goal2 sound and face2 are
        // all expected on the Player1 slot.
        Profile(1, "Aki", 1, 1);
        Profile(2, "Ben", 2, 3);
        user.setGameUser(new[] { 1, 2 });
        common.turn1p = false;
        Start("02_clear");
        Assert.Contains("Ben", host.Lines);
        Assert.Contains("sound sound/goal2", host.Lines);
        Assert.Equal("default/face2", Texture("Player1/Face"));
        Assert.Equal(6, Clip("Player1/Cap"));
        Do("click " + button);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void PassportShowsTheCoverAndTurnsPagesByArrowsAndDrag()
    {
        Profile(1, "Taro");
        Stamp(4);
        Start("03_passport");
        Assert.Contains("object userNameText text \"Taro\"", Show());
        Assert.Equal("default/face1", Texture("userImage"));
        Assert.Equal(1, Clip("pageLeft"));
        Do(Right, "wait 20");
        Assert.Equal(new[] { 3, 24 }, new[] { Clip("pageLeft"), Clip("pageRight") });
        Assert.Null(GameObject.Find("userNameText"));
        Do(Drag, "wait 20");
        Assert.Equal(new[] { 5, 6 }, new[] { Clip("pageLeft"), Clip("pageRight") });
        Do(Left, "wait 20");
        Assert.Equal(3, Clip("pageLeft"));
        // Back also resets passport_pageNo to 1, so the next visit opens on the cover.
        Do(Back);
        Assert.Equal("03_passport_select", Scene);
        Assert.Equal(1, common.passport_pageNo);
    }

    [Theory]
    [InlineData(Right)]
    [InlineData(Drag)]
    public void PassportDoesNotTurnPastTheLastSpread(string turn)
    {
        Profile(1, "Taro");
        common.passport_pageNo = 19;
        Start("03_passport", turn, "wait 20");
        Assert.Equal(new[] { 19, 20 }, new[] { Clip("pageLeft"), Clip("pageRight") });
        Assert.DoesNotContain(GUI.LastControls, c => c.style == "rightBtn");
    }

    [Theory]
    [InlineData(1, new int[0], new string[0])]
    [InlineData(3, new[] { 3, 4 }, new[] { "662" })]
    [InlineData(7, new[] { 7, 8 }, new[] { "334" })]
    [InlineData(13, new[] { 13, 14 }, new[] { "334", "662" })]
    public void PhotoButtonsOnlyOnStampedFramedPages(int page, int[] stamps, string[] buttons)
    {
        Profile(1, "Taro");
        Stamp(stamps);
        common.passport_pageNo = page;
        Start("03_passport");
        Assert.Equal(buttons, PhotoButtons());
    }

    [Fact]
    public void PhotoFromThePassportIsSavedAndReopensTheSpread()
    {
        Profile(1, "Taro");
        Stamp(4);
        Start("03_passport", Right, "wait 20", "tap 690 370");
        Assert.Equal("03_photoframe", Scene);
        Assert.Equal("frame/frame_L_04", Texture("frame"));
        Do(Shutter, "wait 6");
        Assert.True(File.Exists(common.photo_filename));
        Assert.Equal(Path.Combine(dataDir, "soratabi"), Path.GetDirectoryName(Path.GetFullPath(common.photo_filename)));
        Assert.NotNull(GameObject.Find("saveAtention"));
        Do("wait 30");
        Assert.Equal("03_passport", Scene);
        Assert.Equal(new[] { 3, 24 }, new[] { Clip("pageLeft"), Clip("pageRight") });
        Do(Back);
        Assert.Equal(1, common.passport_pageNo);
    }

    [Theory]
    [InlineData(Back)]
    [InlineData("key Escape")]
    public void PhotoFrameBackLeavesWithoutAPhoto(string back)
    {
        Profile(1, "Taro");
        common.scene_from_photoframe = common.SCENE_PASSPORT;
        Start("03_photoframe", back, "wait 10");
        Assert.Equal("03_passport", Scene);
        Assert.Equal(string.Empty, common.photo_filename);
        Assert.False(Directory.Exists(Path.Combine(dataDir, "soratabi")));
    }

    [Fact]
    public void TestSceneTakesASpecialPhotoAndReturnsWithIt()
    {
        Start("02_test", "tap 150 100", "click nextBtn", "click photoBtn");
        Assert.Equal("03_photoframe", Scene);
        Assert.Equal("frame/frame_L_" + common.photoframe_no.ToString("00"), Texture("frame"));
        Do(Shutter, "wait 10");
        Assert.Equal("02_test", Scene);
        Assert.Contains("clip SpecialPhoto", Show());
        Assert.Contains("object photoPreview texture photo 800x480", Show());
        Do("click nextBtn");
        Assert.Null(GameObject.Find("photoPreview"));
        Do("tap 350 100");
        Assert.Equal("00_top", Scene);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PhotoFromTheBoardShowsInTheSpecialFrameThenPassesTheTurn(bool shoot)
    {
        common.scene_from = common.SCENE_TOUCH;
        Start("02_game", "wait 260", "click nextBtn", "click photoBtn");
        Assert.Equal("03_photoframe", Scene);
        Assert.Equal("frame/frame_L_02", Texture("frame"));
        Do(shoot ? Shutter : Back, "wait 10");
        Assert.Equal("02_game", Scene);
        Assert.Equal(shoot, Show().Contains("clip SpecialPhoto"));
        Assert.Equal(shoot, Show().Contains("object photoPreview texture photo 800x480"));
        if (shoot) Do("click nextBtn");
        Assert.False(GameObject.Find("GameController").GetComponent<GameController>().turn1p);
        Assert.Null(GameObject.Find("photoPreview"));
    }

    [Theory]
    [InlineData("02_test")]
    [InlineData("02_game")]
    public void PortraitPhotoKeepsItsShapeInThePreview(string scene)
    {
        common.photo_filename = dataDir + "/portrait.png";
        Directory.CreateDirectory(dataDir);
        File.WriteAllBytes(common.photo_filename, new Texture2D(3, 5).EncodeToPNG());
        common.scene_from = common.SCENE_PHOTOFRAME;
        GameController.fromPhoto = global::GameTest.fromPhoto = true;
        Start(scene, "wait 1");
        Vector3 size = GameObject.Find("photoPreview").transform.localScale;
        Assert.Equal(3f / 5f, size.x / size.z, 3);
    }
}
