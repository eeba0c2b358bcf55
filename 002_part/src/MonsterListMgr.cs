/*
 * Moves a chain of balls along one or two level paths. It keeps the balls spaced, spawns new ones
 * at the start, resolves incoming balls that hit the chain, removes matched or blasted balls and
 * reports balls that reach the end. myList is ordered front to tail: index 0 has the largest step,
 * and the last entry is the newest ball near the start. Each frame Update spawns, advances the
 * tail and the kind-0 pushers, then walks the chain from the tail forward so each ball stays at
 * least disStep ahead of the one behind it. Gaps left by removals are closed by pulling the ball
 * in front of the gap backward through attractingList, and groups can be driven backward through
 * backingList, both paced by the "back", "attrack" and "run" speed controllers. Incoming balls
 * enter through IfCollision, matches are found by CheckChains, and removals go through OnRemoved
 * so the side lists, shooter kind and end-of-level messages follow myList.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Kinds are plain ints with special handling. Kind 0 is for pusher balls, kinds 10 to 14 are
/// effect balls resolved in IfCollision, kind 15 forces a clear in CheckChains, and kind 16 keeps
/// its colour in ColorChange.
/// </summary>
public class MonsterListMgr : SingletonDestroyable<MonsterListMgr>
{
    /// <summary>
    /// Step spacing between neighbouring balls. Most step thresholds are built from it: disStep +
    /// 10 = 60 for "near", disStep + 30 = 80 for joining a pull, and disStep + 40 = 90 for a gap
    /// worth closing or a link in a match.
    /// </summary>
    public static float disStep = 50;
    public Monster monsterPrefab;
    private int maxMonsterCount = 35;
    private float age = 50;
    /// <summary>
    /// The inspector value is replaced in Start by 100, scaled by the debug speed and, on normal
    /// levels, by LevelConfig.BallSpeed. MultStepSpeed later resets it to 100 times its argument.
    /// </summary>
    public float stepSpeed = 160;
    /// <summary>
    /// Squared world distance of 50 units, used for hit and spacing tests. Compare it only with
    /// GetDistSqr results, which drop z.
    /// </summary>
    private float disSqr = 50 * 50;
    public BirdAjuster myAjuster;
    /// <summary>
    /// The chain, front first. Index 0 has the largest step and is next to reach the path end, and
    /// the last index is the newest spawn near the start. On two paths, all path-0 balls come
    /// before all path-1 balls.
    /// </summary>
    private List<Monster> myList = new List<Monster>();
    /// <summary>
    /// Scratch list filled by CheckChains, ClearColor, ClearBomb, ClearFire and MakeElcClear, and
    /// consumed by ClearAndCheck. Each filler empties it first.
    /// </summary>
    private List<Monster> clearList = new List<Monster>();
    /// <summary>
    /// Balls being pulled backward to close a gap, ordered tail to front. Element 0 is the ball
    /// just in front of the gap and is the one CheckAttract marks BACKING; the others are dragged
    /// after it.
    /// </summary>
    private List<Monster> attractingList = new List<Monster>();
    /// <summary>
    /// Balls driven backward by the "back" controller, ordered front to tail. Element 0 leads, and
    /// each later ball is pushed to stay one spacing behind the one before it. CanAddMonster
    /// refuses to spawn while this list is non-empty.
    /// </summary>
    private List<Monster> backingList = new List<Monster>();
    /// <summary>
    /// Kind-0 balls registered at spawn. Update advances each of them directly every frame, so each
    /// one pushes the group ahead of it independently of the tail.
    /// </summary>
    private List<Monster> pushList = new List<Monster>();
    /// <summary>
    /// Path-0 balls parked far off-screen after slipping below step 1, plus tutorial presets.
    /// AddMonster takes from the end of the list, so the most recently parked ball re-enters first.
    /// </summary>
    private List<Monster> removedList = new List<Monster>();
    /// <summary>
    /// Same parking list for path-1 balls.
    /// </summary>
    private List<Monster> removedList2 = new List<Monster>();

    public List<BadTower> btList = new List<BadTower>();

    /// <summary>
    /// Buffer returned by GetShootableMonster. Callers receive this same instance, so its contents
    /// change on the next call.
    /// </summary>
    private List<int> tmpList = new List<int>();

    /// <summary>
    /// Ring round number, refreshed in ChangeMyList and sent with every RingRoundOver broadcast.
    /// </summary>
    private int nowRound = 1;
    /// <summary>
    /// Number of newly created balls, compared with MonsterCreator's total. Parked balls
    /// re-entering are not counted, and NeedEndless levels never count.
    /// </summary>
    private int monsterCount;
    /// <summary>
    /// Size of the current wave. waveNum counts spawns since the last roll-over, and AddMonster
    /// refreshes both once waveNum exceeds this.
    /// </summary>
    private int curWaveCount;
    private int waveNum;
    /// <summary>
    /// Balls that reached the end while the state was RUN. OnBallIn compares it with the level's
    /// health limit.
    /// </summary>
    private int lostHealth;
    public int ReLifeTime;
    /// <summary>
    /// While true, Update's movement multiplier is 0, so neither the tail nor the pushers advance
    /// on their own.
    /// </summary>
    private bool frozen;
    private SpeedControllerMgr SCMgr;
    /// <summary>
    /// Front ball's step, recorded when a removal starts with two or fewer balls in the chain.
    /// ShowEndScore passes it to ScoreMgr.
    /// </summary>
    private float lastStep;

    /// <summary>
    /// Opening rush flag, set and cleared by Update. While it is set the tail moves at five times
    /// speed, and attract scans, pulls and back motion are suspended.
    /// </summary>
    public bool IsSpeedUp;
    public bool IsRoll;
    public bool IsSpeedDown;
    public bool Pause;

    /// <summary>
    /// Neighbours visited so far by the recolour chain toward the tail (Left) and toward the front
    /// (Right). ColorChange resets both to 0 before starting.
    /// </summary>
    private static int numLeft = 3;
    private static int numRight = 3;

    /// <summary>
    /// Last path-0 ball in myList on two paths, or null when path 0 has none or there is one path.
    /// </summary>
    private Monster endMonster;

    /// <summary>
    /// Anchor picked inside CheckBack to seed backingList. It is set back to null before CheckBack
    /// returns.
    /// </summary>
    private Monster backMonster;
    /// <summary>
    /// Reads and writes the mInstance held by the SingletonDestroyable base.
    /// </summary>
    public static MonsterListMgr Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    /// <summary>
    /// Index just past endMonster, which on two paths is both the number of path-0 balls and the
    /// first path-1 index. It is 0 when endMonster is null or no longer in myList. Example: [A0,
    /// B0, C1, D1] with endMonster B gives 2.
    /// </summary>
    private int endOfList0
    {
        get
        {
            if (endMonster != null && myList.Contains(endMonster))
            {
                return myList.IndexOf(endMonster) + 1;
            }
            else
            {
                return 0;
            }
        }
        set
        {

        }
    }

   
    public int AttractCount()
    {
        return attractingList.Count;
    }
    public int GetId(Monster m)
    {
        if (myList.Contains(m))
        {
            return myList.IndexOf(m);
        }
        else
        {
            return -1;
        }

    }
    //Shootable Monsters
    public List<int> GetShootableMonster()
    {
        tmpList.Clear();

        // Collects each normal-bird kind once, in chain order from the front, and ignores other
        // kinds.
        foreach (Monster m in myList)
        {
            if (tmpList.Contains(m.GetKind())) continue;
            if (UtilAlgorithm.IsNormalBird(m.GetKind()))
            {
                tmpList.Add(m.GetKind());
            }
        }

        // With no normal bird left, kind 1 is returned, so the result is never empty. OnRemoved
        // relies on this when it picks a random index from it.
        if (tmpList.Count < 1)
        {
            tmpList.Add(1);
        }
        return tmpList;
    }
    public List<Monster> GetMyList()
    {
        return myList;
    }

    /// <summary>
    /// Swaps in a prepared chain. Current balls are moved off-screen without despawning, and every
    /// list, parked ones included, is emptied. The given balls are then appended in their order, so
    /// _list must already be front first.
    /// </summary>
    public void ChangeMyList(List<Monster> _list)
    {
        nowRound = RingRunPathChanger.Round;
        ClearAllMonsters(false, true);

        foreach (Monster m in _list)
        {
            myList.Add(m);
        }
    }

    /// <summary>
    /// Tests whether m has caught up with the ball behind it at index + 1: their gap is under
    /// disStep + 5 = 55 steps, or m has fallen behind it. On contact, a BACKING m starts a backward
    /// knock through CheckBack. m is checked for a match unless the ball behind is kind 0, and the
    /// chain is rescanned for gaps. The last ball in the chain never counts as colliding.
    /// </summary>
    public bool IfBackCollision(Monster m)
    {
        bool t = false;
        if (myList.IndexOf(m) < myList.Count - 1)
        {
            if (GetDeltaStep(myList[myList.IndexOf(m) + 1], m) < disStep + 5 || m.GetStep() < myList[myList.IndexOf(m) + 1].GetStep())
            {
                numAttrackt--;
                t = true;
                if (m.myState == MonsterState.BACKING)
                {
                    CheckBack(myList.IndexOf(m));
                }
                if (myList[myList.IndexOf(m) + 1].GetKind() != 0)
                {
                    CheckChains(myList.IndexOf(m), false);
                }
                CheckAttractAll();
            }
        }
        return t;
    }
    /// <summary>
    /// Two balls are near only on the same path with steps less than 60 apart. For example, steps
    /// 300 and 245 are near, while 300 and 235 are not.
    /// </summary>
    private bool IsNearEach(Monster m1, Monster m2)
    {
        if (m1.PathId != m2.PathId)
        {
            return false;
        }
        else
        {
            return Mathf.Abs(m1.GetStep() - m2.GetStep())< disStep + 10;
        }
        
    }

    private SpeedController GetSC(string name)
    {
        return SCMgr.GetSC(name);
    }
    /// <summary>
    /// Knocks a group backward after a pulled ball closes its gap. The "back" controller starts at
    /// 2 and is handed SetAcc(0, 0.5), and the attract controller is stopped. It does nothing for
    /// an index outside 0..Count-2 or in ring-run missions.
    /// </summary>
    private void CheckBack(int index)
    {
        if (index < 0 || index > myList.Count - 2 || LevelConfig.IsRingRunMission) return;
        int _index = index;
        backingList.Clear();
       

        GetSC("back").SetSpeed(2);
        GetSC("back").SetAcc(0f, 0.5f);
        GetSC("attrack").SetSpeed(0);

        // The ball behind must not be kind 0, and a pair of equal kinds must meet at the join: the
        // ball behind matches the next one back, or this ball matches the one ahead. If so, the
        // group starts at the ball behind. Otherwise it starts at the front end of the near run
        // that holds this ball.
        if (myList[_index + 1].GetKind() != 0 && ( (_index < myList.Count - 2 && myList[_index + 1].GetKind() == myList[_index + 2].GetKind())||
            (_index>0 && myList[_index].GetKind() == myList[_index-1].GetKind()))   )
        {
            if (index < myList.Count - 1)
            {
                backMonster = myList[index + 1];
            }
            else
            {
                backMonster = myList[index];
            }
        }
        else
        {
            backingList.Add(myList[_index]);
            // Walk toward the front while neighbours stay near; the last ball added becomes the
            // anchor.
            while (_index > 0 && IsNearEach(myList[_index], myList[_index-1]))
            {
                backingList.Add(myList[_index - 1]);
                _index--;
            }
            backMonster = backingList[backingList.Count - 1];
        }
        backingList.Clear();

        // Rebuild backingList from the anchor toward the tail over near neighbours, so element 0
        // is the frontmost ball of the moving group, as Update expects.
        _index = myList.IndexOf(backMonster);
        backingList.Add(myList[_index]);
        while (_index < myList.Count - 1 && IsNearEach(myList[_index], myList[_index + 1]))
        {
            backingList.Add(myList[_index + 1]);
            _index++;
        }
        backMonster = null;
    }
    /// <summary>
    /// Runs when the "back" controller reports done. The group is released, and the run speed is
    /// set to 0.3 and then ramped back to 1. The faster run already is, the shorter the ramp: the
    /// full BackToNomalTime below 0.3, 80% below 0.5, half below 0.7, and 20% otherwise.
    /// </summary>
    private void ClearBackList()
    {
        backingList.Clear();
        GetSC("run").SetSpeed(0.3f);
        if (GetSC("run").GetSpeed() < 0.2f)
        {
            GetSC("run").SetSpeed(0.2f);
        }
        if (GetSC("run").GetSpeed() < 0.3f)
        {
            GetSC("run").SetAcc(1, LevelConfig.BackToNomalTime);
        }
        else if (GetSC("run").GetSpeed() < 0.5f)
        {
            GetSC("run").SetAcc(1, LevelConfig.BackToNomalTime * 0.8f);
        }
        else if (GetSC("run").GetSpeed() < 0.7f)
        {
            GetSC("run").SetAcc(1, LevelConfig.BackToNomalTime * 0.5f);
        }
        else
        {
            GetSC("run").SetAcc(1, LevelConfig.BackToNomalTime * 0.2f);
        }
        
    }

    /// <summary>
    /// Finds the first EAT ball within 60 units of m. That ball gets PunchBuff, m bounces off its
    /// position, and IfCollision then reports the hit as not joining.
    /// </summary>
    private bool NearBump(Monster m)
    {
        bool t = false;
        foreach (Monster mc in myList)
        {
            if (mc.Special == SpecialState.EAT && GetDistSqr(mc.transform.position, m.transform.position) < 60 * 60)
            {
                t = true;
                mc.PunchBuff();
                m.OnBump(mc.transform.position);
                break;
            }
        }
        return t;
    }

    /// <summary>
    /// Finds the first ROLL ball within 60 units of m. That ball's special is cleared and
    /// ShootPoint handles the roll; ROLL balls further away are only logged.
    /// </summary>
    private bool NearRoll(Monster m)
    {
        bool t = false;
        foreach (Monster mc in myList)
        {
            if (mc.Special == SpecialState.ROLL)
            {
                Debugger.Log("HasRoll!");
                if (GetDistSqr(mc.transform.position, m.transform.position) < 60 * 60)
                {
                    Debugger.Log("NearRoll!");
                    t = true;
                    mc.SetSpecial(SpecialState.NULL);
                    ShootPoint.Instance.OnRoll();
                    break;
                }
            }
        }
        return t;
    }
    /// <summary>
    /// Same search as NearBump but without side effects, using a radius of sqrt(2500 * 1.414),
    /// about 59.5 units.
    /// </summary>
    private bool NearEator(Monster m)
    {
        bool t = false;
        foreach (Monster mc in myList)
        {
            if (mc.Special == SpecialState.EAT && GetDistSqr(mc.transform.position, m.transform.position) < disSqr * 1.414f)
            {
                t = true;
                break;
            }
        }
        return t;
    }
    /// <summary>
    /// clearList can grow while this loop runs. Each bomb adds every non-kind-0 ball within 100
    /// units that is not queued yet, and those balls are visited in turn, so bombs chain. The
    /// count given to the score is taken before any bomb adds balls. Afterwards, any kind-0 balls
    /// left at the front are removed.
    /// </summary>
    private void ClearAndCheck(float _scoreMult=1,bool isElc = false)
    {

        // An empty queue does nothing at all, so no score is reported and any kind-0 balls at the
        // front stay.
        if (clearList.Count < 1) return;
       
        // The first queued ball's position goes to ScoreMgr with the count; _scoreMult and isElc
        // are passed through unchanged.
        ScoreMgr.Instance.OnRemoved(clearList.Count, clearList[0].transform.position, clearList, isElc,_scoreMult);

        // An indexed loop is used because bombs append to clearList mid-loop. OnRemoved takes
        // balls out of myList but never out of clearList, so indices stay valid.
        for (int i = 0; i < clearList.Count; i++)
        {
            Monster m = clearList[i];
            if (m.Special == SpecialState.EAT)
            {
                ScoreMgr.Instance.AddScore(1000);
            }
            else if (m.Special == SpecialState.BOMB)
            {
                ExplosionMgr.Instance.MakeBombExp(m.transform.position);
                BossMgr.Instance.CheckBombed(m.transform.position);
                // The 100-unit radius is measured in world space, so on two paths it can reach
                // balls of the other path.
                foreach (Monster mnt in myList)
                {
                    if (GetDistSqr(m.transform.position, mnt.transform.position) < 100 * 100 && mnt.GetKind() != 0 && !clearList.Contains(mnt))
                    {
                        clearList.Add(mnt);
                    }
                }
            }
            OnRemoved(m);
        }
        if (myList.Count > 0)
        {
            // Kind-0 balls are not left at the front of the chain. Each one removed here goes
            // through OnRemoved's kind-0 branch, including its 1000 points.
            while (myList.Count > 0 && myList[0].GetKind() == 0)
            {
                OnRemoved(myList[0]);
            }
        }

    }
    /// <summary>
    /// Returns the step one spacing ahead of, or behind, the ball at index. For example, a ball at
    /// 300 gives 350 or 250; an index outside myList gives 0.01.
    /// </summary>
    private float CalcNearStep(int index, bool isForward = true)
    {

        float t = 0.01f;
        if (index >= 0 && index < myList.Count)
        {
            if (isForward)
            {
                t = myList[index].GetStep() + disStep;
            }
            else
            {
                t = myList[index].GetStep() - disStep;
            }
        }

        return t;
    }
    /// <summary>
    /// Removes every ball of the given kind anywhere in the chain, with a score multiplier of 6. It
    /// then reinitialises the attract controller and looks for gaps to close.
    /// </summary>
    public void ClearColor(int kind)
    {
        clearList.Clear();
        ExplosionMgr.Instance.MakeColorEraseExp(Vector3.back * 5, kind);
        foreach (Monster m in myList)
        {
            if (m.GetKind() == kind)
                clearList.Add(m);
        }
        SoundMgr.Instance.PlaySound("爆炸");
        ClearAndCheck(6);
        GetSC("attrack").Init(3f, 5f);
        CheckAttractAll();
    }
    private void ClearColor(Monster monster)
    {
        ClearColor(monster.GetKind());
    }
    /// <summary>
    /// Starts an erase chain from the front that removes one ball every 0.05 s until _etcNum balls
    /// are gone or the chain is empty. electricNum is static and shared with ClearBack, so starting
    /// one chain while the other runs changes the count for both.
    /// </summary>
    public void ClearFront(int _etcNum = 10)
    {
        electricNum = _etcNum;

        SoundMgr.Instance.PlaySound("闪电");
        FrontElectricErase();
    }
    /// <summary>
    /// Same as ClearFront, but it takes the tail ball each time and reports no score for it.
    /// </summary>
    public void ClearBack(int _etcNum = 10)
    {
        electricNum = _etcNum;
        SoundMgr.Instance.PlaySound("闪电");
        BackElectricErase();
    }
    static int electricNum = 0;

    /// <summary>
    /// Removes one ball with the electric effect and overwrites clearList to hold just that ball. A
    /// BOMB special only plays its explosion and the boss check here; unlike ClearAndCheck, it does
    /// not queue nearby balls.
    /// </summary>
    private void MakeElcClear(Monster m,bool addScore = true)
    {
        if (m.Special == SpecialState.BOMB)
        {
            ExplosionMgr.Instance.MakeBombExp(m.transform.position);
            BossMgr.Instance.CheckBombed(m.transform.position);
        }
        ExplosionMgr.Instance.MakeElectric(m.transform.position);
        clearList.Clear();
        clearList.Add(m);
        if(addScore)
        {
            ScoreMgr.Instance.OnRemoved(1, m.transform.position, clearList, true);
        }
        OnRemoved(m);

        
    }
    /// <summary>
    /// The counter drops before each removal, so _etcNum = 10 removes at most 10 balls over about
    /// 0.45 s.
    /// </summary>
    private void FrontElectricErase()
    {
        electricNum--;
        if (myList.Count > 0)
        {
            MakeElcClear(myList[0]);
        }
        else
        {
            // An empty chain ends the sequence and zeroes the shared counter.
            electricNum = 0;
            return;
        }
        
        if (electricNum > 0)
            Invoke("FrontElectricErase", 0.05f);
    }
    private void BackElectricErase()
    {
        electricNum--;
        if (myList.Count > 0)
        {
            MakeElcClear(myList[myList.Count-1],false);
        }
        else
        {
            electricNum = 0;
            return;
        }

        if (electricNum > 0)
            Invoke("BackElectricErase", 0.05f);
    }

    /// <summary>
    /// Clears every non-kind-0 ball within 200 units of bombPos. It also damages at most one
    /// BadTower in that radius, the first one found in BadTower.btList.
    /// </summary>
    public void ClearBomb(Vector3 bombPos)
    {
        clearList.Clear();
        ExplosionMgr.Instance.MakeBombExp(bombPos);
        foreach (Monster m in myList)
        {
            if (GetDistSqr(bombPos, m.transform.position) < 200 * 200 && m.GetKind() != 0)
            {
                clearList.Add(m);
            }
        }
        foreach(BadTower bt in BadTower.btList)
        {
            if (GetDistSqr(bombPos, bt.transform.position) < 200 * 200)
            {
                bt.AddHealth(-1);
                bt.myAnim.Play("badHit");
                bt.myAnim.AnimationCompleted = bt.HandleAnimationEvent;
                break;
            }
        }
        ClearAndCheck();
        GetSC("attrack").Init(3f, 5f);
        CheckAttractAll();
    }

    /// <summary>
    /// Radius check: sqrDis * t * t with t = 2 is 4 * 8100 * _mult, a radius of 180 * sqrt(_mult)
    /// units, so _mult = 1 gives 180. On a tutorial level sqrDis becomes 1,000,000, which gives a
    /// 2000-unit radius.
    /// </summary>
    public void ClearFire(Vector3 bombPos,float _mult = 1)
    {
        clearList.Clear();
        float sqrDis = 90 * 90*_mult;
        foreach (Monster m in myList)
        {
            float t = 2;
            if (LevelMgr.Instance.IsTutorialLevel()) { sqrDis = 1000000f; }
            if (GetDistSqr(bombPos, m.transform.position) < sqrDis * t*t && m.GetKind() != 0 )
            {
                clearList.Add(m);
            }
        }
        ClearAndCheck(1, true);

        GetSC("attrack").Init(3f, 5f);
        CheckAttractAll();

    }

    /// <summary>
    /// Centre index and target kind of the current recolour. Both are static and shared by the two
    /// propagation directions.
    /// </summary>
    static int _changeKind;
    static int _changeIndex;
    /// <summary>
    /// One step of the recolour chain toward the front (lower indices), rescheduled every 0.1 s.
    /// The first two neighbours are always visited. After that, the chain continues only while the
    /// next ball's kind equals the previous visited ball's original kind, since lastRight is read
    /// before recolouring. Balls of kind 0 or 16 are visited but keep their kind. Example: centre 5
    /// visits 4 and 3, then 2 only if 2 has 3's old kind.
    /// </summary>
    private void SingleColorChangeR()
    {

        numRight++;
        if (myList.Count < 1)
        {
            return;
        }
        if (_changeIndex - numRight >= 0)
        {
            if (numRight < 3 || lastRight == myList[_changeIndex - numRight].GetKind())
            {
                Invoke("SingleColorChangeR", 0.1f);
                lastRight = myList[_changeIndex - numRight].GetKind();
                if (lastRight != 0 && lastRight != 16)
                {
                    myList[_changeIndex - numRight].SetKind(_changeKind);
                    ExplosionMgr.Instance.MakeColorChangeExp(myList[_changeIndex - numRight].transform.position, _changeKind);
                }
            }

        }
    }

    /// <summary>
    /// Mirror of SingleColorChangeR toward the tail (higher indices), with the same two-neighbour
    /// start and same-kind continuation.
    /// </summary>
    private void SingleColorChangeL()
    {
        numLeft++;
        if (_changeIndex + numLeft < myList.Count)
        {

            if (numLeft < 3 || lastLeft == myList[_changeIndex + numLeft].GetKind())
            {
                Invoke("SingleColorChangeL", 0.1f);
                lastLeft = myList[_changeIndex + numLeft].GetKind();
                if (lastLeft != 0 && lastLeft != 16)
                {
                    myList[_changeIndex + numLeft].SetKind(_changeKind);
                    ExplosionMgr.Instance.MakeColorChangeExp(myList[_changeIndex + numLeft].transform.position, _changeKind);
                }
            }

        }

    }

    static int lastLeft;
    static int lastRight;
    /// <summary>
    /// Recolours the hit ball, unless it is kind 16, and starts both propagation chains; with a
    /// single ball only the centre changes. pos is not read.
    /// </summary>
    private void ColorChange(int _index, int kind, Vector3 pos)
    {
        if (myList.Count < 1)
        {
            return;
        }

        _changeIndex = Mathf.Clamp(_index, 0, myList.Count);
        _changeKind = kind;
        if (myList[_changeIndex].GetKind() != 16)
        {
            myList[_changeIndex].SetKind(_changeKind);
            ExplosionMgr.Instance.MakeColorChangeExp(myList[_changeIndex].transform.position, _changeKind);
        }
        numLeft = 0;
        numRight = 0;
        if (myList.Count > 1)
        {
            SingleColorChangeL();
            SingleColorChangeR();

        }
    }
    /// <summary>
    /// Shields the hit ball and up to _numIce - 1 balls on each side, extended through runs of
    /// equal kind, by running LinkEffect with effect kind 1.
    /// </summary>
    public void OnIce(Monster m, int _numIce)
    {
        LinkEffect(myList.IndexOf(m), 1, _numIce);
    }
    
    /// <summary>
    /// LinkEffect state: the centre index, the last kind taken on each side, and whether balls are
    /// shielded (1) or erased (any other value).
    /// </summary>
    private int _changeIndexE;
    private int lastLeftE;
    private int lastRightE;
    private int effectKind = 0;
    List<Monster> elcListL = new List<Monster>();
    List<Monster> elcListR = new List<Monster>();
    /// <summary>
    /// elcListL takes the centre and balls toward the tail; elcListR takes balls toward the front.
    /// Each side takes offsets 1 to _numEffect - 1, where kind-0 balls are skipped but use up an
    /// offset, then continues while kinds repeat the last one taken. Example: centre 3 of 10 balls
    /// with _numEffect 5 gives L = 3,4,5,6,7, plus 8 if it matches 7, and R = 2,1,0.
    /// </summary>
    private void LinkEffect(int _index, int _effectKind=0,int _numEffect = 5)
    {
        if (myList.Count < 1)
        {
            return;
        }
        elcListL.Clear();
        elcListR.Clear();
        effectKind = _effectKind;
        _changeIndexE = Mathf.Clamp(_index, 0, myList.Count - 1);
        elcListL.Add(myList[_changeIndexE]);
        if (myList.Count > 1)
        {
            // The loop exits only through the break below: past the list end, or past _numEffect
            // at a kind change.
            for (int i = 1;; i++)
            {
                if (_changeIndexE + i < myList.Count)
                {
                    if (i < _numEffect || lastLeftE == myList[_changeIndexE + i].GetKind())
                    {
                        if (myList[_changeIndexE + i].GetKind() == 0) continue;
                        lastLeftE = myList[_changeIndexE + i].GetKind();
                        elcListL.Add(myList[_changeIndexE + i]);

                        continue;
                    }

                }
                break;

            }
            for (int i = 1 ;; i++ )
            {
                if (_changeIndexE - i >= 0)
                {
                    if (i < _numEffect || lastRightE == myList[_changeIndexE - i].GetKind())
                    {
                        if (myList[_changeIndexE - i].GetKind() == 0) continue;
                        lastRightE = myList[_changeIndexE - i].GetKind();
                        elcListR.Add(myList[_changeIndexE - i]);
                        continue;
                    }

                }
                break;
            }
        }
        // Both sides then play out at the same time, one ball per tick each.
        ClearElcListL();

        ClearElcListR();
    }

    /// <summary>
    /// Processes elcListL one ball per call, either a shield every 0.10 s or an electric removal
    /// every 0.06 s, until the list is empty.
    /// </summary>
    private void ClearElcListL()
    {
        if (elcListL.Count > 0)
        {
            if (effectKind == 1)
            {
                elcListL[0].SetSpecial(SpecialState.SHEILD);
                ExplosionMgr.Instance.MakeColorChangeExp(elcListL[0].transform.position, 1);
            }
            else
            {
                MakeElcClear(elcListL[0]);
            }
            elcListL.RemoveAt(0);
            if (effectKind == 1)
            {
                Invoke("ClearElcListL", 0.10f);
            }
            else
            {
                Invoke("ClearElcListL", 0.06f);
            }

        }
    }

    /// <summary>
    /// Same as ClearElcListL for the front-side list.
    /// </summary>
    private void ClearElcListR()
    {
        if (elcListR.Count > 0)
        {
            if (effectKind == 1)
            {
                elcListR[0].SetSpecial(SpecialState.SHEILD);
                ExplosionMgr.Instance.MakeColorChangeExp(elcListR[0].transform.position, 1);
            }
            else
            {
                MakeElcClear(elcListR[0]);
            }
            elcListR.RemoveAt(0);
            if (effectKind == 1)
            {
                Invoke("ClearElcListR", 0.10f);
            }
            else
            {
                Invoke("ClearElcListR", 0.06f);
            }

        }
    }


    /// <summary>
    /// If pos is within 50 units of any ball, runs one fire clear centred on pos.
    /// </summary>
    public void CheckFireCollision(Vector3 pos)
    {
        for (int i = 0; i < myList.Count; i++)
        {
            if (GetDistSqr(pos, myList[i].transform.position) < disSqr)
            {
                ClearFire(pos);
                break;
            }
        }
    }


    /// <summary>
    /// Resolves an incoming ball m against the chain. Only the first chain ball within 50 units
    /// counts, and only if it is more than 200 steps from its path's end; m then takes that ball's
    /// path. Returns true when m is consumed or inserted, and false otherwise.
    /// </summary>
    public bool IfCollision(Monster m)
    {
        bool t = false;
        foreach (Monster mc in myList)
        {
            if (GetDistSqr(mc.transform.position, m.transform.position) < disSqr && mc.GetStep() < LevelMgr.Instance.GetPathLength(mc.PathId) - 200)
            {
                t = true;
                m.PathId = mc.PathId;
                // Kinds 10, 11, 13 and 14 act on the hit ball and despawn m. If the hit ball is
                // kind 0, m is left untouched and the call returns false.
                if (m.GetKind() == 10)
                {
                    if (mc.GetKind() != 0)
                    {
                        ClearColor(mc);
                        m.SelfDespawn();
                    }
                    else
                    {
                        t = false;
                    }

                    break;
                }
                else if (m.GetKind() == 11)
                {
                    if (mc.GetKind() != 0)
                    {
                        ClearBomb(m.transform.position);
                        m.SelfDespawn();
                    }
                    else
                    {
                        t = false;
                    }

                    break;
                }
                else if (m.GetKind() == 12)
                {
                    
                    // Kind 12 burns around its own position, scaled by the player's fire skill. It
                    // always returns false and is not despawned here.
                    if (mc.GetKind() != 0)
                    {
                        ClearFire(m.transform.position, Player.Instance.GetSkillAdd(Skill.FIRE));
                    }
                    t = false;
                    break;
                }
                else if (m.GetKind() == 14)
                {
                    if (mc.GetKind() != 0)
                    {
                        Debugger.Log(m.NumElc + "<<<m.NumElc");
                        LinkEffect(myList.IndexOf(mc), 0,m.NumElc);
                        m.SelfDespawn();

                    }
                    else
                    {
                        t = false;
                    }
                    break;

                }
                else if (m.GetKind() == 13)
                {
                    if (mc.GetKind() != 0)
                    {
                        ColorChange(myList.IndexOf(mc), m.ChangeKind, mc.transform.position);
                        m.SelfDespawn();
                    }
                    else
                    {
                        t = false;
                    }
                    break;
                }
                
                // For ordinary balls, m goes either just ahead of the hit ball (same index) or
                // just behind it (index + 1).
                int tg = GetInsertIndex(myList.IndexOf(mc), mc.GetStep(), m.transform.position, mc.PathId);
                // A ROLL ball nearby consumes m with an explosion and the call returns true. An
                // EAT ball nearby bounces m and the call returns false.
                if(NearRoll(m))
                {
                    ExplosionMgr.Instance.MakeBirdExp(m.transform.position, m.GetKind());
                    m.SelfDespawn();
                    break; 
                }
                if (NearBump(m))
                {
                    ExplosionMgr.Instance.MakeBirdExp(m.transform.position, m.GetKind());
                    t = false;
                    break;
                }
                float targetStep = 0;
                // Inserting behind mc: nothing may be inserted behind a kind-0 ball. m gets mc's
                // current step as its target, and as it closes in, Update's spacing pass moves mc
                // and the balls ahead forward.
                if (tg != myList.IndexOf(mc))
                {
                    if (mc.GetKind() == 0)
                    {
                        t = false;
                        break;
                    }
                    targetStep = mc.GetStep();
                    // Landing behind endMonster makes m the last path-0 ball.
                    if (mc == endMonster)
                    {
                        endMonster = m;
                    }
                    // attractingList runs tail to front, so a ball behind mc goes before it;
                    // backingList runs front to tail, so it goes after it.
                    if (attractingList.Contains(mc))
                    {
                        attractingList.Insert(attractingList.IndexOf(mc), m);
                    }
                    if (backingList.Contains(mc))
                    {
                        backingList.Insert(backingList.IndexOf(mc) + 1, m);
                    }
                }
                else
                {
                    // Inserting ahead of mc: the target is one spacing ahead (mc at 300 gives
                    // 350), and the side-list positions are mirrored.
                    targetStep = CalcNearStep(tg, true);
                    if (attractingList.Contains(mc))
                    {
                        attractingList.Insert(attractingList.IndexOf(mc) + 1, m);
                    }
                    if (backingList.Contains(mc))
                    {
                        backingList.Insert(backingList.IndexOf(mc), m);
                    }

                }


                // mc still sits at tg until this line, which the CalcNearStep call above relies
                // on.
                myList.Insert(tg, m);
                m.SetStepDelay(targetStep);




                break;
            }
        }
        return t;


    }
    private void TideList()
    {
    }
    /// <summary>
    /// Match check for a ball already in the chain. When nothing clears, gap closing is also
    /// attempted.
    /// </summary>
    public void CheckChains(Monster m)
    {
        CheckChains(myList.IndexOf(m), true);
    }
    /// <summary>
    /// Builds the run of equal kinds through insertIndex, each link under 90 steps apart, first
    /// toward the front and then toward the tail. Kind 15 forces a clear and takes its first
    /// neighbour whatever its kind, then matches that neighbour's kind. Three or more balls clear.
    /// Otherwise, when asked, it tries to close a gap at insertIndex or at the ball ahead of it.
    /// </summary>
    public void CheckChains(int insertIndex, bool _checkAttract = false)
    {
        clearList.Clear();
        if (insertIndex >= 0 && insertIndex < myList.Count)
        {
            clearList.Add(myList[insertIndex]);
        }
        else
        { return; }

        int kind = myList[insertIndex].GetKind();
        float prevStep = myList[insertIndex].GetStep();
        bool forceClear = false;
        forceClear = kind == 15;
        int count = insertIndex - 1;
        int countBack = 0;
        while (count >= 0 && (myList[count].GetKind() == kind || kind == 15) && Mathf.Abs(prevStep - myList[count].GetStep()) < disStep + 40)
        {
            kind = myList[count].GetKind();
            prevStep = myList[count].GetStep();
            clearList.Add(myList[count]);
            count--;
        }
        // countBack is the first ball ahead of the run, or -1 if the run reached the front. After
        // a clear, that ball is pulled back toward the gap.
        countBack = count;
        count = insertIndex + 1;
        kind = myList[insertIndex].GetKind();
        prevStep = myList[insertIndex].GetStep();
        while (count < myList.Count && (myList[count].GetKind() == kind || kind == 15) && Mathf.Abs(prevStep - myList[count].GetStep()) < disStep + 40)
        {
            kind = myList[count].GetKind();
            prevStep = myList[count].GetStep();
            clearList.Add(myList[count]);
            count++;
        }



        // Example: kinds [2,3,3,3,3,4] with the new ball at index 3 collect indices 3, 2, 1 and 4,
        // stop at 0 and 5, and clear four balls with countBack 0.
        if (clearList.Count > 2 || forceClear)
        {
            for (int i = 0; i < clearList.Count; i++)
            {
                // Shielded balls survive: their shield breaks for 500 points and they leave
                // clearList, and the scan restarts because the list shifted. The remaining balls
                // are cleared even if fewer than three are left.
                if (clearList[i].Special == SpecialState.SHEILD)
                {
                    ScoreMgr.Instance.AddScore(500);
                    ExplosionMgr.Instance.PlayIceBreakPar(clearList[i].transform.position + Vector3.back * 2);
                    if (LevelMgr.Instance.IsNormalLevel())
                    {
                        // Exceptions from the broadcast are swallowed so the clear carries on.
                        try
                        {
                            Messenger<SpecialState>.Broadcast("buffClear", SpecialState.SHEILD);
                        }
                        catch { }

                    }
                    clearList[i].BreakShield();
                    clearList.RemoveAt(i);
                    i = -1;
                }
            }
            ClearAndCheck();
            CheckAttract(countBack, false);
        }
        else if (_checkAttract)
        {
            CheckAttract(insertIndex, false);

            if (attractingList.Count < 1)
            {
                CheckAttract(insertIndex - 1,false);
            }
        }

    }
    /// <summary>
    /// Squared distance in the XY plane; z is dropped so depth offsets never affect hits or
    /// spacing.
    /// </summary>
    private float GetDistSqr(Vector3 v1, Vector3 v2)
    {
        v1.z = 0;
        v2.z = 0;
        return Vector3.SqrMagnitude(v1 - v2);
    }
    /// <summary>
    /// Delayed path switch invoked from OnRemoved during a ring run; it records the special-stage
    /// task first.
    /// </summary>
    private void ChangePath()
    {
        ScoreMgr.Instance.RecordTask(TaskEnum.special_stage_num,1);
        Messenger<bool>.Broadcast("PathChange",false);
    }
    /// <summary>
    /// Shared removal path. It plays effects and sends messages for the ball's kind and special,
    /// updates chain bookkeeping, then drops the ball from every list. isDespawn = false keeps the
    /// object alive, as used for parking; showExp = false suppresses the bird explosion.
    /// </summary>
    private void OnRemoved(Monster m, bool isDespawn = true, bool showExp = true)
    {

        if (m.GetKind() != 0)
        {
            if (showExp)
            {
                ExplosionMgr.Instance.MakeBirdExp(m.transform.position, m.GetKind());
            }
            
        }
        else
        {
            // A kind-0 ball that is really removed, not parked, scores 1000 and shows the time
            // bonus while running. In endless levels it switches paths, at once during RUN or 0.6
            // s later during RINGRUN outside the special tutorial.
            if (isDespawn)
            {
                ScoreMgr.Instance.AddScore(1000);
                ExplosionMgr.Instance.PlayNice();
                if (GameStateController.Instance.GetGameState() == GameState.RUN)
                    ExplosionMgr.Instance.MakeTimeAddPar(m.transform.position, MonsterCreator.Instance.GetLastAddTime());
                if (LevelMgr.Instance.IsEndlessLevel())
                {
                    if ((MonsterCreator.Instance.GetWaveIndex() - 1) % 1 == 0 && GameStateController.Instance.GetGameState() == GameState.RUN)
                    {
                        Messenger<bool>.Broadcast("PathChange", true);

                    }
                    else if (GameStateController.Instance.GetGameState() == GameState.RINGRUN)
                    {
                        if (!SpecialTutorial.IsSpecialTutorial)
                        {
                            Invoke("ChangePath", 0.6f);
                        }
                    }
                }
                if (LevelMgr.Instance.IsTutorialLevel())
                {
                    Messenger.Broadcast("StepAdd");
                }
            }
        }

        // Called for every removal, including balls parked after slipping behind the start.
        VictoryController.Instance.OnBirdCleared(m.GetKind());

        if (m.GetKind() == 16 && LevelMgr.Instance.IsNormalLevel())
        {
            Messenger.Broadcast("SpecialClear");
        }

        if (LevelMgr.Instance.IsNormalLevel())
        {
            if (m.Special != SpecialState.NULL)
            {
                try
                {
                    Messenger<SpecialState>.Broadcast("buffClear", m.Special);
                }
                catch { }
                if (m.Special == SpecialState.GOLD)
                {

                    ExplosionMgr.Instance.MakeCoins(m.transform.position, 3);

                }

            }

            if (UtilAlgorithm.IsNormalBird(m.GetKind()))
            {
                try
                {
                    Messenger<BIRDKIND>.Broadcast("normalClear", (BIRDKIND)m.GetKind());
                }
                catch { }
            }

        }

        // The count is taken before removal, so this runs while two or fewer balls remain, m
        // included.
        if (myList.Contains(m))
        {
            if (myList.Count <= 2)
            {
                lastStep = myList[0].GetStep();
                // Once every ball of the level has spawned, endless, tutorial and ring-run levels
                // reset the spawn count so spawning may continue; other levels broadcast BallOver.
                if (monsterCount >= MonsterCreator.Instance.GetTotalCount())
                {
                    if (LevelMgr.Instance.IsEndlessLevel() || LevelMgr.Instance.IsTutorialLevel() || LevelConfig.IsRingRunMission)
                    {
                        monsterCount = 0;
                        if (LevelConfig.IsRingRunMission)
                        {

                            Messenger<int, int>.Broadcast("RingRoundOver", nowRound, 0);
                        }
                    }
                    else
                    {
                        Messenger.Broadcast("BallOver");
                    }
                }
            }


            RemoveMonsterFromList(m);
            // Outside the tutorial, if the shooter's current kind is a normal bird no longer in
            // the chain, it is swapped for a random kind still present. The list is never empty,
            // so the random index is valid.
            List<int> lt = GetShootableMonster();
            if (!lt.Contains(ShootPoint.Instance.GetNowKind()) && UtilAlgorithm.IsNormalBird(ShootPoint.Instance.GetNowKind()) && !LevelMgr.Instance.IsTutorialLevel())
            {
                ShootPoint.Instance.SetNowKind(lt[Random.Range(0, lt.Count)]);
            }
        }
        // m is taken out of every side list so later frames never move or reuse it.
        if (attractingList.Contains(m))
        {
            attractingList.Remove(m);
        }
        if (backingList.Contains(m))
        {
            backingList.Remove(m);
        }
        if (pushList.Contains(m))
        {
            pushList.Remove(m);
        }
        if (removedList.Contains(m))
        {
            removedList.Remove(m);
        }
        if (removedList2.Contains(m))
        {
            removedList2.Remove(m);
        }
        if (isDespawn)
        {
            m.SelfDespawn();
        }
    }
    public void ShowEndScore()
    {
        ScoreMgr.Instance.ShowEndScore(lastStep);
    }
    /// <summary>
    /// With front = true, reports whether m is near the ball ahead, and gives false for the first
    /// ball. With front = false, reports whether m is near the ball behind, and gives true for the
    /// last ball.
    /// </summary>
    public bool HasNearMonster(Monster m, bool front = true)
    {
        bool t = true;
        int index = myList.IndexOf(m);
        if (front)
        {
            if (index <= 0 || !IsNearEach(myList[index - 1], m))
            {
                t = false;
            }
        }
        else
        {
            if (index == myList.Count - 1)
            {
            }
            else
            {
                t = IsNearEach(myList[index + 1], m);
            }
        }
        return t;

    }

    /// <summary>
    /// Rebuilds attractingList from the first gap, scanning front to tail, that is over 90 steps,
    /// lies on one path, and either joins equal kinds or has a kind-0 ball behind it. If no such
    /// gap exists, the combo resets. It is skipped entirely during the opening rush.
    /// </summary>
    private void CheckAttractAll()
    {
        if (IsSpeedUp) return;

        attractingList.Clear();

        numAttrackt = 0;
        bool t = true;
        for (int i = 0; i < myList.Count - 1; i++)
        {
            Monster m1 = myList[i];
            Monster m2 = myList[i + 1];
            if (GetDeltaStep(m1, m2) > disStep + 40)
            {
                if (m1.GetKind() == m2.GetKind() || m2.GetKind() == 0)
                {
                    if (m1.PathId == m2.PathId)
                    {
                        CheckAttract(i);
                        t = false;
                        break;
                    }

                }
            }
        }
        if (t)
        {
            ScoreMgr.Instance.ResetCombo();
        }


    }
    /// <summary>
    /// Counts pull starts; CheckAttractAll resets it and IfBackCollision decrements it.
    /// </summary>
    private int numAttrackt = 0;
    /// <summary>
    /// Starts pulling the ball at index back toward the one behind it when their kinds match (or
    /// the one behind is kind 0), the gap exceeds 90 steps, and the ball is not a pusher. Balls
    /// ahead within 80 steps of each other join the pull. Example: steps 500, 440, 300 with index 1
    /// give a gap of 140, so index 1 is pulled and index 0, 60 ahead, joins. addition = true skips
    /// reinitialising the attract controller.
    /// </summary>
    private void CheckAttract(int index, bool addition = false)
    {
        if (index < 0 || index > myList.Count - 2)
        {
            return;
        }

        int _index = index;

        if (!addition)
        {
            GetSC("attrack").Init(3f, 5f);
        }

        if (myList[_index].GetKind() == myList[_index + 1].GetKind() || myList[_index + 1].GetKind() == 0)
        {
            if (!pushList.Contains(myList[_index]) && GetDeltaStep(myList[_index + 1], myList[_index]) > disStep + 40)
            {
                numAttrackt++;
                myList[_index].myState = MonsterState.BACKING;
                attractingList.Add(myList[_index]);
                while (_index > 0 && GetDeltaStep(myList[_index - 1], myList[_index]) < disStep + 30)
                {
                    attractingList.Add(myList[_index - 1]);
                    _index--;
                }
            }
        }

    }

    /// <summary>
    /// Samples the path 20 steps behind and 20 steps ahead of the hit ball. If m is closer to the
    /// point behind, it is inserted behind (baseIndex + 1); otherwise ahead. Below baseStep 70 the
    /// point behind would be under 50, so m always goes ahead.
    /// </summary>
    private int GetInsertIndex(int baseIndex, float baseStep, Vector3 myPos, int pathId = 0)
    {
        float lower = baseStep - 20;
        if (lower < 50)
        {
            return baseIndex;
        }
        float upper = baseStep + 20;

        Vector3 lv = LevelMgr.Instance.GetPosByStep(lower, pathId);
        Vector3 uv = LevelMgr.Instance.GetPosByStep(upper, pathId);
        if (GetDistSqr(myPos, lv) < GetDistSqr(myPos, uv))
        {
            return baseIndex + 1;
        }
        return baseIndex;
    }

    /// <summary>
    /// Sets the level's speed, loads the path and sounds, creates the three speed controllers and
    /// starts a gap check every 0.2 s. The parked lists survive the initial clear.
    /// </summary>
    void Start()
    {
        monsterCount = 0;
        numAttrackt = 0;
        // The base of 100 replaces the inspector value before the level factors are applied.
        stepSpeed = 100;
        lostHealth = 0;
        ReLifeTime = 0;

        if (LevelDebuger.UseDebuger)
        {
            stepSpeed *= LevelDebuger.Speed;
        }

        if (LevelMgr.Instance.IsNormalLevel())
        {
            stepSpeed *= LevelConfig.BallSpeed;
        }
        LevelMgr.Instance.LoadPathFile();

        SoundMgr.Instance.LoadSound("后退");
        SoundMgr.Instance.LoadSound("爆炸");
        SoundMgr.Instance.LoadMusic("战斗背景音");
        SoundMgr.Instance.PlaySound("战斗背景音", true);
        SoundMgr.Instance.LoadSound("暴走");
        SoundMgr.Instance.SetVol("战斗背景音", 0.4f);
        SoundMgr.Instance.LoadSound("闪电");

        SCMgr = new SpeedControllerMgr();
        SCMgr.AddSC("back");
        SCMgr.AddSC("attrack");
        SCMgr.AddSC("run");
        GetSC("run").SetSpeed(1);
        RestDone(-1);
        ClearAllMonsters(true, false);
        GameLosted = false;
        Messenger<string>.AddListener("SpeedControlDone", SpeedControlDone);



        // Tutorial and ring-run missions do not read the creator's current wave here.
        if (!LevelMgr.Instance.IsTutorialLevel() && !LevelConfig.IsRingRunMission)
        {
            curWaveCount = MonsterCreator.Instance.GetCurWave().ElementNum;
        }
        waveNum = 0;


        // Cancelling first ensures only one repeating check is ever scheduled.
        CancelInvoke("AttrackCheck");
        InvokeRepeating("AttrackCheck", 0.5f, 0.2f);
    }
    /// <summary>
    /// Periodic retry of gap closing while no pull is active; it also resets the combo whenever no
    /// gap is found.
    /// </summary>
    private void AttrackCheck()
    {
        if(attractingList.Count<1)
        {
            CheckAttractAll();
        }
    }
    /// <summary>
    /// Discards the debug and BallSpeed factors applied in Start.
    /// </summary>
    public void MultStepSpeed(float mult)
    {
        stepSpeed = 100f * mult;
    }

    void OnDestroy() 
    {

        iTweenPath.ClearPath();
        // Paired with the listener added in Start.
        Messenger<string>.RemoveListener("SpeedControlDone", SpeedControlDone);
    }

    /// <summary>
    /// Only the end of the "back" motion needs handling: it releases the group and ramps run speed
    /// back up.
    /// </summary>
    private void SpeedControlDone(string name)
    {
        switch (name)
        {
            case "back":
                ClearBackList();
                break;
            case "attrack":
                break;
            case "run":
                break;
        }
    }

    /// <summary>
    /// Sets run speed to _speed immediately, then hands tarSpeed and time to SetAcc.
    /// </summary>
    public void OnSlow(float _speed,float tarSpeed,float time)
    {
        GetSC("run").SetSpeed(_speed);
        GetSC("run").SetAcc(tarSpeed, time);
    }
    private bool isRoared = false;
    /// <summary>
    /// Gives two seconds of five-times chain speed through spUpMult in Update.
    /// </summary>
    public void OnRoared()
    {
        isRoared = true;
        Invoke("RoarEnd", 2f);
    }
    private void RoarEnd()
    {
        isRoared = false;
    }
    public void OnAjustBird()
    {
        myAjuster.ReTideBirds(myList);
    }
    /// <summary>
    /// Drives the whole chain backward. Every ball joins backingList led by the front ball, and
    /// "back" starts at 10 with SetAcc(0, 2). Spawning stays blocked until the controller finishes
    /// and ClearBackList empties the list.
    /// </summary>
    public void OnBack()
    {
        backingList.Clear();
        for (int i = 0; i < myList.Count; i++)
        {
            backingList.Add(myList[i]);
        }
        GetSC("back").SetSpeed(10);
        GetSC("back").SetAcc(0, 2f);
    }





    /// <summary>
    /// On two paths, a path-0 ball goes just after endMonster and becomes the new endMonster, so
    /// path-0 balls stay ahead of all path-1 balls in myList. On one path it goes last.
    /// </summary>
    void AddMonsterToList(Monster m)
    {

        if (m.PathId == 0 && LevelConfig.DoublePath)
        {
            myList.Insert(endOfList0, m);
            endMonster = m;
        }
        else
        {
            myList.Add(m);
        }
    }

    /// <summary>
    /// If m is endMonster, the ball ahead of it becomes endMonster. When m is first in the list
    /// that index is -1, the lookup throws, and endMonster becomes null.
    /// </summary>
    void RemoveMonsterFromList(Monster m)
    {
        if (m.PathId == 0)
        {
            if (endMonster != null && endMonster == m)
            {
                try
                {
                    endMonster = myList[myList.IndexOf(endMonster) - 1];
                }
                catch {
                    endMonster = null;
                }
                
            }
        }
        myList.Remove(m);
    }



    /// <summary>
    /// Replaces the chain with preset path-0 balls. AddMonster draws from the end of removedList,
    /// so the last kind in _list enters first. On level 4, reversing, marking 6 and 14, then
    /// reversing back makes the 7th and 15th balls to enter bombs; this needs at least 15 entries.
    /// </summary>
    public void SetRemoveListForTutorial(List<int> _list)
    {
        myList.Clear();
        removedList.Clear();

        foreach (int i in _list)
        {
            removedList.Add(MonsterCreator.Instance.NewMonster(i, 0, true));
        }

        if (LevelMgr.Instance.GetCurLevel() == 4)
        {
            removedList.Reverse();
            removedList[6].SetSpecial(SpecialState.BOMB);
            removedList[14].SetSpecial(SpecialState.BOMB);
            removedList.Reverse();
        }
    }

    /// <summary>
    /// Spawns one ball on pathId: a parked ball if that path has one, otherwise a new ball from the
    /// creator chosen by level type. The ball starts at step 1 and joins myList through
    /// AddMonsterToList.
    /// </summary>
    private void AddMonster(int pathId=0)
    {
        Monster m;
        if ((removedList.Count < 1 && pathId == 0) || (removedList2.Count < 1 && pathId == 1))
        {
            if (LevelMgr.Instance.IsTutorialLevel())
            {
                m = MonsterCreator.Instance.TutorialNext();
            }
            else if (LevelMgr.Instance.IsEndlessLevel())
            {
                m = MonsterCreator.Instance.UnLimitedNext();
            }
            else if(pathId == 1)
            {
                m = MonsterCreator.Instance.List2Next();
            }
            else
            {
                m = MonsterCreator.Instance.Next();
            }


            // Only newly created balls count toward the total; re-entering parked balls do not.
            if (!LevelConfig.NeedEndless)
            {
                monsterCount++;
            }

            waveNum++;
        }
        else
        {
            if(pathId == 0)
            {
                m = removedList[removedList.Count - 1];
                removedList.Remove(m);
            }
            else
            {
                m = removedList2[removedList2.Count - 1];
                removedList2.Remove(m);
            }

            

        }
        
        if (m != null)
        {
            m.PathId = pathId;
            m.SetStep(1);
            AddMonsterToList(m);
            // A kind-0 ball becomes a pusher and pauses spawning on its path. The pause lasts the
            // wave's appear time if that is under 30, or 20 s in the tutorial past step 8;
            // otherwise it has no timer and lasts until some RestDone call lifts it.
            if (m.GetKind() == 0)
            {
                pushList.Add(m);
                if (!LevelMgr.Instance.IsTutorialLevel() && MonsterCreator.Instance.GetCurWave().GetAppearTime() < 30)
                {
                    WaveRest(MonsterCreator.Instance.GetCurWave().GetAppearTime(),pathId);
                }
                else if(LevelMgr.Instance.IsTutorialLevel() && TutorialMgr.Step>8)
                {
                    WaveRest(20,pathId);
                }
                else
                {
                    waveRest[pathId] = true;
                }
            }
            // Rolls over to the next wave's size once more balls than the wave holds have spawned;
            // the tutorial keeps its size.
            if (waveNum > curWaveCount)
            {
                if (!LevelMgr.Instance.IsTutorialLevel())
                {
                    curWaveCount = MonsterCreator.Instance.GetCurWave().ElementNum;
                }
                waveNum = 0;
            }
        }

        // A new tail more than about 70.7 units (sqrt(2) * 50) from its neighbour leaves a gap, so
        // the chain is rescanned.
        if(myList.Count>1 && GetDistSqr(myList[myList.Count-1].transform.position,myList[myList.Count-2].transform.position)>disSqr * 2 && !IsSpeedUp)
        {
            CheckAttractAll();
        }

        
        
    }



    /// <summary>
    /// Per-path spawn pause flags, indexed by pathId 0 and 1.
    /// </summary>
    private bool[] waveRest = { false, false };
    /// <summary>
    /// A pathId of -1 lifts both pauses.
    /// </summary>
    private void RestDone(int pathId = -1)
    {
        if (pathId == -1)
        {
            waveRest[0] = false;
            waveRest[1] = false;
        }
        else
        {
            waveRest[pathId] = false;
        }
    }
    /// <summary>
    /// Parameterless wrappers so Invoke can target one path by method name.
    /// </summary>
    private void RestDone0()
    {
        RestDone(0);
    }
    private void RestDone1()
    {
        RestDone(1);
    }
    /// <summary>
    /// Any pending timer for that path is cancelled first, so a new rest replaces the old one. For
    /// example, WaveRest(5, 1) lifts path 1's pause 5 s later.
    /// </summary>
    public void WaveRest(float time,int pathId = 0)
    {
        waveRest[pathId] = true;
        CancelInvoke("RestDone" + pathId);
        Invoke("RestDone" + pathId, time);
    }

    /// <summary>
    /// At most one ball per path is spawned per frame.
    /// </summary>
    private void CheckAddMonster()
    {
        if (LevelConfig.DoublePath)
        {
            if (CanAddMonster(0))
            {
                AddMonster(0);
            }
            if (CanAddMonster(1))
            {
                AddMonster(1);
            }
        }
        else
        {
            if (CanAddMonster(0))
            {
                AddMonster(0);
            }
        }
        
    }
    /// <summary>
    /// A ball may spawn only when all of these hold: the path is not resting, and the total count
    /// is not exceeded. The newest ball on that path must be at least 50 steps (one spacing) from
    /// the start. Nothing may be being pushed back, and the game must not have ended. During an
    /// endless ring round only parked balls re-enter, so no wave's ball joins the round's chain.
    /// </summary>
    private bool CanAddMonster(int pathId = 0)
    {
        if (waveRest[pathId]) return false;
        // This test reads the path-0 parked list for both paths.
        if (LevelMgr.Instance.IsEndlessLevel() && GameStateController.Instance.GetGameState() == GameState.RINGRUN && removedList.Count < 1) return false;
        bool t = true;
        Vector3 pos = LevelMgr.Instance.GetPosByStep(1,pathId);

        if (LevelConfig.DoublePath)
        {
            Monster hm = null;
            
            if (myList.Count > 0)
            {
                if (pathId == 1)
                {
                    // Path 1's newest ball is the tail, but only if any path-1 ball exists; path
                    // 0's newest is endMonster.
                    if(endOfList0<myList.Count)
                    {
                        hm = myList[myList.Count-1];
                    }
                }
                else
                {
                    if(endMonster!=null)
                    {
                        hm = endMonster;
                    }
                }
            }
            if (monsterCount > MonsterCreator.Instance.GetTotalCount() ||
                (myList.Count > 0 && hm!=null && hm.GetStep() < 50) ||
                (backingList.Count > 0 || GameStateController.Instance.GetGameState() == GameState.END))
            {
                t = false;
            }
        }
        else
        {
            if (monsterCount > MonsterCreator.Instance.GetTotalCount() ||
                (myList.Count > 0 && myList[myList.Count - 1].GetStep() < 50) ||
                (backingList.Count > 0 || GameStateController.Instance.GetGameState() == GameState.END))
            {
                t = false;
            }
        }
        

        return t;

    }

    /// <summary>
    /// True if the ball at index, or one joined to it through near neighbours, is slowed; each
    /// direction stops at the first gap.
    /// </summary>
    private bool CheckSlowed(int index)
    {
        if (myList[index].IsSlowed) return true;
        for (int i = index; i < myList.Count - 1; i++)
        {
            if (!IsNearEach(myList[i], myList[i + 1])) break;
            if (myList[i + 1].IsSlowed) return true;
        }
        for (int i = index; i > 1; i--)
        {
            if (!IsNearEach(myList[i], myList[i - 1])) break;
            if (myList[i - 1].IsSlowed) return true;
        }
        return false;
    }


    /// <summary>
    /// Any PUSHING ball suspends tail advance, pulls, back motion and arrival checks in Update.
    /// </summary>
    public bool IsPushingBall()
    {
        foreach (Monster monster in myList)
        {
            if (monster.myState == MonsterState.PUSHING)
            {
                return true;
            }
        }
        return false;
    }

    private float GetDeltaStep(Monster m1, Monster m2)
    {
        return Mathf.Abs(m1.GetStep() - m2.GetStep());
    }



    public bool IsAjusting()
    {
        return myAjuster.IsAjusting;
    }

    /// <summary>
    /// Finds the ball used for the near-end warning, the first moving ball from the front. On two
    /// paths it takes the first moving ball of each path's segment and keeps the path-1 one only if
    /// its step is larger. An exception leaves whatever was found so far.
    /// </summary>
    private Monster GetFirstMovingMonster()
    {
        Monster t = null;
        if (myList.Count > 0)
        {

            if (LevelConfig.DoublePath)
            {
                try
                {
                    for (int i = 0; i < endOfList0; i++)
                    {

                        if (myList[i].IsMoving())
                        {
                            t = myList[i];
                            break;
                        }
                    }
                    
                    for(int i = endOfList0;i<myList.Count;i++)
                    {
                        if(myList[i].IsMoving())
                        {
                            if(t == null || myList[i].GetStep()>t.GetStep())
                            {
                                t = myList[i];
                            }
                            break;
                        }
                    }
                }
                catch { }
            }
            else
            {
                for (int i = 0; i < myList.Count; i++)
                {

                    if (myList[i].IsMoving())
                    {
                        t = myList[i];
                        break;
                    }
                }
            }

        }
        return t;
    }

    void TutorialStepAdd()
    {
        Messenger.Broadcast("StepAdd");
    }
    private void CheckSpecail()
    {
        if (LevelMgr.Instance.IsNormalLevel())
        {
            if (myList.Count > 1)
            {
            }
        }

    }

    /// <summary>
    /// Walks from _lastIndex toward the front while neighbours are near and not kind 0, and returns
    /// the frontmost ball of that group; a kind-0 ball ends the group.
    /// </summary>
    private Monster GetFirstMonsterOfQueue(int _lastIndex)
    {
        Monster last = myList[_lastIndex];
        int lastIndex = _lastIndex;
        if (_lastIndex > 0)
        {
            while (lastIndex > 0 && IsNearEach(myList[lastIndex], myList[lastIndex - 1]) && myList[lastIndex - 1].GetKind() != 0)
            {
                last = myList[lastIndex - 1];
                lastIndex--;
            }
        }
        return last;
    }

    /// <summary>
    /// Speed factor for a group, based on its front ball's step. It is RushSpeed within
    /// MinNumRushBalls spacings of the start, SlowSpeed within MaxNumRushBalls spacings of the path
    /// end, and 1 otherwise. Example: MinNumRushBalls 4 covers steps up to 200.
    /// </summary>
    private float GetMoveSpeed(int _index)
    {
        float t = 1;
        float firstStep = GetFirstMonsterOfQueue(_index).GetStep();
        if (firstStep <= LevelConfig.MinNumRushBalls * disStep)
        {
            t = LevelConfig.RushSpeed;
        }
        else if (LevelMgr.Instance.GetPathLength(myList[_index].PathId) - firstStep <= LevelConfig.MaxNumRushBalls * disStep)
        {
            t = LevelConfig.SlowSpeed;
        }
        return t;
    }
    /// <summary>
    /// Each frame, in order: spawn, advance the controllers, drop kind-0 balls at each path's
    /// front, move the pushers, enforce spacing, run pull and back motion, park balls behind the
    /// start, and detect arrivals.
    /// </summary>
    void Update()
    {

      

        CheckAddMonster();
        SCMgr.Update(UtilAlgorithm.GetDeltaTime());
        if (myList.Count > 0)
        {
            float spUpMult = 1;

            // At most one kind-0 ball per path front is removed per frame.
            if (myList[0].GetKind() == 0)
            {
                OnRemoved(myList[0]);
            }
            if (LevelConfig.DoublePath)
            {
                try
                {
                    if (endOfList0 < myList.Count && myList[endOfList0].GetKind() == 0)
                    {
                        OnRemoved(myList[endOfList0]);
                    }
                }
                catch
                { }
            }
            

            if (!IsPushingBall() && myList.Count > 0)
            {
                float mult = !frozen ? 1f : 0f;

                Monster last = GetFirstMonsterOfQueue(myList.Count - 1);
                if (LevelMgr.Instance.IsTutorialLevel())
                {
                }
                else
                {
                    // The opening rush only runs on a single path and never in the tutorial. It
                    // starts when the tail group's front is under FirstMinNumRushBalls spacings
                    // and stops once it passes FirstMaxNumRushBalls spacings, a pull or back
                    // motion starts, or the state leaves RUN. FirstRushed then blocks another rush
                    // until a kind-0 ball is second to last or the chain empties.
                    int snMax = LevelConfig.FirstMaxNumRushBalls;
                    int snMin = LevelConfig.FirstMinNumRushBalls;
                    if(myList.Count>1 && myList[myList.Count-2].GetKind() == 0)
                    {
                        LevelConfig.FirstRushed = false;
                    }
                    if (GameStateController.Instance.GetGameState() == GameState.RUN &&
                        attractingList.Count < 1 &&
                        backingList.Count < 1 &&
                        last.GetStep() < snMax * disStep &&
                        !LevelConfig.DoublePath)
                    {
                        if (last.GetStep() < snMin * disStep && !IsSpeedUp &&!LevelConfig.FirstRushed)
                        {
                            if (mult != 0)
                            {
                                SoundMgr.Instance.PlaySound("暴走");
                            }
                            IsSpeedUp = true;
                        }
                    }
                    else
                    {
                        if (IsSpeedUp)
                        {
                            SoundMgr.Instance.StopSound("暴走");
                            IsSpeedUp = false;
                            LevelConfig.FirstRushed = true;

                        }
                    }
                }


                if (IsSpeedUp)
                {
                    spUpMult = 5;
                    
                }
                else
                {
                    // Without the rush, ticking is on while the leading moving ball is within
                    // MaxNumRushBalls spacings of its path end.
                    last = GetFirstMovingMonster();
                    if(last!=null && last.GetStep() > LevelMgr.Instance.GetPathLength(last.PathId) - disStep * LevelConfig.MaxNumRushBalls)
                    {
                        GameStateController.Instance.SetTicking(true);
                    }
                    else
                    {
                        GameStateController.Instance.SetTicking(false);
                    }
                }
                

                if (isRoared)
                {
                    spUpMult = 5;
                }
                // Ring runs crawl at a tenth of normal speed unless frozen; Pause forces 0 over
                // everything.
                if (GameStateController.Instance.GetGameState() == GameState.RINGRUN && !frozen)
                {
                    mult = 0.1f;
                }
                if (Pause)
                {
                    mult = 0;
                }
                // Pushers move only when the back controller has stopped and nothing is being
                // pulled. Only the tail, endMonster and kind-0 pushers are advanced directly;
                // every other ball moves through the spacing pass below.
                if (GetSC("back").GetSpeed() < 0.01f && attractingList.Count < 1)
                {
                    float frameStep = UtilAlgorithm.GetDeltaTime() * stepSpeed * mult * spUpMult * GetSC("run").GetSpeed();

                    if (IsSpeedUp)
                    {
                        // Rush speed ignores stepSpeed and the run controller: 100 * 5 = 500 steps
                        // per second when not frozen.
                        myList[myList.Count - 1].AddStep(UtilAlgorithm.GetDeltaTime() * 100 * mult * spUpMult);
                    }
                    else
                    {
                        myList[myList.Count - 1].AddStep(frameStep * GetMoveSpeed(myList.Count - 1));
                    }

                    if(LevelConfig.DoublePath && endMonster!=null)
                    {
                        endMonster.AddStep(frameStep * GetMoveSpeed(myList.IndexOf(endMonster)));
                    }





                    foreach (Monster m in pushList)
                    {
                        if (myList[myList.Count - 1] == m)
                        {
                            continue;
                        }
                        if(endMonster!=null && endMonster == m)
                        {
                            continue;
                        }
                        if (IsSpeedUp)
                        {
                            // Dividing by spUpMult cancels the rush factor inside frameStep, so
                            // pushers keep normal speed during the rush.
                            m.AddStep(frameStep / spUpMult * GetMoveSpeed(myList.IndexOf(m)));
                        }
                        else
                        {
                            m.AddStep(frameStep * GetMoveSpeed(myList.IndexOf(m)));
                        }
                    }

                    


                }
            }

            // Spacing pass from the tail forward, keeping each ball at least disStep ahead of the
            // ball behind it. PUSHING balls and endMonster are left alone; endMonster is skipped
            // because the ball behind it belongs to path 1.
            for (int i = myList.Count - 2; i >= 0; i--)
            {

                if (myList[i].myState == MonsterState.PUSHING || myList[i] == endMonster)
                {
                    continue;
                }
                if (myList[i + 1].myState == MonsterState.PUSHING)
                {
                    // Behind a PUSHING ball, spacing is restored in world space one step at a
                    // time, at most 50 steps per frame.
                    Vector3 v = myList[i + 1].transform.position;
                    if (GetDistSqr(myList[i].transform.position, v) < disSqr)
                    {
                        int _count = 0;
                        while (GetDistSqr(myList[i].transform.position, v) < disSqr)
                        {
                            _count++;
                            if (_count > disStep)
                            {
                                break;
                            }
                            myList[i].AddStep(1f);
                        }
                    }
                }
                else
                {
                    float behindStep = myList[i + 1].GetStep();
                    if (GetDeltaStep(myList[i], myList[i + 1]) < disStep || myList[i].GetStep() < behindStep)
                    {
                        // A kind-0 ball that is caught up with disappears, as does kind 16
                        // directly ahead of a kind-0 ball. Any other ball snaps to exactly one
                        // spacing ahead: with the ball behind at 400, this one at 430 becomes 450.
                        if (myList[i].GetKind() == 0 || (myList[i + 1].GetKind() == 0 && myList[i].GetKind() == 16))
                        {
                            OnRemoved(myList[i]);
                        }
                        else
                        {
                            // If a pulled ball has been overtaken, the chain is rescanned so the
                            // pull is rebuilt.
                            if (myList[i].GetStep() < behindStep && attractingList.Contains(myList[i]))
                            {
                                CheckAttractAll();
                            }
                            myList[i].SetStep(behindStep + disStep);
                            myList[i].myState = MonsterState.MOVING;
                        }

                    }


                }
            }

            if (attractingList.Count > 0 && !IsPushingBall() && !IsSpeedUp)
            {

                // The pull moves at 160 times the attract controller's speed, independent of
                // stepSpeed. It ends once the lead ball leaves BACKING, which happens when the
                // spacing pass sets MOVING on contact.
                attractingList[0].AddStep(-UtilAlgorithm.GetDeltaTime() * GetSC("attrack").GetSpeed() * 160);
                if (attractingList[0].myState != MonsterState.BACKING)
                {
                    attractingList.Clear();
                }
                for (int i = 1; i < attractingList.Count; i++)
                {
                    if (attractingList[i].myState == MonsterState.BACKING) continue;
                    float soonStep = attractingList[i - 1].GetStep();
                    // Followers ahead are dragged along so they stay within one spacing.
                    if (GetDeltaStep(attractingList[i], attractingList[i - 1]) > disStep)
                    {
                        attractingList[i].SetStep(soonStep + disStep);
                    }
                }
            }
            if (backingList.Count > 0 && !IsPushingBall() && !IsSpeedUp)
            {
                // Back motion uses stepSpeed and the "back" controller. The lead ball moves, and
                // the followers are pushed to stay one spacing behind it.
                backingList[0].AddStep(-UtilAlgorithm.GetDeltaTime() * GetSC("back").GetSpeed() * stepSpeed);
                if (backMonster != null && backingList[0] != backMonster)
                {
                    backMonster.AddStep(-UtilAlgorithm.GetDeltaTime() * GetSC("back").GetSpeed() * stepSpeed);
                }

                if (LevelConfig.DoublePath)
                {
                    try
                    {
                        // On two paths, the path-1 front ball is moved as well when it is in the
                        // group but not leading.
                        if (backingList.IndexOf(myList[endOfList0]) > 0)
                        {
                            myList[endOfList0].AddStep(-UtilAlgorithm.GetDeltaTime() * GetSC("back").GetSpeed() * stepSpeed);
                        }
                    }
                    catch {
                    }
                       
                }

                for (int i = 1; i < backingList.Count; i++)
                {
                    float soonStep = backingList[i - 1].GetStep();
                    if (GetDeltaStep(backingList[i], backingList[i - 1]) < disStep)
                    {
                        // A kind-0 ball that would push a follower is removed instead.
                        if (backingList[i - 1].GetKind() == 0)
                        {
                            OnRemoved(backingList[i - 1]);
                        }
                        else
                        {
                            backingList[i].SetStep(soonStep - disStep);
                        }
                    }

                }

            }

            for (int i = 0; i < myList.Count; i++)
            {
                // A ball pushed below step 1 is parked. It is removed without despawn or
                // explosion, moved far off-screen and queued to re-enter on its own path, and all
                // spawn pauses lift so it can return.
                if (myList[i].GetStep() < 1f)
                {
                    Monster _m = myList[i];
                    OnRemoved(myList[i], false, false);
                    _m.transform.position = Vector3.up * 2000;
                    if (_m.PathId == 0)
                    {
                        removedList.Add(_m);
                    }
                    else
                    {
                        removedList2.Add(_m);
                    }
                   
                    i = 0;
                    RestDone();
                }
            }
            if (myList.Count > 0 && !IsPushingBall() && attractingList.Count <1)
            {
                // A front ball past 99% of its path has arrived; this is checked only while
                // nothing pushes or pulls.
                if (myList[0].GetPercent() > 0.99f)
                {
                    OnBallIn(myList[0]);
                }
                if (LevelConfig.DoublePath && endOfList0<myList.Count && myList[endOfList0].GetPercent() > 0.99f)
                {
                    OnBallIn(myList[endOfList0]);
                }
            }

        }
        else
        { 
            // An empty chain during RUN resets the rush and lifts pauses, except in the tutorial
            // up to step 8.
            if (GameStateController.Instance.GetGameState() == GameState.RUN )
            {
                if (!LevelMgr.Instance.IsTutorialLevel() || TutorialMgr.Step > 8)
                {
                    LevelConfig.FirstRushed = false;
                    RestDone();
                }
                
            }
        }

    }

    /// <summary>
    /// Removes an arriving ball without an explosion. During RUN it costs one health, and reaching
    /// the level limit loses the game, or advances a step in the tutorial. In other states it ends
    /// an endless ring round or reports a ring-run round with the balls left.
    /// </summary>
    private void OnBallIn(Monster m)
    {
        Debugger.Log("ballin");
        OnRemoved(m, true, false);
        if (GameStateController.Instance.GetGameState() == GameState.RUN)
        {
            lostHealth++;
            if (lostHealth >= LevelMgr.Instance.GetCurHealthLimit())
            {
                if (LevelMgr.Instance.IsTutorialLevel())
                {
                    Messenger.Broadcast("StepAdd");
                }
                else
                {
                    Instance.OnGameLost();
                }
            }
        }
        else
        {
            Debugger.Log("Normal1");
            
            if (LevelMgr.Instance.IsEndlessLevel())
            {
                Messenger<bool>.Broadcast("PathChange", false);
            }
            else if (LevelConfig.IsRingRunMission)
            {
                Messenger<int, int>.Broadcast("RingRoundOver", nowRound, myList.Count);
            }
        }
    }
    /// <summary>
    /// Despawns the chain or, with isDespawn false, leaves the objects alive far off-screen. Side
    /// lists are emptied, and parked lists only when clearRemoveList is set. endMonster is not
    /// reset, but endOfList0 treats it as absent once it is out of myList.
    /// </summary>
    private void ClearAllMonsters(bool isDespawn = true, bool clearRemoveList = true)
    {
        if (isDespawn)
        {
            for (int i = 0; i < myList.Count; i++)
            {

                myList[i].SelfDespawn();
            }
        }
        else
        {
            for (int i = 0; i < myList.Count; i++)
            {

                myList[i].transform.position = Vector3.up * 2000;
            }
        }
        myList.Clear();
        pushList.Clear();
        attractingList.Clear();
        backingList.Clear();
        if (clearRemoveList)
        {
            removedList.Clear();
            removedList2.Clear();
        }
    }




    /// <summary>
    /// Returns at once if time scale is already 0; otherwise it pauses time and starts loss
    /// handling.
    /// </summary>
    public void OnGameLost(bool _relife = true)
    {
        if (Time.timeScale == 0) return;
        Time.timeScale = 0;
        GameLosted = true;
        OnGameLostDelay(_relife);
    }
    public bool GameLosted = false;
    /// <summary>
    /// Goes straight to game over without relife, in the tutorial, or when ReLifeTime exceeds
    /// 2147483646. Otherwise it counts a relife and lets the UI offer it.
    /// </summary>
    public void OnGameLostDelay(bool _relife = true)
    {
        if (!_relife || LevelMgr.Instance.IsTutorialLevel()|| ReLifeTime > 2147483646)
        {
            OnGameOver();
        }
        else
        {
            ReLifeTime++;
            InGameUI.Instance.OnGameLost();
        }
    }
    public void OnGameOver()
    {
        LevelConfig.Star = 0;
        try
        {
            Messenger<bool>.Broadcast("UploadLevelLog", false);
        }
        catch { }
        Messenger<bool>.Broadcast("ShowOverReminder",true);
        // iTween moves the object from its own position to itself over 2.3 s, ignoring time scale.
        // This works as a delay that still runs while time is paused, then calls OnGameOverDelay.
        iTween.MoveFrom(gameObject, iTween.Hash("position", transform.position, "time", 2.3f, "ignoretimescale", true, "oncomplete", "OnGameOverDelay"));

    }
    /// <summary>
    /// Final teardown: clears the chain, freezes it, enters END and shows the tutorial or normal
    /// end screen.
    /// </summary>
    public void OnGameOverDelay()
    {
        monsterCount = 0;
        ClearAllMonsters();
        OnFrozenByTutorial();
        GameStateController.Instance.ChangeToState(GameState.END);
        if (LevelMgr.Instance.IsTutorialLevel())
        {
            InGameUI.Instance.OnTutorialOver();
        }
        else
        {
            InGameUI.Instance.OnGameOver();
        }
        SoundMgr.Instance.StopSound("战斗背景音");
    }

    /// <summary>
    /// A win ends at once, with time scale 0 and no delay.
    /// </summary>
    public void OnGameWin()
    {
        monsterCount = 0;
        ClearAllMonsters();
        GameStateController.Instance.ChangeToState(GameState.END);
        Time.timeScale = 0;
        SoundMgr.Instance.StopSound("战斗背景音");
        InGameUI.Instance.OnGameWin();
    }
    public void DisFrozen()
    {
        Debugger.Log("Disfrozen");
        frozen = false;
        ExplosionMgr.Instance.PlayIce(false);
    }
    /// <summary>
    /// Freezing again cancels the pending thaw, so the timer restarts; the default is 12 s.
    /// </summary>
    public void OnFrozen(float _time = 12)
    {

        frozen = true;
        ExplosionMgr.Instance.PlayIce(true);
        CancelInvoke("DisFrozen");
        Invoke("DisFrozen", _time);
    }

    /// <summary>
    /// Freezes without the ice effect or a timer, so only DisFrozen lifts it.
    /// </summary>
    public void OnFrozenByTutorial()
    {
        frozen = true;
    }

    public bool IsFrozen()
    {
        return frozen;
    }
}
