// Jobs 1, 2, 3 and 12: the title, how-to, player select and passport select screens.
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void TitleStartPlaysTheExitAndOpensPlayerSelect()
    {
        // Three waits let the title's exit play before the player select opens.
        Start("00_top", "click TopStartBtn", "wait 3");
        Assert.Equal("01_user_select", Scene);
    }

    [Fact]
    public void TitleHowtoOpensTheGuideAndBackKeyQuits()
    {
        Start("00_top", "click TopAsobikataBtn");
        Assert.Equal("04_howto", Scene);
        // The first Escape goes from the guide back to the title, and the second one on the title
        // sets host.Quit.
        Do("key Escape", "key Escape");
        Assert.Equal("00_top", Scene);
        Assert.True(host.Quit);
    }

    [Fact]
    public void TitlePassportButtonOnlyWithAProfile()
    {
        // With no profile the button is missing; once profile 3 exists it leads to the passport
        // select.
        Start("00_top");
        Assert.DoesNotContain("TopPassportBtn", Show());
        Profile(3, "あおい");
        Start("00_top", "click TopPassportBtn");
        Assert.Equal("03_passport_select", Scene);
    }

    [Fact]
    public void HowtoPagesHideTheArrowsAtTheEndsAndBackReturnsToTitle()
    {
        Start("04_howto");
        Assert.Contains("clip Howto01", Show());
        Assert.DoesNotContain("leftBtn", Show());
        // Four rightBtn clicks reach Howto05 and hide rightBtn. The fifth click has no effect, so
        // one leftBtn gives Howto04.
        Do("click rightBtn", "click rightBtn", "click rightBtn", "click rightBtn");
        Assert.Contains("clip Howto05", Show());
        Assert.DoesNotContain("rightBtn", Show());
        Do("click rightBtn", "click leftBtn");
        Assert.Contains("clip Howto04", Show());
        Do("click backBtn");
        Assert.Equal("00_top", Scene);
    }

    [Fact]
    public void PlayerSelectPairsTwoProfilesForThePlaneSelect()
    {
        Profile(1, "あい");
        Profile(2, "うえ");
        Profile(4, "おか");
        // With the flag set the attention clip covers the list until nextBtn. Profiles 1, 2 and 4
        // are listed and slot 3 offers createBtn3. Picking 4 and 1 shows okBtn, a second click on
        // 4 removes it, and picking 2 then saves users 1 and 2 and clears the flag.
        PlayerPrefs.SetInt("SHOW_USER_SELECT_ATENTION", 1);
        Start("01_user_select");
        Assert.Contains("clip InitStartAtention", Show());
        Assert.DoesNotContain("label \"あい\"", Show());
        Do("click nextBtn", "wait 2");
        Assert.DoesNotContain("InitStartAtention", Show());
        Assert.Contains("label \"あい\"", Show());
        Assert.Contains("createBtn3", Show());
        Do("click selectBtn4", "click selectBtn1");
        Assert.Contains("okBtn", Show());
        Do("click selectBtn4");
        Assert.DoesNotContain("okBtn", Show());
        Do("click selectBtn2", "click okBtn");
        Assert.Equal(new[] { 1, 2 }, user.gameUserList);
        Assert.Equal(0, PlayerPrefs.GetInt("SHOW_USER_SELECT_ATENTION"));
    }

    [Fact]
    public void PlayerSelectDeleteAsksAndYesRemovesTheProfile()
    {
        Profile(1, "あい");
        Profile(2, "うえ");
        // noBtn keeps profile 2, while yesBtn empties its name, drops it from the selection so
        // okBtn is gone, closes the dialog and turns its slot into createBtn2.
        Start("01_user_select", "click selectBtn1", "click selectBtn2", "click deleteBtn2", "click noBtn", "wait 2");
        Assert.Equal("うえ", user.getUserName(2));
        Do("click deleteBtn2", "click yesBtn", "wait 2");
        Assert.Equal(string.Empty, user.getUserName(2));
        string screen = Show();
        Assert.DoesNotContain("okBtn", screen);
        Assert.DoesNotContain("InitSelectUserDeleteDialog", screen);
        Assert.Contains("createBtn2", screen);
    }

    [Fact]
    public void PassportSelectShowsExistingProfilesAndOpensTheChosenPassport()
    {
        Profile(2, "うえ");
        // Only the slot with a profile gets a select button, and choosing it sets passport_userID
        // before the passport opens.
        Start("03_passport_select");
        string screen = Show();
        Assert.Contains("selectBtn2", screen);
        Assert.DoesNotContain("selectBtn1", screen);
        Do("click selectBtn2");
        Assert.Equal(2, common.passport_userID);
        Assert.Equal("03_passport", Scene);
    }
}
