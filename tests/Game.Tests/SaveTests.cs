using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void CoinsAndLevelAreKeptAcrossTwoLoads()
    {
        StartGame();
        int coins = Game.PlayerCoinNumber;
        Game.AddCoin(25);
        Game.AddLvIndex();
        Assert.Equal("" + (coins + 25), Find<UILabel>("UI Root/Panel-Coin/Sprite-Coin/Label-Coin").text);

        Restart();

        Assert.Equal(coins + 25, Game.PlayerCoinNumber);
        Assert.Equal(2, Game.CurrentLevelIndex);
        NoErrors();
    }
}
