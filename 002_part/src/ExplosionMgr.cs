using UnityEngine;
using System.Collections;

/// <summary>
/// The level's effects, asked for by name. Effects come from the BombExp pool (the gold coin and
/// flash effects from BonusPool); those that do not send themselves back are despawned after their
/// play time.
/// </summary>
public class ExplosionMgr : SingletonDestroyable<ExplosionMgr>
{
	public BirdPar birdExpPrefab;
	public BirdPar colorEraseExpPrefab;
	public BirdPar colorChangeExpPrefab;
	public Transform bombExpPrefab;
	public Transform electricPrefab;
	public Transform iceBreakPrefab;
	public Transform iceExpPrefab;
	public Transform fireBombPrefab;
	public Transform crystalPrefab;
	public FlyMonster coinPrefab;
	public TimeAddBonus timeAddPrefab;
	public TimeAddVFX timeVFXPrefab;
	public PathParticle pathParPrefab;
	public ShowGoldCoinEffect goldCoinPrefab;
	public FlashOfLightDespawned flashPrefab;
	public GameObject iceObj;

	private void Awake()
	{
		UtilAlgorithm.InitDic();
	}

	private Transform Spawn(Transform prefab, Vector3 pos, float life)
	{
		Transform t = PoolManager.Pools["BombExp"].Spawn(prefab, pos, Quaternion.identity);
		StartCoroutine(DespawnLater(t, life));
		return t;
	}

	private IEnumerator DespawnLater(Transform t, float time)
	{
		yield return new WaitForSeconds(time);
		if (PoolManager.Pools["BombExp"].IsSpawned(t))
		{
			PoolManager.Pools["BombExp"].Despawn(t);
		}
	}

	private void MakeColored(BirdPar prefab, Vector3 pos, int kind)
	{
		Spawn(prefab.transform, pos, 1f).GetComponent<BirdPar>().SetColor(UtilAlgorithm.GetColorByKind(kind));
	}

	public void MakeBirdExp(Vector3 pos, int kind)
	{
		MakeColored(birdExpPrefab, pos, kind);
	}

	public void MakeColorEraseExp(Vector3 pos, int kind)
	{
		MakeColored(colorEraseExpPrefab, pos, kind);
	}

	public void MakeColorChangeExp(Vector3 pos, int kind)
	{
		MakeColored(colorChangeExpPrefab, pos, kind);
	}

	public void MakeBombExp(Vector3 pos)
	{
		Spawn(bombExpPrefab, pos, 1.5f);
	}

	public void MakeElectric(Vector3 pos)
	{
		Spawn(electricPrefab, pos, 0.5f);
	}

	public void PlayIceBreakPar(Vector3 pos)
	{
		Spawn(iceBreakPrefab, pos, 1f);
	}

	public void MakeIceExp(Vector3 pos)
	{
		Spawn(iceExpPrefab, pos, 1.5f);
	}

	public void MakeCrystalPar(Vector3 pos)
	{
		Spawn(crystalPrefab, pos, 1f);
	}

	/// <summary>
	/// Plays at the cannon while the fire blast charges.
	/// </summary>
	public void MakeFireBombPar()
	{
		Spawn(fireBombPrefab, ShootPoint.Instance.transform.position + Vector3.back, 1f);
	}

	/// <summary>
	/// Kind 0 is a coin flying to the cannon; kinds 1 to 4 are combo gems.
	/// </summary>
	public void MakeCoins(Vector3 pos, int count, int kind = 0)
	{
		for (int i = 0; i < count; i++)
		{
			Transform t = PoolManager.Pools["BombExp"].Spawn(coinPrefab.transform, pos + Vector3.back * 3, Quaternion.identity);
			t.GetComponent<FlyMonster>().Init(kind);
		}
	}

	/// <summary>
	/// The time flies to the clock in particles that add it on arrival; split shares it among five.
	/// </summary>
	public void MakeTimeAddPar(Vector3 pos, float time, bool split = true)
	{
		int num = split ? 5 : 1;
		for (int i = 0; i < num; i++)
		{
			Transform t = PoolManager.Pools["BombExp"].Spawn(timeAddPrefab.transform, pos, Quaternion.identity);
			t.GetComponent<TimeAddBonus>().SetUp(time / num);
		}
	}

	public void MakeTimeVFXPar()
	{
		Transform t = PoolManager.Pools["BombExp"].Spawn(timeVFXPrefab.transform);
		t.GetComponent<TimeAddVFX>().SetUp();
	}

	/// <summary>
	/// A particle runs once along each track of the level to show where the chain will go.
	/// </summary>
	public void MakePath()
	{
		int numPath = LevelConfig.DoublePath ? 2 : 1;
		for (int id = 0; id < numPath; id++)
		{
			PathParticle pp = ((GameObject)Instantiate(pathParPrefab.gameObject)).GetComponent<PathParticle>();
			pp.ParPath.nodes.Clear();
			int length = LevelMgr.Instance.GetPathLength(id);
			for (int step = 0; step < length; step += (int)MonsterListMgr.disStep)
			{
				pp.ParPath.nodes.Add(LevelMgr.Instance.GetPosByStep(step, id));
			}
			pp.ParPath.nodes.Add(LevelMgr.Instance.GetPosByStep(length - 1, id));
			pp.LifeTime = 2.5f;
			Destroy(pp.gameObject, pp.LifeTime);
		}
	}

	public void PlayIce(bool play)
	{
		iceObj.SetActive(play);
	}

	public void PlayNice()
	{
		InGameUI.Instance.PlayNice();
	}

	public void ShowGoldCoinEffect(Vector3 pos)
	{
		PoolManager.Pools["BonusPool"].Spawn(goldCoinPrefab.transform, pos, Quaternion.identity);
	}

	public void FlashOfLightEffect()
	{
		PoolManager.Pools["BonusPool"].Spawn(flashPrefab.transform, Vector3.back * 5, Quaternion.identity);
	}
}
