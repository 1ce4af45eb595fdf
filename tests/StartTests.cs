using Xunit;

public class StartTests
{
	[Fact]
	public void LoadingScreenHidesAndInputStarts()
	{
		GameHost host = Play.Start(5);
		Assert.True(Profile.loaded);
		Assert.Null(GameHost.Find("Loading"));
		Assert.True(Control.enableControl);
		host.Do("tapmap garden_bed");
		Assert.NotNull(GameHost.Find("PlantMenu"));
	}
}
