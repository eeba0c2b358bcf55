/*
 * Keeps the level to load and the enemy paths for it. LevelToLoad doubles as the scene name and
 * the level type: "-1" is endless, "-2" is tutorial, and anything else is a normal level.
 * LoadPathFile reads "x,y,z" lines from Resources/GamePath into a list of common paths plus one
 * special path. GetPathLength and GetPosByStep read those paths back, using the special path when
 * SetIsRing selected it. LoadLevelByLoading collects atlas textures while the old scene is still
 * loaded, then switches to the "loading" scene, which calls DestroyResource and loads LevelToLoad.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
/// <summary>
/// 关卡管理器
/// </summary>
public class LevelMgr : Singleton<LevelMgr> {
    /// <summary>
    /// 下一个关卡的名称
    /// </summary>
    public string LevelToLoad = "MainScene";
    /// <summary>
    /// 从Resource文件夹里读出的寻路数组
    /// </summary>
    private static string fileDirectory = "GamePath/";
    /// <summary>
    /// Common paths in load order; pathNumber or a non-zero pathId selects among them.
    /// </summary>
    private List<Vector3[]> mPathArrayList = new List<Vector3[]>();
    /// <summary>
    /// 当前章节
    /// </summary>
    public int CurChapter = 1;
    /// <summary>
    /// 寻路数组
    /// </summary>
    private Vector3[] mPathArray;
    /// <summary>
    /// Single special path; LoadSpecialFile replaces it rather than adding to it.
    /// </summary>
    private Vector3[] mPathArrayRing;
    private bool isRing;
    private int pathNumber;
    //** 记录所有的TEXTURE */
    List<Texture> tList = new List<Texture>();
    //** 记录所有的ParticleSystem */
    List<ParticleSystem> pList = new List<ParticleSystem>();
    /// <summary>
    /// 提供给外面访问的单例
    /// </summary>
    public static LevelMgr Instance {
        get { return mInstance; }
        set { LevelMgr.mInstance = value; }
    }
    /// <summary>
    /// 退出正常级游戏的时候设置为true
    /// </summary>
    public bool logoutEnter = false;
    /// <summary>
    /// 是否是无尽级
    /// </summary>
    public bool IsEndlessLevel() {
        return LevelToLoad == "-1";
    }
    /// <summary>
    /// 是否是教学级
    /// </summary>
    public bool IsTutorialLevel() {
        return LevelToLoad == "-2";
    }
    /// <summary>
    /// 是否是正常级
    /// </summary>
    public bool IsNormalLevel() {
        return !IsEndlessLevel() && !IsTutorialLevel();
    }
    void Start() {
        if (Player.Instance.testMode == false) {
        }
        Application.targetFrameRate = 60;
    }
    /// <summary>
    /// 创建一个文件并且写入内容
    /// </summary>
    public void CreateFile(string path, string name, string info) {
        StreamWriter sw;
        // Appends when the file already exists; CalcPathArray deletes its file before writing.
        FileInfo t = new FileInfo(path + "//" + name);
        if (!t.Exists) {
            sw = t.CreateText();
        } else {
            sw = t.AppendText();
        }
        sw.WriteLine(info);
        sw.Close();
        sw.Dispose();
    }
    /// <summary>
    /// 加载共用的路径文件
    /// </summary>
    public void LoadCommonFile(string name) {
        // A missing resource leaves the list unchanged, so later indexes shift; e.g. without
        // path02, the endless path03 lands at index 1.
        TextAsset textAsset = Resources.Load(fileDirectory + name, typeof(TextAsset)) as TextAsset;
        if (textAsset == null) {
            return;
        }
        MemoryStream readMe = new MemoryStream(textAsset.bytes);
        StreamReader readStream = null;
        try {
            readStream = new StreamReader(readMe);
        } catch (System.Exception e) {
            Debug.Log(e.ToString());
        }
        string line;
        List<Vector3> pathList = new List<Vector3>();
        // Each line must hold at least three comma-separated numbers; a shorter or non-numeric
        // line throws here.
        while ((line = readStream.ReadLine()) != null) {
            string[] itemList = line.Split(',');
            pathList.Add(new Vector3(float.Parse(itemList[0]), float.Parse(itemList[1]), float.Parse(itemList[2])));
        }
        this.mPathArray = new Vector3[pathList.Count];
        for (int i = 0; i < pathList.Count; i++) {
            this.mPathArray[i] = pathList[i];
        }
        // mPathArray is also left holding the last common path loaded.
        mPathArrayList.Add(mPathArray);
        readStream.Close();
        readStream.Dispose();
        readMe.Close();
        readMe.Dispose();
    }
    /// <summary>
    /// 加载转角弯或其他不规则路线的文件
    /// </summary>
    public void LoadSpecialFile(string name) {
        TextAsset textAsset = Resources.Load(fileDirectory + name, typeof(TextAsset)) as TextAsset;
        if (textAsset == null) {
            return;
        }
        MemoryStream readMe = new MemoryStream(textAsset.bytes);
        StreamReader readStream = null;
        try {
            readStream = new StreamReader(readMe);
        } catch (System.Exception e) {
            Debug.Log(e.ToString());
        }
        string line;
        List<Vector3> pathList = new List<Vector3>();
        while ((line = readStream.ReadLine()) != null) {
            string[] itemList = line.Split(',');
            pathList.Add(new Vector3(float.Parse(itemList[0]), float.Parse(itemList[1]), float.Parse(itemList[2])));
        }
        this.mPathArrayRing = new Vector3[pathList.Count];
        for (int i = 0; i < pathList.Count; i++) {
            this.mPathArrayRing[i] = pathList[i];
        }
        readStream.Close();
        readStream.Dispose();
        readMe.Close();
        readMe.Dispose();
    }
    /// <summary>
    /// 计算路线数组
    /// </summary>
    public void CalcPathArray() {
        Vector3[] pathPoints = iTweenPath.GetPath("path1");
        // The sampling step is a hundredth of a unit of estimated length; a path of length 12.3
        // rounds up to 13, giving div = 1/1300.
        int pathLength = Mathf.CeilToInt(iTween.PathLength(pathPoints));
        float div = 1.0f / (pathLength * 100f);
        int index = 0;
        float u = 0;
        List<Vector3> tempPosList = new List<Vector3>();
        tempPosList.Add(pathPoints[0]);
        while (u <= 1) {
            u += div;
            var v = iTween.PointOnPath(pathPoints, u);
            float tempSqrMagnitude = Vector3.SqrMagnitude(tempPosList[index] - v);
            // A sample is kept only when its squared distance from the last kept point is 0.9801
            // to 1.0201, that is 0.99 to 1.01 units. Kept points therefore sit about one unit
            // apart, and an array index counts units along the path.
            if (tempSqrMagnitude >= 0.9801f && tempSqrMagnitude <= 1.0201f) {
                tempPosList.Add(v);
                index++;
            }
        }
        mPathArray = new Vector3[tempPosList.Count];
        File.Delete(Application.persistentDataPath + "//path" + MapMaker.LevelToMake + ".txt");
        for (int i = 0; i < tempPosList.Count; i++) {
            mPathArray[i] = tempPosList[i];
            // Each point is written as "x, y, z", the comma format that LoadCommonFile parses.
            CreateFile(Application.persistentDataPath, "path" + MapMaker.LevelToMake + ".txt", mPathArray[i].x + ", " + mPathArray[i].y + ", " + mPathArray[i].z);
        }
    }
    /// <summary>
    /// 设置是否是环路
    /// </summary>
    public void SetIsRing(bool _ring, int _pathNumber) {
        this.isRing = _ring;
        this.pathNumber = _pathNumber;
        // Normal levels use the first common path whatever _pathNumber says.
        if (IsNormalLevel()) {
            pathNumber = 0;
        }
    }
    /// <summary>
    /// 得到路的长度
    /// </summary>
    public int GetPathLength(int pathId = 0) {
        if (isRing) {
            return mPathArrayRing.Length;
        } else {
            // A pathId of 0 means "use pathNumber", so index 0 cannot be chosen explicitly while
            // pathNumber is non-zero.
            if (pathId != 0) {
                return this.mPathArrayList[pathId].Length;
            }
            return this.mPathArrayList[pathNumber].Length;
        }
    }
    /// <summary>
    /// 根据步数得到路的坐标
    /// </summary>
    public Vector3 GetPosByStep(float step, int pathId = 0) {
        // The step is clamped to the array and truncated; on a 40-point path, step 3.7 gives index
        // 3, step -2 gives index 0 and step 55 gives index 39.
        if (isRing) {
            if (step <= 0) {
                return mPathArrayRing[0];
            } else if (step >= mPathArrayRing.Length) {
                return mPathArrayRing[this.mPathArrayRing.Length - 1];
            }
            return mPathArrayRing[(int)step];
        } else {
            if (step <= 0) {
                if (pathId != 0) {
                    return this.mPathArrayList[pathId][0];
                }
                return this.mPathArrayList[pathNumber][0];
            } else {
                if (pathId != 0) {
                    if (step >= this.mPathArrayList[pathId].Length) {
                        return this.mPathArrayList[pathId][this.mPathArrayList[pathId].Length - 1];
                    }
                } else {
                    if (step >= this.mPathArrayList[pathNumber].Length) {
                        return this.mPathArrayList[pathNumber][this.mPathArrayList[pathNumber].Length - 1];
                    }
                }
            }
            if (pathId != 0) {
                return this.mPathArrayList[pathId][(int)step];
            }
            return this.mPathArrayList[pathNumber][(int)step];
        }
    }
    //查找需要销毁的资源
    public void FindDestroyResource() {
        try {
            foreach (Object obj in Resources.FindObjectsOfTypeAll(typeof(Texture2D))) {
                Texture2D t = (Texture2D)obj;
                // Only Texture2D objects whose lower-cased name contains "atlas" are taken here;
                // the loops below add textures used by UIAtlas materials, current tk2d sprites and
                // tk2d sprite collections, each texture once.
                if (!tList.Contains(t) && t.name.ToLower().Contains("atlas")) {
                    tList.Add(t);
                }
            }
            foreach (Object obj in Resources.FindObjectsOfTypeAll(typeof(UIAtlas))) {
                UIAtlas t = (UIAtlas)obj;
                Texture tex = t.spriteMaterial.mainTexture;
                if (!tList.Contains(tex)) {
                    tList.Add(tex);
                }
            }
            foreach (Object obj in Resources.FindObjectsOfTypeAll(typeof(tk2dSprite))) {
                tk2dSprite t = (tk2dSprite)obj;
                if (t.CurrentSprite != null) {
                    Texture tex = t.CurrentSprite.material.mainTexture;
                    if (!tList.Contains(tex)) {
                        tList.Add(tex);
                    }
                }
            }
            foreach (Object obj in Resources.FindObjectsOfTypeAll(typeof(tk2dSpriteCollectionData))) {
                tk2dSpriteCollectionData t = (tk2dSpriteCollectionData)obj;
                foreach (Texture tex in t.textures) {
                    if (!tList.Contains(tex)) {
                        tList.Add(tex);
                    }
                }
            }

        } catch {
            // An exception stops collection at that point, keeps what was already gathered, and is
            // only logged.
            Debugger.LogError("FindDestroyResource has execption");
        }
    }
    /// <summary>
    /// 销毁没用的资源
    /// </summary>
    public void DestroyResource() {
        try {
            if (tList.Count == 0) {
                return;
            }
            for (int j = 0; j < tList.Count; j++) {
                // Entries that Unity has already destroyed compare equal to null and are skipped.
                if (tList[j] != null) {
                    Resources.UnloadAsset(tList[j]);
                    tList[j] = null;
                }
            }
            tList.Clear();
            // After the listed textures are unloaded, unreferenced assets are released and a
            // managed garbage collection is forced.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        } catch {
            Debugger.LogError("DestroyResource has execption");
        }
    }

    /// <summary>
    /// 重新设置一遍贴图，保证天降雪时下雪的贴图不会失效
    /// </summary>
    public void ReloadTk2dSprite() {
        // FindObjectsOfTypeAll also returns inactive sprites, so those reload their textures too.
        foreach (Object obj in Resources.FindObjectsOfTypeAll(typeof(tk2dSprite))) {
            tk2dSprite t = (tk2dSprite)obj;
            t.ReloadTextures();
        }
    }

    /// <summary>
    /// 以根据名称加载关卡
    /// </summary>
    public void LoadLevelByLoading(string name) {
        // Collection runs while the current scene still references its textures; the loading scene
        // releases them later through DestroyResource.
        this.FindDestroyResource();
        this.LevelToLoad = name;
        Application.LoadLevel("loading");
        BaseDialogMgr.INSTANCE.Clear();
    }
    /// <summary>
    /// 加载下一个关卡
    /// </summary>
    public void LoadNextLevel() {
        // From scene "7" this loads "8"; from a non-numeric scene it loads "1".
        LoadLevelByLoading(GetNextLevel().ToString());
    }
    /// <summary>
    /// 重新开始当前关卡
    /// </summary>
    public void RestartLevel() {
        LoadLevelByLoading(this.LevelToLoad);
    }

    public int GetCurLevel() {
        int numLevel = 0;
        try {
            // Scene names are level numbers; a non-numeric name such as "MENU" yields 0.
            numLevel = int.Parse(Application.loadedLevelName);
        } catch {
        }
        return numLevel;
    }
    /// <summary>
    /// 得到下一个关卡
    /// </summary>
    public int GetNextLevel() {
        return GetCurLevel() + 1;
    }
    /// <summary>
    /// 得到当前关卡的生命上限
    /// </summary>
    public int GetCurHealthLimit() {
        return 1;
    }
    /// <summary>
    /// 加载路径文件
    /// </summary>
    public void LoadPathFile() {
        mPathArrayList.Clear();
        if (Instance.IsEndlessLevel()) {
            LoadCommonFile("path01");
            LoadCommonFile("path02");
            LoadCommonFile("path03");
            LoadSpecialFile("path00");
        } else if (Instance.IsTutorialLevel()) {
            LoadCommonFile("path01");
        } else if (Instance.IsNormalLevel()) {
            //0和10
            LoadCommonFile("path1" + GetCurLevel());
            // Normal level N loads common "path1N" first, then special "path0N" and common
            // "path2N"; level 3 gives path13, path03 and path23. The loaders skip missing files
            // quietly, and these try blocks also swallow parse errors.
            try {
                LoadSpecialFile("path0" + GetCurLevel());
            } catch {
            }
            //1和11
            try {
                LoadCommonFile("path2" + GetCurLevel());
            } catch {
            }

        }
    }
    /// <summary>
    /// 程序退出监听
    /// </summary>
    void OnApplicationQuit() {
        // Network communication state is cleared when the application quits.
        NetworkCommunicationMgr.INSTANCE.Clear();
    }
    /// <summary>
    /// 游戏暂停
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (!Player.Instance.testMode) {
            if (pauseStatus) {
            }
        }
    }
}
