/*
 * Builds the queue of monsters a level sends out and spawns them from a pool on request.
 * GenerateWaveElement turns one wave's settings into a list of kind/buff pairs and ends it with a
 * kind-0 marker. ReadWaveData or GenerateWaveElement2List store those lists in monsterInfoList.
 * Next, List2Next, TutorialNext and UnLimitedNext walk that list with nCursor or nCursor2, count a
 * wave at each marker and spawn through NewMonster. Special waves are built from per-level XML
 * into a fixed sequence, and their settings stay in the specialWave field for the fire-element
 * getters to read. Start pre-fills the pool and picks the list to build from the level type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using PathologicalGames;

/*
 * 怪物生成器
 */
public class MonsterCreator : SingletonDestroyable<MonsterCreator>
{
    /// <summary>
    /// One queued monster: a kind and a buff id. A buff id of 0 marks a slot that the
    /// buff-placement loop may still fill, and the pair (0, 0) closes each generated wave.
    /// </summary>
    public class TmpMonsterInfo
    {
        private int kind;
        private int buffid;

        public TmpMonsterInfo()
        {

         }
        public TmpMonsterInfo(int kind, int buffid)
        {
            this.kind = kind;
            this.buffid = buffid;
        }

        public int Kind { get { return kind; } set { kind = value; } }
        public int Buffid { get { return buffid; } set { buffid = value; } }
    }


    public Monster monsterPrefab;
    /// <summary>
    /// Flat queue of all waves for the level. In double-path mode Next reads its first half and
    /// List2Next reads its second half.
    /// </summary>
    List<TmpMonsterInfo> monsterInfoList = new List<TmpMonsterInfo>();

    private Stage stage;

    /// <summary>
    /// Read position for Next, TutorialNext, UnLimitedNext and BackCursor. nCursor2 is List2Next's
    /// position, counted from the start of the second half.
    /// </summary>
    private int nCursor;
    private int nCursor2;
    /// <summary>
    /// Counts the wave markers passed so far. GetCurWave reads it as a 1-based wave number.
    /// </summary>
    private int nWave;
    /// <summary>
    /// Cached total that GetTotalCount fills when it is 0. GetSpecialList overwrites it with its
    /// own list size.
    /// </summary>
    private int nCount;

    /// <summary>
    /// Special wave ids not yet drawn. GenerateSpecailElementList() removes one per call and
    /// refills the pool once it is empty.
    /// </summary>
    List<int> specialWaveIds = new List<int>();
    private SpecialWave specialWave;
    public int FreeSkill;
    /// <summary>
    /// Defaults that stay in place until GetSpecialList copies in the values of the chosen special
    /// wave.
    /// </summary>
    public int ConditionA = 6;
    public int ConditionB = 4;

    public static MonsterCreator Instance
    {
        get { return SingletonDestroyable<MonsterCreator>.mInstance; }
        set { SingletonDestroyable<MonsterCreator>.mInstance = value; }
    }

    public Stage Stage
    {
        get { return stage; }
    }

    /// <summary>
    /// Clears stage, so GetCurWave returns a new Wave until a stage is read again. Also refills the
    /// special wave id pool and resets the cursors and counters.
    /// </summary>
    public void Clear()
    {
        stage = null;
        monsterInfoList.Clear();
        InitSpecialWaveIds();
        nCursor = 0;
        nCursor2 = 0;
        nWave = 0;
        nCount = 0;
    }

    public void ReadWaveData(int chapter, int stageId)
    {
        ReadWaveData(chapter, stageId, false);
    }

    /// <summary>
    /// Generates every wave up front. With randWaveRange, whole waves are appended in random order
    /// by drawing without replacement. Each wave keeps its own end marker, so the wave count still
    /// works. For example, with 3 waves the ids start as [0,1,2]. Drawing index 1 appends wave 1
    /// and leaves [0,2]. Two more draws append the rest.
    /// </summary>
    public void ReadWaveData(int chapter, int stageId, bool randWaveRange)
    {
        Clear();
        stage = ResourcesMgr.Instance.GetStage(chapter, stageId);

        List<Wave> waveList = stage.GetWaveList();
        List<TmpMonsterInfo>[] waveRangeArr = new List<TmpMonsterInfo>[waveList.Count];

        int index = 0;
        foreach (Wave wave in waveList)
        {
            // Looks each wave up by id, so two waves sharing an id both get that id's last
            // matching configuration.
            waveRangeArr[index++] = GenerateWaveElement(stage, wave.Id);
        }

        if (randWaveRange)
        {
            List<int> ids = new List<int>();

            for (int key = 0; key < waveRangeArr.Length; ++key)
            {
                ids.Add(key);
            }

            int count = ids.Count;

            // Each pass removes one id, so the loop runs exactly once per wave.
            while (count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, count);

                foreach (var d in waveRangeArr[ids[randomIndex]])
                {
                    monsterInfoList.Add(d);
                }
                ids.RemoveAt(randomIndex);
                count = ids.Count;
            }
        }
        else
        {
            foreach (List<TmpMonsterInfo> waveRange in waveRangeArr)
            {
                foreach (var d in waveRange)
                {
                    monsterInfoList.Add(d);
                }
            }
        }
    }

    /// <summary>
    /// Builds one wave. First it makes a string of ElementNum digits through a repeat-probability
    /// chain. Then it turns each digit into an entry, places buffs following BuffAppearRuleList,
    /// and appends the (0, 0) marker.
    /// </summary>
    public List<TmpMonsterInfo> GenerateWaveElement(Stage stage, int waveId)
    {
        List<TmpMonsterInfo> infoList = new List<TmpMonsterInfo>();
        Wave curWave = null;
        List<Wave> waveList = stage.GetWaveList();
        // Keeps the last wave whose id matches. With no match, the stage's last wave is used.
        foreach (Wave w in stage.GetWaveList())
        {
            if (waveId == w.Id)
            {
                curWave = w;
            }
        }
        if (curWave == null)
        {
            curWave = waveList[waveList.Count - 1];
        }

        curWave.Clear();

        float SkillAppearChanceReducePercent = 0;
        // If any owned item's skill has id 28, the repeat chance is later multiplied by 1.3.
        foreach (var kvp in Player.Instance.GetPlayerGameItemDic())
        {
            var item = ResourcesMgr.Instance.GetItem(kvp.Key);
            var skillInfo = ResourcesMgr.Instance.GetSkillInfo(item.SkillId);
            if (skillInfo.Id == 28)
            {
                SkillAppearChanceReducePercent = 0.3f;
            }
        }

        PlayerBaseStage playerStage = null;
        // Levels above 10000 are looked up as boss stages. playCount is that stage's recorded
        // Count, or 0 when there is no record.
        int curLevel = Player.Instance.LastLevel;
        if (curLevel > 10000)
        {
            playerStage = Player.Instance.GetPlayerBossStage(curLevel);
        }
        else
        {
            playerStage = Player.Instance.GetPlayerStage(curLevel);
        }
        int playCount = playerStage != null ? playerStage.Count : 0;

        Debug.Log("playCount:::" + playCount);


        SameProb sameProbData = curWave.GetSameProb();
        var OutSameProb = sameProbData.OutSameProb;
        var SameProb = sameProbData.Prob;
        var ProbReduce = sameProbData.ProbReduce;

        // Tiered bonus by play count. For example, playCount 7 adds 30 to SameProb and
        // OutSameProb, takes 30 from ProbReduce and sets SkillAppearReduceCount to 15. Counts of
        // 3–4 leave ProbReduce unchanged, and counts of 2 or less change nothing.
        if (playCount > 8)
        {
            SameProb += 40;
            OutSameProb += 40;
            ProbReduce -= 40;
            curWave.SkillAppearReduceCount = 20;
        }
        else if (playCount > 6)
        {
            SameProb += 30;
            OutSameProb += 30;
            ProbReduce -= 30;
            curWave.SkillAppearReduceCount = 15;
        }
        else if (playCount > 4)
        {
            SameProb += 20;
            OutSameProb += 20;
            ProbReduce -= 20;
            curWave.SkillAppearReduceCount = 10;
        }
        else if (playCount > 2)
        {
            SameProb += 10;
            OutSameProb += 10;
            curWave.SkillAppearReduceCount = 5;
        }


        // Example: 50 with the 1.3 factor gives 65, while 80 gives 104, capped to 100.
        // firstSameProb is the value the chain returns to after each switch of element.
        SameProb = Mathf.Min(100, (int)(SameProb * (1 + SkillAppearChanceReducePercent)));

        var firstSameProb = SameProb;

        OutSameProb = Mathf.Min(90, OutSameProb);
        ProbReduce = Mathf.Min(90, ProbReduce);

        int continuesCount = 0;
        string elementStr = string.Empty;
        // Each character is one element digit. continuesCount goes up every iteration and is reset
        // to 0 on a switch, so it is 1 right after a switch. Only the next repeat sees a value
        // below 2 and lowers SameProb. Example: SameProb 60, ProbReduce 20. The second element of
        // a run repeats with 60% chance, and every later one with 40%, until a switch restores 60.
        // A negative ProbReduce raises the chance instead.
        for (int i = 0, cnt = curWave.ElementNum; i < cnt; ++i)
        {
            int curCount = curWave.ElementList.Count;
            List<string> curList = curWave.ElementList;
            // A wave with an empty element list draws from the stage-wide list.
            if (curCount == 0)
            {
                curList = stage.GetElementList();
                curCount = curList.Count;
            }
            int rnd = UnityEngine.Random.Range(0, 100);
            if (elementStr.Length == 0)
            {
                elementStr = curList[UnityEngine.Random.Range(0, curCount)];
            }
            else if (rnd < SameProb)
            {
                elementStr += elementStr[elementStr.Length - 1];
                if (continuesCount < 2)//连续
                {
                    Debug.Log(SameProb + "   " + ProbReduce);
                    SameProb -= ProbReduce;
                }
            }
            else
            {
                // Candidates are the list entries not equal to the last character as a
                // one-character string. Entries are therefore single digits, which the int.Parse
                // below also relies on.
                var lastElement = elementStr[elementStr.Length - 1] + string.Empty;
                List<string> eles = new List<string>();
                foreach (var ele in curList)
                {
                    if (!ele.Equals(lastElement))
                    {
                        eles.Add(ele);
                    }
                }
                //continuesCount 0
                SameProb = firstSameProb;
                continuesCount = 0;
                var si = UnityEngine.Random.Range(0, 100);

                bool hasEle = false;
                string lastlastEle = string.Empty;
                // Scans back past the current run to find the element used before it. Example: in
                // "1122" the last element is 2 and the one before is 1. From [1,2,3] the
                // candidates are [1,3]. When si >= OutSameProb, 1 is removed and 3 is picked. So a
                // higher OutSameProb makes a return to the earlier element more likely. The
                // removal happens only when at least two candidates remain.
                for (int k = elementStr.Length - 2; k >= 0; --k)
                {
                    if (elementStr[k] != elementStr[k + 1])
                    {
                        hasEle = true;
                        lastlastEle = elementStr[k] + string.Empty;
                        break;
                    }
                }
                if (hasEle && si >= OutSameProb && eles.Count > 1)
                {
                    eles.Remove(lastlastEle);
                }
                elementStr += eles[UnityEngine.Random.Range(0, eles.Count)];
            }
            ++continuesCount;
        }

        // Each digit becomes a Kind with buff 0.
        for (int k = 0, cnt = elementStr.Length; k < cnt; ++k)
        {
            TmpMonsterInfo monsterInfo = new TmpMonsterInfo();
            monsterInfo.Kind = int.Parse(elementStr[k] + string.Empty);
            infoList.Add(monsterInfo);
        }
        // Free slots are re-collected for each rule, so slots taken by an earlier rule are
        // skipped. The free slots are split into blocks of Scope, and there are at least one and
        // at most free/Scope blocks. Example: 25 free slots with Scope 10 give blocks [0,10) and
        // [10,20), and slots 20–24 get nothing from this rule.
        foreach (var IDurule in curWave.BuffAppearRuleList)
        {
            //获取空节点列表
            List<TmpMonsterInfo> emptyID = new List<TmpMonsterInfo>();
            foreach (var monster in infoList)
            {
                if (monster.Buffid == 0)
                    emptyID.Add(monster);

            }

            //生成IDU的块数量
            var IDUcount = Mathf.Max(1, emptyID.Count / IDurule.Scope);
            var IDUnum = 0;
            //如果为收集列表计算个数
            if (IDurule.BuffId == (int)SpecialState.GOLD)
            {
                GoldStage data = ResourcesMgr.Instance.GetGoldStage(LevelMgr.Instance.GetCurLevel());
                IDUnum = data.Gold;
                PlayerStage player_data = Player.Instance.GetPlayerStage(LevelMgr.Instance.GetCurLevel());
                if (player_data != null)
                {
                    IDUnum = Mathf.Max(data.Gold - player_data.Gold, 0);
                }
                if (IDUnum <= 0)
                {
                    continue;
                }
            }
            //每个块单独随机
            for (int j = 0; j < IDUcount; j++)
            {
                var Count = IDurule.Count;
                var min = j * IDurule.Scope;
                var max = Mathf.Min((j + 1) * IDurule.Scope, emptyID.Count);
                // Picks slots with chance Count/(slots left) in thousandths, and takes every slot
                // once slots left ≤ Count. Example: Count 2 in a 10-slot block at i=0 gives pro
                // 200, so ran 0..200 passes, 201 of 1000.
                for (int i = min; i < max; i++)
                {
                    //单个IDU生成几率为  总数量/（i~最后的区间数）      区间数越大概率越小
                    bool GenIDU = false;
                    if (max - i <= Count)
                    {
                        emptyID[i].Buffid = IDurule.BuffId;
                        GenIDU = true;
                    }
                    else
                    {
                        int pro = (Count * 1000 / (max - i));
                        int ran = UnityEngine.Random.Range(0, 1000);
                        if (ran <= pro)
                        {
                            emptyID[i].Buffid = IDurule.BuffId;
                            GenIDU = true;
                        }
                    }

                    if (GenIDU)
                    {
                        Count--;
                        //如果idu求为收集   生成节点则IDU个数-1
                        if (IDurule.BuffId == (int)SpecialState.GOLD)
                        {
                            --IDUnum;
                            if (IDUnum <= 0)
                                break;
                        }

                        //如果idu为闪电   为节点生成第二个闪电IDU  自动bai向右或向左 （为保证不出界）  直接添加 无视概率
                        if (IDurule.BuffId == 1)
                        {
                            if (i + 1 < max)
                            {
                                emptyID[i + 1].Buffid = IDurule.BuffId;
                                emptyID[i + 1].Kind = emptyID[i].Kind;
                                Count--;
                                i++;
                            }
                            else if (i - 1 >= min && emptyID[i - 1].Buffid == 0)
                            {

                                emptyID[i - 1].Buffid = IDurule.BuffId;
                                emptyID[i - 1].Kind = emptyID[i].Kind;
                                Count--;
                            }

                        }

                    }
                }
                if (IDurule.BuffId == (int)SpecialState.GOLD && IDUnum <= 0)
                    break;

            }

        }

        // End-of-wave marker that the Next methods count as a wave boundary.
        infoList.Add(new TmpMonsterInfo(0, 0));

        return infoList;
    }

    public void GenerateWaveElement2List(Stage stage, int waveId)
    {
        GenerateWaveElement2List(stage, waveId, true);
    }

    /// <summary>
    /// With isClear false the wave is appended after the queued ones, and the cursors are not
    /// touched.
    /// </summary>
    public void GenerateWaveElement2List(Stage stage, int waveId, bool isClear)
    {

        if (isClear)
        {
            monsterInfoList.Clear();
        }
        monsterInfoList.AddRange(GenerateWaveElement(stage, waveId));

    }

    /// <summary>
    /// Draws a random special wave id without replacement and refills the pool once every id is
    /// used.
    /// </summary>
    public List<TmpMonsterInfo> GenerateSpecailElementList()
    {
        if (specialWaveIds.Count == 0)
        {
            InitSpecialWaveIds();
        }

        var index = UnityEngine.Random.Range(0, specialWaveIds.Count);
        var waveId = specialWaveIds[index];
        specialWaveIds.RemoveAt(index);

        return GenerateSpecailElementList(waveId);
    }

    /// <summary>
    /// Loads the current level's special waves from XML and keeps the matching one in specialWave,
    /// which GetSpecialList and the fire getters read afterwards. If no id matches, the previous
    /// specialWave is used. BuffList, when present, is read in step with ElementSeq, one character
    /// per element.
    /// </summary>
    public List<TmpMonsterInfo> GenerateSpecailElementList(int specialWaveId)
    {

        List<SpecialWave> specialWaves = XmlUtil.LoadSpecialWaveList(LevelMgr.Instance.GetCurLevel());

        foreach (SpecialWave sw in specialWaves)
        {
            if (sw.Id == specialWaveId)
            {
                specialWave = sw;
                break;
            }
        }

        specialWave.Clear();

        bool hasPop = false;
        List<TmpMonsterInfo> infoList = new List<TmpMonsterInfo>();
        for (int i = 0; i < specialWave.ElementSeq.Length; ++i)
        {
            int kind = int.Parse(specialWave.ElementSeq[i] + string.Empty);
            int buff = 0;
            if (specialWave.BuffList != null && specialWave.BuffList.Length > 0)
            {
                buff = int.Parse(specialWave.BuffList[i] + string.Empty);
                // A buff of 2 anywhere in the sequence triggers the one-time tutorial below.
                if (buff == 2)
                {
                    hasPop = true;
                }
            }

            TmpMonsterInfo monsterInfo = new TmpMonsterInfo(kind, buff);
            infoList.Add(monsterInfo);
        }
        infoList.Add(new TmpMonsterInfo(0, 0));//留下一个空的怪物信息作为周期边界标志

        if (hasPop && !PlayerPrefs.HasKey(Player.Instance.Name + "pop") && !SpecialTutorial.IsSpecialTutorial)
        {
            PlayPopTutorial();
        }

        return infoList;
    }

    /// <summary>
    /// Stores the key before showing the picture, so the tutorial shows once per player name.
    /// </summary>
    private void PlayPopTutorial()
    {
        PlayerPrefs.SetString(Player.Instance.Name + "pop", "");

        InGameUI.Instance.ShowPicWithText(1, "小球不要打到泡泡上，会碎掉的哦");

    }




    /// <summary>
    /// Passing -1 draws a random special wave. The monsters are spawned in list order and given
    /// descending steps, so the first gets disStep × count and the last gets disStep × 1. The
    /// wave's fire-element digits go to the UI as the ball list.
    /// </summary>
    public List<Monster> GetSpecialList(int _waveId = -1)
    {
        List<Monster> monsterList = new List<Monster>();

        List<TmpMonsterInfo> infoList = new List<TmpMonsterInfo>();
        if (_waveId == -1)
        {
            infoList = GenerateSpecailElementList();
        }
        else
        {
            infoList = GenerateSpecailElementList(_waveId);
        }

        List<int> ballList = new List<int>();
        foreach (TmpMonsterInfo monsterInfo in infoList)
        {
            Monster monster = NewMonster(monsterInfo.Kind, monsterInfo.Buffid);
            monsterList.Add(monster);
        }

        string fireElements = specialWave.FireElementList;
        for (int i = 0; i < fireElements.Length; i++)
        {
            ballList.Add(int.Parse(fireElements[i] + string.Empty));
        }

        InGameUI.Instance.OnBallShower(ballList);

        for (int i = 0; i < monsterList.Count; ++i)
        {
            monsterList[i].SetStep(MonsterListMgr.disStep * (monsterList.Count - i));
        }
        // The special list's size, including its end marker, becomes the total that GetTotalCount
        // returns.
        nCount = monsterList.Count;

        FreeSkill = specialWave.FreeSkillId;
        ConditionA = specialWave.ConditionA;
        ConditionB = specialWave.ConditionB;
        return monsterList;
    }

    /// <summary>
    /// Fallbacks when no special wave has been built: element 1 and an effectively unlimited fire
    /// count.
    /// </summary>
    public int GetSpecialWaveFireElement()
    {
        if (specialWave != null)
        {
            return specialWave.GetFireElement();
        }
        return 1;
    }

    public int GetSpecialWaveFireCount()
    {
        if (specialWave != null)
        {
            return specialWave.GetFireElementCount();
        }
        return 9999999;
    }

    public Monster GetSpecialWaveFireMonster()
    {
        return NewMonster(GetSpecialWaveFireElement(), 0);
    }

    /// <summary>
    /// The ids come from ResourcesMgr's list, while GenerateSpecailElementList searches the
    /// per-level XML, so an id must exist in both.
    /// </summary>
    private void InitSpecialWaveIds()
    {
        specialWaveIds.Clear();
        if (ResourcesMgr.Instance.SpecialWaveList != null)
        {
            foreach (SpecialWave sw in ResourcesMgr.Instance.SpecialWaveList)
            {
                specialWaveIds.Add(sw.Id);
            }
        }
    }

    /// <summary>
    /// A marker entry raises nWave and updates the UI, and is still spawned as a kind-0 monster. In
    /// endless mode the cursor wraps to 1, skipping entry 0. Example: double path with 20 entries
    /// reads 0..8, then wraps at 9 back to 1.
    /// </summary>
    public Monster Next()
    {
        if ((!LevelConfig.DoublePath && nCursor < monsterInfoList.Count) || (LevelConfig.DoublePath && nCursor < monsterInfoList.Count / 2))
        {
            TmpMonsterInfo monsterInfo = monsterInfoList[nCursor];
            if (monsterInfoList[nCursor].Kind == 0)
            {
                ++nWave;

                InGameUI.Instance.UpdateWave(nWave);
            }

            ++nCursor;
            if (LevelConfig.NeedEndless)
            {
                if (nCursor >= monsterInfoList.Count || (LevelConfig.DoublePath && nCursor >= monsterInfoList.Count / 2 - 1))
                {
                    nCursor = 1;
                }
            }

            return NewMonster(monsterInfo.Kind, monsterInfo.Buffid);
        }

        return null;
    }

    /// <summary>
    /// Reads the second half with an offset of Count/2. In endless mode it wraps to 0 at Count/2 −
    /// 1. With 20 entries it reads 10..18 and then starts again at 10.
    /// </summary>
    public Monster List2Next()
    {
        if (LevelConfig.DoublePath && nCursor2 < monsterInfoList.Count / 2)
        {
            TmpMonsterInfo monsterInfo = monsterInfoList[nCursor2 + (monsterInfoList.Count / 2)];
            ++nCursor2;
            if (LevelConfig.NeedEndless && nCursor2 >= monsterInfoList.Count / 2 - 1)
            {
                nCursor2 = 0;
            }

            return NewMonster(monsterInfo.Kind, monsterInfo.Buffid);
        }

        return null;
    }

    public int GetWaveIndex()
    {
        return nWave;
    }

    /// <summary>
    /// Fixed tutorial waves, each ending with a 0 marker. Wave numbers above 3 reuse the last
    /// array.
    /// </summary>
    private void GenerateTutorialWave(int _wave)
    {
        int[][] waveArray = new int[4][]
            {
                new int[3] { 1, 1, 0 },
                new int[11] { 2, 2, 3, 3, 1, 1, 3, 3, 2, 2, 0 },
                new int[61] { 1, 2, 3, 4, 1, 2, 3, 4, 2, 3, 1, 2, 3, 2, 4, 1, 2, 3, 4, 2, 1, 2, 3, 4, 2, 1, 3, 2, 4, 3, 2, 1, 2, 3, 4, 3, 1, 3, 4, 3, 1, 2, 3, 4, 3, 1, 2, 3, 4, 1, 2, 3, 4, 2, 3, 1, 2, 3, 2, 3, 0 },
                new int[61] { 1, 1, 3, 4, 4, 2, 2, 4, 2, 2, 1, 2, 1, 1, 1, 1, 2, 2, 4, 4, 2, 2, 3, 3, 2, 2, 1, 1, 1, 3, 3, 3, 2, 3, 4, 4, 1, 1, 4, 4, 1, 1, 3, 4, 3, 1, 1, 4, 4, 1, 1, 1, 2, 2, 2, 1, 2, 2, 2, 3, 0 }
            };
        if (_wave > 3)
            _wave = 3;

        monsterInfoList.Clear();
        for (int i = 0; i < waveArray[_wave].Length; ++i)
        {
            TmpMonsterInfo monsterInfo = new TmpMonsterInfo(waveArray[_wave][i], 0);
            monsterInfoList.Add(monsterInfo);
        }
    }

    /// <summary>
    /// At a marker below wave 4, the next tutorial wave replaces the list. The cursor goes to -1,
    /// so after the increment it is 0, while the marker itself is spawned this call. From wave 4
    /// on, the current list repeats from entry 1.
    /// </summary>
    public Monster TutorialNext()
    {
        if (nCursor < monsterInfoList.Count)
        {
            TmpMonsterInfo monsterInfo = monsterInfoList[nCursor];
            if (monsterInfoList[nCursor].Kind == 0)
            {
                ++nWave;
                if (nWave < 4)
                {
                    GenerateTutorialWave(nWave);
                    nCursor = -1;
                }
                else
                {
                    nCursor = 1;
                    monsterInfo = monsterInfoList[nCursor];
                }
            }
            ++nCursor;

            return NewMonster(monsterInfo.Kind, monsterInfo.Buffid);
        }
        return null;
    }

    /// <summary>
    /// At a marker with no boss, the next wave is generated into a cleared list, skill chance and
    /// speed come from the new wave, and the cursor restarts at 0. With a boss present, entry 1 is
    /// spawned instead of the marker. The 1-in-10 buff 4 is written into the stored entry, so it
    /// stays there.
    /// </summary>
    public Monster UnLimitedNext()
    {
        if (nCursor < monsterInfoList.Count)
        {
            TmpMonsterInfo monsterInfo = monsterInfoList[nCursor];
            if (monsterInfoList[nCursor].Kind == 0)
            {
                if (!BossMgr.HasBoss)
                {
                    ++nWave;

                    InGameUI.Instance.UpdateWave(nWave);

                    GenerateWaveElement2List(stage, nWave);

                    ScoreMgr.Instance.ChangeBaseSkillProb(GetCurWave().GetSkillProb());
                    MonsterListMgr.Instance.MultStepSpeed(GetCurWave().Speed);
                    nCursor = -1;
                }
                else
                {
                    nCursor = 1;
                    monsterInfo = monsterInfoList[nCursor];
                }
            }

            if (BossMgr.HasBoss && UnityEngine.Random.Range(0, 10) < 1)
            {
                monsterInfo.Buffid = 4;
            }

            ++nCursor;

            return NewMonster(monsterInfo.Kind, monsterInfo.Buffid);
        }

        return null;
    }

    /// <summary>
    /// nWave is 1-based, and 0 falls back to the first wave. Example with 3 waves: nWave 2 gives
    /// index 1, and nWave 3 or 5 gives index 2 through the second branch.
    /// </summary>
    public Wave GetCurWave()
    {
        if (stage == null || stage.GetWaveList() == null)
        {
            return new Wave();
        }
        if (nWave < stage.GetWaveList().Count && nWave > 0)
        {
            return stage.GetWaveList()[nWave - 1];
        }
        else if (nWave >= stage.GetWaveList().Count)
        {
            return stage.GetWaveList()[stage.GetWaveList().Count - 1];
        }
        else
        {
            return stage.GetWaveList()[0];
        }
    }

    /// <summary>
    /// Returns the previous wave's AddTime. Example: nWave 3 of 5 waves reads index 1. An nWave of
    /// 1 or less, or at least the wave count, uses the first wave.
    /// </summary>
    public float GetLastAddTime()
    {
        if (LevelMgr.Instance.IsTutorialLevel())
        {
            return 5.0f;
        }
        if (nWave < stage.GetWaveList().Count && nWave > 1)
        {
            return stage.GetWaveList()[nWave - 2].AddTime;
        }
        else
        {
            return stage.GetWaveList()[0].AddTime;
        }
    }

    /// <summary>
    /// Steps back one entry and undoes the wave count when it lands on a marker. At cursor 0 it
    /// stays put but still checks entry 0.
    /// </summary>
    public void BackCursor()
    {
        if (nCursor > 0)
        {
            --nCursor;
        }

        TmpMonsterInfo monsterInfo = monsterInfoList[nCursor];
        if (monsterInfoList[nCursor].Kind == 0)
        {
            --nWave;
        }
    }

    /*
     * 获取总数
     */
    public int GetTotalCount()
    {
        // The tutorial returns 1000 and a ring-run mission uses 30. Otherwise the total is
        // ElementNum plus one marker per wave. Example: waves of 10 and 12 give 24. The total is
        // cached until Clear or GetSpecialList changes nCount.
        if (LevelMgr.Instance.IsTutorialLevel())
        {
            return 1000;
        }
        if (LevelConfig.IsRingRunMission && nCount == 0)
        {
            nCount = 30;
        }
        else if (nCount == 0 && stage != null)
        {

            foreach (Wave w in stage.GetWaveList())
            {
                nCount += w.ElementNum;
                nCount++;
            }
        }

        return nCount;
    }

    /// <summary>
    /// Spawns from the "MonsterPool" pool and casts buffid straight to SpecialState. setPos places
    /// the monster at step 0.
    /// </summary>
    public Monster NewMonster(int kind, int buffid, bool setPos = false)
    {
        Monster monster = PoolManager.Pools["MonsterPool"].Spawn(monsterPrefab.transform).GetComponent<Monster>();
        monster.SetKind(kind);
        monster.SetSpecial((SpecialState)buffid);
        if (setPos)
            monster.SetStep(0);
        return monster;
    }

    // Use this for initialization
    void Start()
    {
        // Spawns 60 monsters and despawns them all so the pool holds them in advance. Endless
        // levels use stage (-1, 1) and generate wave 1. Tutorials start at wave 0. Other levels
        // record progress on the player and read all waves unless it is a ring-run mission.
        nCursor = 0;
        nWave = 0;
        nCount = 0;
        //固定对象池 Monster 生成数量为60 全部释放
        List<Monster> list = new List<Monster>();
        for (int i = 0; i < 60; ++i)
        {
            Monster monster = PoolManager.Pools["MonsterPool"].Spawn(monsterPrefab.transform).GetComponent<Monster>();
            list.Add(monster);
        }
        for (int i = 0; i < list.Count; ++i)
        {
            list[i].SelfDespawn();
        }
        if (LevelMgr.Instance.IsEndlessLevel())
        {
            stage = ResourcesMgr.Instance.GetStage(-1, 1);
            GenerateWaveElement2List(stage, ++nWave);
            InGameUI.Instance.UpdateWave(nWave);
            ScoreMgr.Instance.ChangeBaseSkillProb(GetCurWave().GetSkillProb());
        }
        else if (LevelMgr.Instance.IsTutorialLevel())
        {
            GenerateTutorialWave(nWave);
        }
        else
        {
            Player.Instance.LastLevel = LevelMgr.Instance.GetCurLevel();
            Player.Instance.LastLevelStar = 0;
            Player.Instance.isMaxStage = false;
            if (!LevelConfig.IsRingRunMission)
            {
                ReadWaveData(LevelMgr.Instance.CurChapter, LevelMgr.Instance.GetCurLevel());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
