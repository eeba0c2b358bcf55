using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts the chain on the ring track for ring-run rounds. A ring-run mission plays rounds 1 to 5 on
/// it, the first once the game enters RINGRUN and each next one when the round banner closes. On
/// the endless level, "PathChange" true enters RINGRUN, whose round starts on the next frame (the
/// message comes from inside the chain's own pass over its balls), and false goes back to a normal
/// track. Round is the current round; older round reports are ignored by their listeners.
/// </summary>
public class RingRunPathChanger : MonoBehaviour
{
	public static int Round = 1;

	private bool isRing;

	private void Awake()
	{
		Round = 1;
	}

	private void Start()
	{
		Messenger<int>.AddListener("RingRoundOverDelay", OnRingRoundOverDelay);
		Messenger<bool>.AddListener("PathChange", OnPathChange);
	}

	private void OnDestroy()
	{
		Messenger<int>.RemoveListener("RingRoundOverDelay", OnRingRoundOverDelay);
		Messenger<bool>.RemoveListener("PathChange", OnPathChange);
		LevelMgr.Instance.SetIsRing(false, 0);
	}

	private void Update()
	{
		if (!isRing && GameStateController.Instance.GetGameState() == GameState.RINGRUN)
		{
			StartRound(LevelConfig.IsRingRunMission ? 1 : Round + 1);
		}
	}

	private void OnRingRoundOverDelay(int numRound)
	{
		if (LevelConfig.IsRingRunMission && numRound < 5)
		{
			StartRound(numRound + 1);
		}
	}

	private void OnPathChange(bool toRing)
	{
		if (toRing == isRing)
			return;
		if (toRing)
		{
			GameStateController.Instance.ChangeToState(GameState.RINGRUN);
		}
		else
		{
			isRing = false;
			LevelMgr.Instance.SetIsRing(false, Random.Range(0, 3));
			GameStateController.Instance.SetState(GameState.RUN);
			InGameUI.Instance.OnDisBallShower();
			MonsterListMgr.Instance.ChangeMyList(new List<Monster>());
			ShootPoint.Instance.ClearRingShoot();
			ShootPoint.Instance.RefreshMonster();
		}
	}

	private void StartRound(int round)
	{
		isRing = true;
		Round = round;
		LevelMgr.Instance.SetIsRing(true, 0);
		ShootPoint.Instance.ClearRingShoot();
		MonsterListMgr.Instance.ChangeMyList(MonsterCreator.Instance.GetSpecialList());
		ShootPoint.Instance.RefreshMonster();
	}
}
