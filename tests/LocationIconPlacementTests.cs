using Xunit;

public class LocationIconPlacementTests
{
    [Fact]
    public void PathPrefixesTheIconAndIsEmptyWithout()
    {
        LocationIconPlacement copy = new LocationIconPlacement(new LocationIconPlacement(null) { Icon = "Tower", Xscale = 2f });

        Assert.Equal("UI/MapProp/Tower", copy.Path);
        Assert.Equal(2f, copy.Xscale);
        Assert.Equal(string.Empty, new LocationIconPlacement(null).Path);
    }
}
