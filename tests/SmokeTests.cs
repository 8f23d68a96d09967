public class SmokeTests
{
    [Fact]
    public void Runs() => Assert.Equal("ab", "abc".Left(2));
}
