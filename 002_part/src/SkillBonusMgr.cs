/*
 * Creates, tracks and removes skill pickups and applies skill effects. CreateBonusAt spawns a
 * pickup from the "BombExp" pool and lists it, and IfBonusCollision lets a monster collect one.
 * DespwanSkillBonus removes a pickup from both the list and the pool; pickups, collection and
 * ClearAllBonus all leave through it. CastSkill maps each Skill value to its effect on ShootPoint
 * or MonsterListMgr.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBonusMgr : SingletonDestroyable<SkillBonusMgr>
{
    public static SkillBonusMgr Instance
    {
        get { return mInstance; }
        set { mInstance = value; }
    }

    public SkillBonus skillBonusPrefab;

    private bool _noTimeout;

    private List<SkillBonus> myBonusList = new List<SkillBonus>();

    int[] elcDic = new int[]{3,4,5,6,7,8};
	float[] timeDic = new float[]{10,11,12,13,14,15};
	float[] samePorb = new float[]{0,0.1f,0.2f,0.3f,0.4f,0.5f};

	int lastKind = 1;

    void Start()
    {

    }

    public void CreateBonusAt(Vector3 pos, Skill magic, bool noTimeout = false)
    {
        _noTimeout = noTimeout;
        Vector3 screenPos = pos + new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        screenPos.x = Mathf.Clamp(screenPos.x, 5, Screen.width - 5);
        screenPos.y = Mathf.Clamp(screenPos.y, 5, Screen.height - 5);
        SkillBonus sb = (PoolManager.Pools["BombExp"].Spawn(skillBonusPrefab.transform)).GetComponent<SkillBonus>();
        // The pickup is placed 5 units lower on z than the given position.
        sb.transform.position = pos + Vector3.back * 5;
        if (_noTimeout)
            sb.SetUp(magic, _noTimeout);
        else
            sb.SetUp(magic);
        myBonusList.Add(sb);
    }

	public bool IfBonusCollision(Monster m)
	{
		bool result = false;
		if (myBonusList.Count<1)
			return result;
		Vector3 monsterPos = m.transform.position;
		for (int i=0;i<myBonusList.Count;i++)
		{
			Vector3 bPos = myBonusList[i].transform.position;
			// At most one pickup, the first within 100 units, is collected per call. The break
			// also stops the loop right after OnCollected has removed that entry from myBonusList.
			// The monster's kind is kept in lastKind.
			if (Vector3.SqrMagnitude(monsterPos - bPos) < 100*100)
			{
				result = true;
				lastKind = m.GetKind();
				myBonusList[i].OnCollected();
				break;
			}
		}
		return result;
	}

	public void ClearAllBonus()
	{
		// Walks backwards because each DespwanSkillBonus call removes its entry from the list.
		for(int i=myBonusList.Count-1;i>=0;i--)
			DespwanSkillBonus(myBonusList[i]);
		myBonusList.Clear();
	}

    public void DespwanSkillBonus(SkillBonus sb)
    {
        if (myBonusList.Contains(sb))
            myBonusList.Remove(sb);
        if (PoolManager.Pools["BombExp"].IsSpawned(sb.transform))
            PoolManager.Pools["BombExp"].Despawn(sb.transform);
    }

    public void CastSkill(Skill _skill,Vector3 pos,int level = 1)
    {
		int cLevel = Mathf.Clamp(level - 1,0,5);
        if (_skill == Skill.FIRE)
        {
            ShootPoint.Instance.OnFire();
        }
        else if (_skill == Skill.SLOW)
        {
            // The last argument starts at 5 and grows by the player's SLOW bonus.
            MonsterListMgr.Instance.OnSlow(0.5f, 1f, 5f + Player.Instance.GetSkillAdd(Skill.SLOW));
            ExplosionMgr.Instance.MakeIceExp(pos);
        }
        else if (_skill == Skill.ERASE)
        {
            MonsterListMgr.Instance.ClearFront(10);
        }
        else if (_skill == Skill.COLORCHANGE)
        {
            ShootPoint.Instance.OnChange();
        }
        else if (_skill == Skill.AJUST)
        {
			MonsterListMgr.Instance.OnAjustBird();
        }
        else if (_skill == Skill.ERASE2)
        {
            // A negative level marks a collected pickup, which uses fixed strengths: 5 for ERASE2,
            // 12 for FROZEN and no full clear for COLORERASE. Otherwise the player's skill bonus
            // sets them.
            if (level < 0)
                ShootPoint.Instance.OnElc(5);
            else
                ShootPoint.Instance.OnElc((int)Player.Instance.GetSkillAdd(Skill.ERASE2));
        }
        else if (_skill == Skill.REPLACEBALL)
        {
			ShootPoint.Instance.OnAny();
        }
        else if (_skill == Skill.FROZEN)
        {
            if (level < 0)
                MonsterListMgr.Instance.OnFrozen(12f);
            else
                MonsterListMgr.Instance.OnFrozen(Player.Instance.GetSkillAdd(Skill.FROZEN));
        }
        else if (_skill == Skill.COLORERASE)
        {
            if (level < 0)
                ShootPoint.Instance.OnColorErase(false);
            else
            {
                bool clear = false;
                // The skill bonus acts as a probability: a value of 0.3 gives a 30 percent chance
                // of a full clear.
                if (Random.Range(0, 100f) < Player.Instance.GetSkillAdd(Skill.COLORERASE) * 100)
                    clear = true;
				ShootPoint.Instance.OnColorErase(clear);
            }
        }
    }

    public int GetNumBonus()
    {
        return myBonusList.Count;
    }
}
