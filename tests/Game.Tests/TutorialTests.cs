using UnityEngine;
using Xunit;

public class TutorialTests
{
	const string UI = "/UIRoot/InGameUI";
	const string Talk = UI + "/TalkingPanel/Talk";
	const string Hand = "/InGameHand";

	// A new player starts in the tutorial, touches beside each talk and shoots where the hand points; once no hand
	// comes, the chain runs to its end, the panel's button leads to the map, and the next start goes straight there.
	[Fact]
	public void ANewPlayerPlaysTheTutorialFirstAndGoesOnToTheMapFromItsPanel()
	{
		GameHost.Open("LogoScene");
		string output = LevelTests.Until(() => TalkingPanel.IsShowing && GameHost.Shown(Talk), "step 5");
		output += GameHost.Continue("print " + Talk);
		Assert.Contains(Talk + " label: 新手教学\n\n跟着提示发射小球\n", output);
		int talks = 0, hands = 0;
		for (int i = 0; i < 300 && !GameHost.Shown(UI + "/TutorialPanel"); i++)
		{
			if (TalkingPanel.IsShowing && GameHost.Shown(Talk))
			{
				talks++;
				output += GameHost.Continue("finger down 554 450", "finger up 554 450", "step 5");
			}
			else if (GameHost.Shown(Hand))
			{
				hands++;
				Vector3 at = GameObject.Find(Hand).transform.position - new Vector3(100, -127, 0);
				Assert.True(MonsterListMgr.Instance.IsFrozen());
				Assert.Contains(MonsterListMgr.Instance.GetMyList(), m => Vector3.Distance(m.transform.position, at) < 25 && m.GetKind() == ShootPoint.Instance.GetNowKind());
				output += LevelTests.Shoot(at);
			}
			else
			{
				output += GameHost.Continue("step 5");
			}
		}
		Assert.True(GameHost.Shown(UI + "/TutorialPanel"));
		Assert.True(talks >= 2 && hands >= 5, talks + " talks, " + hands + " hands");
		output += GameHost.Continue("tap " + UI + "/TutorialPanel/Menu", "step 200");
		Assert.Equal("mainScene", Application.loadedLevelName, true);
		output += LevelTests.Relaunch();
		Assert.Equal("mainScene", Application.loadedLevelName, true);
		Assert.DoesNotContain("Exception:", output);
	}
}
