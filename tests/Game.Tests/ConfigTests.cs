/*
 * Checks stage one as ResourcesMgr gives it: for each wave, the generated balls number at least
 * the wave's ElementNum, and the first ElementNum balls have kinds listed in the wave's elements.
 * The stage must also have victory conditions and a description in two parts split by '|'.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ConfigTests
{
	[Fact]
	public void StageOneGivesWavesOfItsColoursAndGoals()
	{
		GameHost.Fresh();
		Stage stage = ResourcesMgr.Instance.GetStage(1, 1);
		MonsterCreator creator = new GameObject("MonsterCreator").AddComponent<MonsterCreator>();
		Assert.NotEmpty(stage.GetWaveList());
		foreach (Wave wave in stage.GetWaveList())
		{
			List<MonsterCreator.TmpMonsterInfo> balls = creator.GenerateWaveElement(stage, wave.Id);
			Assert.True(balls.Count >= wave.ElementNum);
			for (int i = 0; i < wave.ElementNum; i++)
				Assert.Contains(balls[i].Kind.ToString(), wave.ElementList);
		}
		Assert.NotEmpty(stage.GetVictoryConditionList());
		Assert.Equal(2, stage.Description.Split('|').Length);
	}
}
