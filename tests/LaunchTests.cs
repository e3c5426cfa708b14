using UnityEngine;
using Xunit;

public class LaunchTests : Game
{
	[Fact]
	public void FirstLaunchWritesDefaultsAndShowsTheTitle()
	{
		Launch();
		Assert.Equal(1, PlayerPrefs.GetInt("model"));
		Assert.Equal(1, PlayerPrefs.GetInt("stage"));
		Assert.Equal(0, Listener.mode);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Contains("ReportProgress YOUR_THANKS_ACHIEVEMENT_ID", printed.ToString());
	}
}
