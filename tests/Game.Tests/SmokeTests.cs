using UnityEngine;
using Xunit;

public class SmokeTests : EngineTest
{
	[Fact]
	public void FreshSaveOpensFirstLevel()
	{
		LevelList levelList = MainCamera().AddComponent<LevelList>();
		levelList.InitSaveData();
		Assert.False(levelList.GetLevel(0).isLocked);
		Assert.True(levelList.GetLevel(1).isLocked);
	}
}
