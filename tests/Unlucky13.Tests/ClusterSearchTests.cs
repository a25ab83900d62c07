using Xunit;

public class ClusterSearchTests
{
    [Fact]
    public void FindsOnlyTheConnectedTilesOfTheSameType() {
        int[,] board = {
            { 1, 1, 2 },
            { 0, 1, 2 },
            { 1, 0, 2 },
        };
        var points = Algorithms.FindPointsOfTypeNearPoint(0, 0, board);
        Assert.Equal(3, points.Count);
        Assert.Contains(new Point(1, 1), points);
        Assert.DoesNotContain(new Point(0, 2), points);
    }
}
