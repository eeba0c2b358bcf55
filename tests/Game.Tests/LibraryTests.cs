/*
 * Checks that HandMover flips its UISprite between ShouZhi0 and ShouZhi1 as its tweens finish,
 * sampled after 2, 26 and 60 stepped frames.
 */
using UnityEngine;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void TheTapHandLoopsThroughITweenFinishesByName()
	{
		GameHost.Fresh();
		GameObject hand = new GameObject("hand");
		UISprite sprite = hand.AddComponent<UISprite>();
		hand.AddComponent<HandMover>().isUI = true;

		Engine.Step(2);
		Assert.Equal("ShouZhi0", sprite.spriteName);
		Engine.Step(24);
		Assert.Equal("ShouZhi1", sprite.spriteName);
		Engine.Step(34);
		Assert.Equal("ShouZhi0", sprite.spriteName);
	}
}
