// Jobs 1, 2, 3 and 12: the title, how-to, player select and passport select screens.
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void TitleStartPlaysTheExitAndOpensPlayerSelect()
    {
        Start("00_top", "click TopStartBtn", "wait 3");
        Assert.Equal("01_user_select", Scene);
    }
}
