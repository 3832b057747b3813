// Jobs 6 and 7: plane select, turn select, departure and game start.
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class DepartureTests : Play
{
    public DepartureTests()
    {
        // Profiles 2 and 3 are the pair for every test here, since xUnit builds a new instance for
        // each test.
        Profile(2, "Aki", 1);
        Profile(3, "Ben", 2);
        user.setGameUser(new[] { 2, 3 });
    }

    static int Frame(string clip)
    {
        // The current frame of the named clip on the overlay camera's stage.
        return Host.FindClip(MovieClipOverlayCameraBehaviour.instance.stage, clip).currentFrame;
    }

    [Fact]
    public void EachPlayerPicksAWrappingPlaneThenTurnSelectOpens()
    {
        // The plane frame wraps both ways: leftBtn from 1 gives 3 and rightBtn from 3 gives 1.
        // Aki's okBtn saves plane 2, and then Ben's turn starts back on plane frame 1 with chara
        // frame 4. His leftBtn saves plane 3.
        Start("01_plane_select", "click leftBtn");
        Assert.Equal(3, Frame("planeType"));
        Do("click rightBtn");
        Assert.Equal(1, Frame("planeType"));
        Do("click rightBtn", "click okBtn");
        Assert.Equal(2, user.getUserPlane(2));
        Assert.Equal("01_plane_select", Scene);
        Assert.Contains("label \"Ben\"", Show());
        Assert.Equal(1, Frame("planeType"));
        Assert.Equal(4, Frame("chara"));
        Do("click leftBtn", "click okBtn");
        Assert.Equal(3, user.getUserPlane(3));
        Assert.Equal("01_turn_select", Scene);
    }

    [Theory]
    [InlineData(1, 3)]
    [InlineData(2, 2)]
    public void TurnSelectSetsWhoGoesFirstThenDepartureLeadsToTheGame(int changes, int first)
    {
        // One change puts profile 3 first and two put profile 2 first. The second user is the
        // other one, 5 - first, because the pair's IDs add to 5.
        common.player1_mapLevel = 5;
        common.player2_mapLevel = 7;
        Start("01_turn_select", Enumerable.Repeat("click changeBtn", changes).Append("click okBtn").ToArray());
        Assert.Equal(first, user.gameUserList[0]);
        Assert.Equal(5 - first, user.gameUserList[1]);
        Assert.Equal("01_departure", Scene);
        Assert.Contains(host.Lines, l => l == "sound sound/start1" || l == "sound sound/start2");
        // Departure still holds after 119 waits and has moved to 02_start by 121. The start screen
        // resets both squares to 0 and loads 02_game after 180 waits, not 179.
        Do("wait 119");
        Assert.Equal("01_departure", Scene);
        Do("wait 2");
        Assert.Equal("02_start", Scene);
        Assert.Equal(0, common.player1_mapLevel + common.player2_mapLevel);
        Do("wait 179");
        Assert.DoesNotContain(host.Lines, l => l.StartsWith("scene 02_game"));
        Do("wait 1");
        Assert.StartsWith("scene 02_game", host.Lines.Last(l => l.StartsWith("scene ")));
    }

    [Theory]
    [InlineData(0, 2, "default/face1", "default/face2")]
    [InlineData(1, 3, "default/face2", "default/face1")]
    public void TurnSelectShowsTheOrderOnScreenByType(int changes, int bg, string left, string right)
    {
        // Without okBtn only the screen changes: 0 changes gives bg 2 with face1 left, 1 change
        // gives bg 3 with the faces swapped, and gameUserList stays {2, 3}.
        Start("01_turn_select", Enumerable.Repeat("click changeBtn", changes).ToArray());
        string show = Show();
        Assert.Equal(bg, Frame("bg"));
        Assert.Contains("userImage1 texture " + left, show);
        Assert.Contains("userImage2 texture " + right, show);
        Assert.Equal(new[] { 2, 3 }, user.gameUserList);
    }

    [Theory]
    [InlineData("01_plane_select", "key Escape", "01_user_select")]
    [InlineData("01_plane_select", "click backBtn", "01_user_select")]
    [InlineData("01_plane_select", "click menuBtn", "00_top")]
    [InlineData("01_turn_select", "key Escape", "01_plane_select")]
    public void BackLeavesWithoutSaving(string scene, string command, string to)
    {
        // One change is made first (a plane or the order), and each way out must leave plane 1 for
        // profile 2 and the pair unchanged.
        Start(scene, scene == "01_turn_select" ? "click changeBtn" : "click rightBtn", command);
        Assert.Equal(to, Scene);
        Assert.Equal(1, user.getUserPlane(2));
        Assert.Equal(new[] { 2, 3 }, user.gameUserList);
    }
}
