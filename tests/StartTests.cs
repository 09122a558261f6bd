using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheGameStartsOnTheMapWithTheFirstLevelOpen()
    {
        Assert.Equal(125, Map.Instance.levelChipsList.Count);
        Assert.True(Interactable(Chip(1)));
        Assert.False(Interactable(Chip(2)));
        Assert.True(Shown(Chip(1) + "/iconHolder"));
        Assert.Equal("0", Text("Canvas/StatusBar/textFieldCoins"));
    }
}
