using Xunit;
public class SmokeCheck
{
    [Fact]
    public void PlaysStageOne()
    {
        TestGame.NewPlayer();
        TestGame.OpenStage(0, 0);
        TestGame.Draw(TestGame.Path(0, 0));
        TestGame.Run("wait 4");
        Assert.True(TestGame.IsOpen(GameScene.ResultPop));
    }
}
