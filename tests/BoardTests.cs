// Jobs 8, 9 and 10: the board turn, the dice throw and the square events, then the turn order.
using GameHost;
using pumpkin.display;
using UnityEngine;
using Xunit;

public class BoardTests : Play
{
    static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    static Player P1 { get { return Get<Player>("Player1"); } }

    static bool Turn1p { get { return Get<GameController>("GameController").turn1p; } }

    static int ResultNumber()
    {
        // The frame of the result clip's mcNum child, which the tests compare with dice_no.
        return ((MovieClip)Get<MovieClipBehaviour>("result").movieClip.getChildByName("mcNum")).currentFrame;
    }

    /// <summary>Player 1 comes back from a throw of dice on square from and walks to the end.</summary>
    void Land(int from, int dice, params string[] commands)
    {
        common.scene_from = "02_dice";
        common.player1_mapLevel = from;
        common.dice_no = dice;
        Start("02_game", "wait " + (dice + 1) * 37);
        Do(commands);
    }

    static void AtSquare(int square)
    {
        // The square must match both the player's mapLevel and its board position in x and y, to
        // three places.
        Assert.Equal(square, P1.mapLevel);
        Assert.Equal(Scenes.SquarePosition(square).x, P1.transform.position.x, 3);
        Assert.Equal(Scenes.SquarePosition(square).y, P1.transform.position.y, 3);
    }

    [Fact]
    public void BoardTurnShowsBannerThenDiceMapAndQuit()
    {
        common.player1_mapLevel = 3;
        common.player2_mapLevel = 6;
        // After 60 waits the banner shows the player name but no DiceBtn. ImakokoBtn toggles the
        // world map on and off. DiceBtn opens the dice scene with scene_from set and both squares
        // and the turn unchanged.
        Start("02_game", "wait 60");
        Assert.Contains("object playerDisplay text \"なまえ1\"", Show());
        Assert.DoesNotContain("DiceBtn", Show());
        Do("wait 70", "click ImakokoBtn");
        Assert.Contains("clip WorldMap", Show());
        Do("click ImakokoBtn");
        Assert.DoesNotContain("clip WorldMap", Show());
        Do("click DiceBtn");
        Assert.Equal("02_dice", Scene);
        Assert.Equal("02_game", common.scene_from);
        Assert.Equal((3, 6, true), (common.player1_mapLevel, common.player2_mapLevel, common.turn1p));
        Start("02_game", "wait 130", "click QuitBtn");
        Assert.Equal("00_top", Scene);
    }

    [Fact]
    public void SwipeUpThrowsAndThePieceWalksTheResult()
    {
        // A swipe up throws the die. The obj's x angle is checked mid-throw and after it lands.
        // About 370 waits in, the shown number and the dice sound match dice_no. After 60 more the
        // game scene returns and the piece walks n squares from square 0.
        Start("02_dice", "swipe 400 400 400 100", "wait 60");
        Assert.InRange(GameObject.Find("obj").transform.localEulerAngles.x, 270f, 360f);
        Do("wait 180");
        Assert.InRange(GameObject.Find("obj").transform.localEulerAngles.x, 0.1f, 90f);
        Do("wait 70");
        int n = common.dice_no;
        Assert.Equal(n, ResultNumber());
        Assert.Contains(host.Lines, l => l.StartsWith("sound sound/dice" + n + "_"));
        Do("wait 60");
        Assert.Equal("02_game", Scene);
        Do("wait " + (n + 1) * 37);
        AtSquare(n);
    }

    [Theory]
    [InlineData("touch2")]
    [InlineData("touch3")]
    public void NumberButtonFliesToItsGoalAndTopReturns(string script)
    {
        // Both throw scripts must give a 3, and the obj must end with z between 299.5 and 300. A
        // tap at 750,40 then leads to the title.
        Scenes.Throw = script;
        Start("02_dice", "tap 50 180", "wait 300");
        Assert.Equal(3, common.dice_no);
        Assert.Equal(3, ResultNumber());
        Assert.InRange(GameObject.Find("obj").transform.position.z, 299.5f, 300f);
        Do("tap 750 40");
        Assert.Equal("00_top", Scene);
    }

    [Theory]
    [InlineData(0, 1, 2, "SpecialGetFrame")]
    [InlineData(0, 5, 5, "CharengeWordTitle")]
    [InlineData(0, 2, 3, "CharengeFoodTitle")]
    [InlineData(29, 2, 18, "HatenaInfo")]
    public void CountrySquareSavesTheStampAndNextFollowsTheTag(int from, int dice, int country, string next)
    {
        Land(from, dice, "wait 185");
        Assert.Contains("clip CountryInfo", Show());
        Assert.Equal(1, PlayerPrefs.GetInt("usercountry1_" + country));
        Do("click nextBtn");
        Assert.Contains("clip " + next, Show());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WordGameEndButtonIsGoodTimeoutIsBad(bool end)
    {
        // The challenge starts from square 5. endBtn is good and moves the piece 2 on to square 7,
        // while the timeout after 600 waits is bad and leaves it on 5. Either way the turn passes.
        Land(0, 5, "wait 185", "click nextBtn", "click nextBtn", "click startBtn");
        Do(end ? "click endBtn" : "wait 600");
        Assert.Contains(end ? "clip CharengeGood" : "clip CharengeBad", Show());
        Do("click nextBtn", "wait 120");
        Assert.Equal(end ? 7 : 5, P1.mapLevel);
        Assert.False(Turn1p);
    }

    [Fact]
    public void FoodGameTenTargetsIsGood()
    {
        // Ten hits 19 waits apart are good, and the piece goes 2 on from square 2 to square 4.
        Land(0, 2, "wait 185", "click nextBtn", "click nextBtn", "click startBtn");
        for (int i = 0; i < 10; i++) Do("click BallTarget", "wait 19");
        Assert.Contains("clip CharengeGood", Show());
        Do("click nextBtn", "wait 120");
        AtSquare(4);
    }

    [Fact]
    public void LosSendsThePieceBackToStart()
    {
        // From square 31, backBtn and 600 waits return the piece to square 0 and pass the turn.
        Land(29, 2, "wait 185", "click nextBtn", "click backBtn", "wait 600");
        AtSquare(0);
        Assert.False(Turn1p);
    }

    [Theory]
    [InlineData(15, "Bad01", 17, true)]
    [InlineData(7, "Bad02", 7, false)]
    [InlineData(17, "Bad03", 16, false)]
    public void MysteryPausesOrSendsBack(int from, string bad, int end, bool paused)
    {
        Land(from, 2, "wait 65");
        Assert.Contains("clip " + bad, Show());
        Do("click nextBtn", "wait 100");
        AtSquare(end);
        Assert.Equal(paused, P1.pause);
        Assert.False(Turn1p);
    }

    [Fact]
    public void PassingTheLastSquareLoadsClear()
    {
        // Square 32 + 4 runs past the last square, so 02_clear loads with turn1p left true.
        Land(32, 4, "wait 185");
        Assert.Contains(host.Lines, l => l.StartsWith("scene 02_clear"));
        Assert.True(common.turn1p);
    }

    [Theory]
    [InlineData(false, false, 0, false, false, false)]
    [InlineData(false, true, 0, true, false, false)]
    [InlineData(true, true, 0, false, true, false)]
    [InlineData(false, true, 15, false, false, false)]
    public void ChangeTurnPauseRules(bool p1, bool p2, int from, bool turn1p, bool p1After, bool p2After)
    {
        common.player1_pause = p1;
        common.player2_pause = p2;
        Land(from, from == 15 ? 2 : 4, "wait 65", "click nextBtn", "wait 250");
        Assert.Equal((turn1p, p1After, p2After), (Turn1p, P1.pause, Get<Player>("Player2").pause));
        Assert.Contains("clip DiceBtn", Show());
    }
}
