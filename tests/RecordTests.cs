using System.IO;
using UnityEngine;
using Xunit;

public class RecordTests
{
	[Fact]
	public void FreshSaveHasDefaultsAndSettingsSurviveUnderTheirKeys()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Assert.Equal(0, Record.GetCurrentStage());
		Assert.Equal(GlobalDefine.DEFAULT_LIFE, Record.GetLifeCount());
		Assert.Equal(0, Record.GetLR());
		Assert.Equal(1, Record.GetBGM());
		Assert.Equal(0, Record.GetClear(0));

		Record.SetClear(4, 1, false);
		Record.SetLifeCount(0);
		Assert.Contains("stg_005=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "prefs.txt")));
		Assert.Equal(0, Record.GetLifeCount());
	}
}
