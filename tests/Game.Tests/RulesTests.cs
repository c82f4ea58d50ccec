/*
 * Checks convertNumberFormat after a bare start. Below 1000 the string comes back unchanged, and
 * larger values become K or M with two decimals.
 */
using Xunit;

public class RulesTests
{
    [Fact]
    public void NumbersShortenToThousandsGroups()
    {
        TestGame.Start();
        TestGame.RunUntil(() => UIManager.Instance != null);
        Assert.Equal("999", UIManager.Instance.convertNumberFormat("999"));
        Assert.Equal("1.50K", UIManager.Instance.convertNumberFormat("1500"));
        Assert.Equal("2.00M", UIManager.Instance.convertNumberFormat("2000000"));
    }
}
