using UnityEngine;
using Xunit;

public class TutorialTests
{
	const string UI = "/UIRoot/InGameUI";
	const string Talk = UI + "/TalkingPanel/Talk";
	const string Hand = "/InGameHand";

	// The player taps each talk and shoots where the hand points; once no hand comes, the chain runs to its end.
	[Fact]
	public void TheTutorialTalksPointsWhereToShootAndEndsOnItsPanel()
	{
		string output = GameHost.RunOnMap("send /LevelMgr LoadLevelByLoading -2") + LevelTests.Until(() => TalkingPanel.IsShowing && GameHost.Shown(Talk), "step 5");
		output += GameHost.Continue("print " + Talk);
		Assert.Contains(Talk + " label: 新手教学\n\n跟着提示发射小球\n", output);
		int talks = 0, hands = 0;
		for (int i = 0; i < 300 && !GameHost.Shown(UI + "/TutorialPanel"); i++)
		{
			if (TalkingPanel.IsShowing && GameHost.Shown(Talk))
			{
				talks++;
				// A touch on the talk: its button's click and the finger lifting.
				output += GameHost.Continue("tap " + Talk, "finger down 0 0", "finger up 0 0", "step 5");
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
		Assert.DoesNotContain("Exception:", output);
	}
}
