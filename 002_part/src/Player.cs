/*
 * Holds one player's whole game state in a single static instance and moves it to and from a saved
 * dictionary. Building that instance runs Awake and Start. These read the saved file through
 * LoadData, rebuild every field in LoadLocalData, add whole minutes of health and then save
 * through the PlayerDAO. Game code then changes currency, items, cannons, stages and boss stages
 * through the Add and Set methods. ToJsonString flattens the same state back into the keys
 * LoadLocalData reads. Gold, diamond and live are kept as Coder-encoded strings and decoded on
 * each read, and Clear swaps in a fresh instance that skips loading.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using MiniJSON;

public class Player {
	
	private bool init = false;
	private int maxScore;
	private int score;
	private int health;
	/// <summary>
	/// Moment health regeneration is counted from. RefreshHealth and AddHealth restamp it and
	/// mirror it to PlayerPrefs under the key healthTime.
	/// </summary>
	private DateTime lastHealthTime;
	private string playerId;
	private string name;
	private int starBonus;
	private bool hasReceivedNewbeeGift = false;
	private string lastSceneName;
	private int curCannonId;
	
	/// <summary>
	/// Parameterless constructor used by the static field below. It chains to Player(true), so the
	/// singleton loads saved data the first time the class is touched.
	/// </summary>
	private Player():this(true)
	{
	}
	
	private PlayerDAO playerDao;
	
	private string auth;
	private string id;
	private string platformId;
	private string platformAuth;
	private string headImg;

	private string accessToken;
	private string payToken;
	private string pf;
	private string pfKey;
	private string gameId;
	private string otherPlatformId;
	private string otherPlatformAuth;
	private string otherName;
	private string otherHeadImg;

	private int exp;
	private bool openLiveSend = false;
	private bool isOpenTutorial;
	private DateTime dailyRewardTime;
	private int dailyRewardId = 0;
	private int goldMedal = 0;
	private int silverMedal = 0;
	private int cuMedal = 0;
	private DateTime weekRankRewardTime = DateTime.MinValue;
	
	private bool needLoadPlayerFriend;
	private bool needLoadSportFriend;
	
	private bool guideDone;
	private DateTime registerTime;
	
	public int mailCount = 0;
	public int taskCount = 0;
	public bool updateMailCount = false;
	public bool updateTaskCount = false;
	public bool needRefreshReward = false;
	public bool needRefreshMail = false;
		
	public bool isShowNotice = false;

	public string gameserverIp;
	public int gameserverPort;
	public string imgserverIp;
	public int imgserverPort;
	public string payserverIp;
	public int payserverPort;

	private int dailyScore;
	public bool testMode;
	/// <summary>
	/// Permanent skill counts read and written by GetSkillNum, AddSkill and SetSkill. The in-game
	/// counts go through PlayerTool instead, and gameSkillDic below is only cleared here.
	/// </summary>
	private Dictionary<Skill,int> skillDic = new Dictionary<Skill, int>();
	private Dictionary<Skill,int> gameSkillDic = new Dictionary<Skill, int>();
	/// <summary>
	/// Backing counter for CommandSeq. It starts at 0, so the first read of CommandSeq returns 1.
	/// </summary>
	private int commandSeq;
	private int guideStep = 1;
	private int curStage = 1;
	private int curChapter = 1;
	/// <summary>
	/// Gold, diamond and live exist only as Coder.Encoder strings of their decimal text. The int
	/// properties decode and parse on every read and re-encode on every write, so these fields must
	/// only be changed through those properties.
	/// </summary>
	private string gold = Coder.Encoder(0 + string.Empty);
	private string diamond = Coder.Encoder(0 + string.Empty);
	private int level = 1;
	private string live = Coder.Encoder(0 + string.Empty);
	public bool needRefreshGold = false;
	public bool needRefreshDiamond = false;
	public bool needRefreshLive = false;
	
	private List<PlayerCannon> playerCannonList = new List<PlayerCannon>();
	private Dictionary<int, PlayerChapter> playerChapters = new Dictionary<int, PlayerChapter>();
	private Dictionary<int, PlayerBossStage> playerBossStages = new Dictionary<int, PlayerBossStage>();
	private int maxChapterId;
	private int maxStageId;
	public List<PlayerMail> playerMailList = new List<PlayerMail>();
	public Dictionary<int, PlayerTask> playerTaskDict = new Dictionary<int, PlayerTask>();
	private bool isCache = true;
	
	private Dictionary<int,int> weekTasksDic = new Dictionary<int, int>();
	
	private Dictionary<int,int> dailyLoginDic = new Dictionary<int, int>();
	
	private Dictionary<int,PlayerItem> playerItemDic = new Dictionary<int, PlayerItem>();
	
	private Dictionary <int, PlayerItem> playerGameItemDic = new Dictionary<int, PlayerItem>();
	
	//是否可以打开排行榜
	public bool openScoreRank = true;
	
	private Dictionary<int,int> hasStarsDic = new Dictionary<int, int>();
	private int needStarsNumber = 24;
	private int hasPassedChapter = 1;
		
	public bool canGetDailyReward = false;
	
	/// <summary>
	/// Device identifier from Unity's SystemInfo with a fixed two-letter suffix appended, computed
	/// once when the instance is built.
	/// </summary>
	public string deviceId = SystemInfo.deviceUniqueIdentifier + "MM";
	
	public bool useDevice = false;
	
	public bool synData = false;
	
	private bool isBuyNewGift = false;
	
	private bool isBuyReborn = false;
	
	private List<int> bossMoveIdList = new List<int>();
	
	private int openPreparePanelLevel = 1;
	public int LastLevel = 0;
	public int LastLevelStar = 0;
	public bool isMaxStage = false;
	
	private DateTime liveUpdateTime = DateTime.Now;
	private DateTime luckyTime;
	private DateTime starTime;
	private int playStageCount;
	private bool isNewPlayer = false;
	private int dataVersion = 0;
	
	private bool isFreeLottery = false;
	private DateTime freeLotteryTime;
	
	private bool isUnlimitLive = false;

	//是否验证过
	private bool isAuthed = false;
	//是否登录
	private bool isLogined = false;

	/// <summary>
	/// 是否平台登录
	/// </summary>
	private bool isPlatformLogin = false;

	/// <summary>
	/// 是否可以登录
	/// </summary>
	private bool isCanLogin = true;
	
	//红利数
	private int prepareMoney = 0;
	//准备界面购买商品
	private List<Goods> prepareGoodsList = new List<Goods>();
		
	private List<int> randomStarItemList = new List<int>();


	//跨天时间检查
	private DateTime tasksTime;
	private bool isUpdateLive = false;
	private bool isUpdateCannon = false;

	private bool isBuyOverflowGift = false;//是否购买红利满额礼包


	//1元充值包赠送的活动
	private DateTime lastResetValuePackageTime = DateTime.MinValue;

	private bool isBuyFirstPayGift = false;

	// 是否领取免费新手礼包
	private bool isGetNewbeeGift_Free;
	//自动弹出 　新手1元　购买　领完就不会在弹了
	private bool autoOpenNewbeeGift;
	//自动弹出　购买　领完就不会在弹了
	private bool autoOpenBuyWinGift;

	/// <summary>
	/// Levels at which the free gift panel may still open. LoadLocalData appends saved or default
	/// levels to it, and ReduceFreeGiftLevel removes them one at a time.
	/// </summary>
	private List<int> showFreeGiftLevel = new List<int>();

	private bool configNoExist;


	#region 免费礼物界面打开判定

	/// <summary>
	/// Removes the first occurrence of the level. When the level is absent, IndexOf gives -1 and
	/// RemoveAt throws ArgumentOutOfRangeException. The empty catch swallows that, so the call
	/// silently does nothing.
	/// </summary>
	public void ReduceFreeGiftLevel(int level)
	{
		try
		{
			showFreeGiftLevel.RemoveAt(showFreeGiftLevel.IndexOf(level));
		}
		catch
		{
		}
	}

	#endregion

	/// <summary>
	/// With loadData true, Awake creates the DAO and loads the save, then Start refreshes health
	/// and saves at once, so construction itself writes to storage. With false, only the DAO is
	/// created and every field keeps its initializer default, which is what Clear relies on.
	/// </summary>
	private Player(bool loadData){
		if(loadData){
			Awake();
			Start();
		}
		else{
			this.playerDao = DAOFactory.CreatePlayerDAO();
		}
	}
	
	/// <summary>
	/// Field initializers above run before the constructor body. The lists and dictionaries
	/// therefore already exist, empty, when LoadLocalData fills them.
	/// </summary>
	private static Player player = new Player();
	
	public static Player Instance{
		get{
			return Player.player;
		}
	}
	
	public bool Init{
		set{
			this.init = value;
		}
		get{
			return this.init;
		}
	}
	
	/// <summary>
	/// Each read increments under a lock on this instance and returns the new value, so concurrent
	/// callers get distinct numbers 1, 2, 3 and so on. Any read, even one that only inspects the
	/// value, uses up a number.
	/// </summary>
	public int CommandSeq{
		get{
			lock(this){
				return ++commandSeq;
			}
		}
	}
	
	/// <summary>
	/// Time since health was last counted. It comes out negative if the system clock has been set
	/// back past lastHealthTime.
	/// </summary>
	public TimeSpan HealthTimeSpan{
		get{
			return DateTime.Now - this.lastHealthTime;
		}
	}
	
	public DateTime LiveUpdateTime{
		get{
			return this.liveUpdateTime;
		}
		set{
			this.liveUpdateTime = value;
		}
	}
	
	/// <summary>
	/// Adds one health per whole elapsed minute and then restarts the count from now, so the
	/// leftover fraction is dropped. Example: 3.5 minutes after lastHealthTime, health rises by 3
	/// and the half minute is lost. Under one minute nothing changes and nothing is written to
	/// PlayerPrefs.
	/// </summary>
	private void RefreshHealth(){
		DateTime now = DateTime.Now;
		TimeSpan span = now - this.lastHealthTime;
		if(span.TotalMinutes>=1){
			this.health+=(int)span.TotalMinutes;
			this.lastHealthTime=now;
			PlayerPrefs.SetString("healthTime",lastHealthTime.ToString());
			PlayerPrefs.SetInt("health",health);
		}		
	}
	
	/// <summary>
	/// Creates the DAO before LoadData, because Start's save needs it.
	/// </summary>
	void Awake(){
		this.playerDao  = DAOFactory.CreatePlayerDAO();
		LoadData();
	}
	
	/// <summary>
	/// Health is refreshed before saving, so the first save already holds the regenerated value.
	/// </summary>
	void Start(){
		this.RefreshHealth();
		SavePlayerData();
	}
	
	public int GetHealth(){
		return this.health;
	}

	public int Health{
		set{
			this.health = value;
		}
		get{
			return this.health;
		}
	}
	
	/// <summary>
	/// When health is already 10 or more before the change, the regeneration clock is restarted
	/// from now. The delta can be negative, and the new health is always written to PlayerPrefs.
	/// </summary>
	public void AddHealth(int delta){
		if (this.health >= 10)
		{
			lastHealthTime = DateTime.Now;
			PlayerPrefs.SetString("healthTime", lastHealthTime.ToString());
		}
		this.health += delta;
		PlayerPrefs.SetInt("health", health);
	}
	
	/// <summary>
	/// The setter encodes the value and then logs it by reading it back through the getter. A value
	/// that fails to round-trip therefore shows up in the log rather than being silently stored.
	/// </summary>
	public int Live{
		set{
			this.live = Coder.Encoder(value + string.Empty);
			Debugger.Log("Live: " + this.Live);
		}
		get{
			return int.Parse(Coder.Decoder(this.live));
		}
	}

	public bool IsUnlimitLive
	{
		get
		{
			return isUnlimitLive;
		}
		set
		{
			isUnlimitLive = value;
		}
	}
	
	/// <summary>
	/// Decodes, adds and re-encodes through the Live property. Unlike AddGold and AddDiamond, it
	/// raises no refresh flag.
	/// </summary>
	public void AddLive(int amount){
		this.Live += amount;	
	}
	
	/// <summary>
	/// The PlayerId and Id setters both write playerId and id, so the two names always hold the
	/// same string.
	/// </summary>
	public string PlayerId{
		set{
			this.playerId = value;
			this.id = value;
		}
		get{
			return this.playerId;
		}
	}
	
	public string PayToken{
		set{
			this.payToken = value;
		}
		
		get{
			return this.payToken;
		}
	}
	
	public string HeadImg{
		set{
			this.headImg = value;
		}
		
		get{
			return this.headImg;
		}
	}
	
	public string AccessToken{
		set{
			this.accessToken = value;
		}
		
		get{
			return this.accessToken;
		}
	}
	
	public string OtherPlatformId{
		set{
			this.otherPlatformId = value;
		}
		
		get{
			return this.otherPlatformId;
		}
	}
	
	public string OtherPlatformAuth{
		set{
			this.otherPlatformAuth = value;
		}
		
		get{
			return this.otherPlatformAuth;
		}
	}
	
	public string OtherName{
		set{
			this.otherName = value;
		}
		
		get{
			return this.otherName;
		}
	}
	
	public string OtherHeadImg{
		set{
			this.otherHeadImg = value;
		}
		
		get{
			return this.otherHeadImg;
		}
	}
	
	public int GetGold(){
		return Gold;
	}

	/// <summary>
	/// Each get runs Coder.Decoder and int.Parse, so a corrupted string throws here, not at the
	/// time it was stored.
	/// </summary>
	public int Gold{
		set{
			this.gold = Coder.Encoder(value + string.Empty);
		}
		get{
			return int.Parse(Coder.Decoder(this.gold));
		}
	}
	
	public int Level{
		set{
			this.level = value;
		}
		get{
			return this.level;
		}
	}
	
	public int Diamond{
		set{
			this.diamond = Coder.Encoder(value + string.Empty);
		}
		get{
			return int.Parse(Coder.Decoder(this.diamond));
		}
	}
	
	/// <summary>
	/// Raises needRefreshGold after the change. Nothing in this class clears the flag.
	/// </summary>
	public void AddGold(int delta){
		Gold += delta;
		needRefreshGold = true;
	}
	
	public int GetDiamond(){
		return Diamond;
	}
	
	public void AddDiamond(int delta){
		Diamond += delta;
		needRefreshDiamond = true;
	}
	
	public void SetCurStage(int stageId){
		this.curStage = stageId;
	}
	
	public int GetSkillNum(Skill m){
		if(this.skillDic.ContainsKey(m)){
			return this.skillDic[m];
		}
		return 0;
	}
	
	public void AddSkill(Skill m,int num){
		if(this.skillDic.ContainsKey(m)){
			this.skillDic[m]+=num;			
		}else{
			this.skillDic.Add(m,num);
		}	
	}
	
	public void SetSkill(Skill skill,int n){
		if(skillDic.ContainsKey(skill)){
			skillDic[skill] = n;
		}else{
			skillDic.Add(skill,n);		
		}	
	}
	
	/// <summary>
	/// Game skill counts are kept by PlayerTool, not in gameSkillDic.
	/// </summary>
	public int GetGameSkillNum(Skill m){
		return PlayerTool.GetSkillNum(m);
	}
	
	public void AddGameSkill(Skill m,int num){
		PlayerTool.AddSkillNum(m,num);
	}
	
	/// <summary>
	/// Negative item ids are ignored. Amount may be negative for spending, and an existing entry is
	/// removed only when its total lands exactly on 0. A new entry is created with whatever amount
	/// is given, even 0 or less.
	/// </summary>
	public void AddPlayerItem(int itemId,int amount){
		if(itemId<0){
			return;
		}
		if(playerItemDic.ContainsKey(itemId)){
			playerItemDic[itemId].Amount+=amount;
			if(playerItemDic[itemId].Amount==0){
				playerItemDic.Remove(itemId);
			}
		}else{
			PlayerItem playerItem = new PlayerItem(itemId,amount);
			playerItemDic.Add(itemId,playerItem);			
		}	
	}
	
	/// <summary>
	/// Adds the gift's whole content once per unit of amount. Example: amount 3 of a gift holding 2
	/// of item A adds A three times, 6 in all. Each content goes through AddItem with gifts opened,
	/// so nested gifts unpack too.
	/// </summary>
	public void AddItemGift(int itemGiftId,int amount){
		ItemGift itemGift = ResourcesMgr.Instance.GetItemGiftById(itemGiftId); 
		for(int j=0;j<amount;j++){
			foreach(KeyValuePair<Item,int> kvp in itemGift.ItemDic){
				AddItem(kvp.Key.Id,kvp.Value);
			}
		}
	}

	
	/// <summary>
	/// Unlike AddPlayerItem, it has no negative-id check and keeps entries whose amount reaches
	/// zero.
	/// </summary>
	public void AddPlayerGameItem(int itemId,int amount){
		if(playerGameItemDic.ContainsKey(itemId)){
			playerGameItemDic[itemId].Amount+=amount;
		}else{
			playerGameItemDic.Add(itemId,new PlayerItem(itemId,amount));
		}
	}
	
	/// <summary>
	/// Overwrites the count rather than adding to it, and keeps the entry even when set to 0.
	/// </summary>
	public void SetPlayerItem(int itemId,int amount){
		if(playerItemDic.ContainsKey(itemId)){
			playerItemDic[itemId].Amount = amount;
		}else{
			PlayerItem playerItem = new PlayerItem(itemId,amount);
			playerItemDic.Add(itemId,playerItem);			
		}
	}
	
	public PlayerItem GetPlayerItem(int itemId){
		if(playerItemDic.ContainsKey(itemId)){
			return playerItemDic[itemId];
		}else{
			return null;
		}
	}
	
	public void ClearPlayerGameItems(){
		this.playerGameItemDic.Clear();
	}
	
	public Dictionary<int,PlayerItem> GetPlayerGameItemDic(){
		return playerGameItemDic;
	}
	
	public Dictionary<int,PlayerItem> GetPlayerItemDic(){
		return playerItemDic;
	}
	
	public void ClearPlayerItems(){
		this.playerItemDic.Clear();
	}
	
	public void ClearGameSkills(){
		this.gameSkillDic.Clear();		
	}
	
	public void ClearSkills(){
		this.skillDic.Clear();		
	}
	
	public void SetName(string name){
		this.name = name;
	}
	
	public string GetName(){
		return this.name;
	}
	
	/// <summary>
	/// Last dictionary read by LoadData, passed by ref so LoadLocalData() can reapply it later
	/// without rereading the file.
	/// </summary>
	private Dictionary<string,object> dicPlayer = new Dictionary<string, object>();
	
	
	/// <summary>
	/// Rereads the file and replaces dicPlayer. LoadLocalData() below only replays the cached
	/// dictionary.
	/// </summary>
	public void LoadData(){
		LoadData(this,ref dicPlayer);
	}
	
	public void LoadLocalData(){		
		LoadLocalData(this,dicPlayer);
	}
	
	private void InitData(){
	}	
	
	public void SaveData(){
		this.SavePlayerData();
	}
	
	public string LastSceneName {
		set {
			this.lastSceneName = value;
		}
		get {
			return this.lastSceneName;
		}
	}
	
	public int CurChapter {
		set {
			this.curChapter = value;
		}
		get {
			return this.curChapter;
		}
	}
	
	public int CurCannonId {
		set {
			this.curCannonId = value;
		}
		get {
			return this.curCannonId;
		}
	}
	
	public bool IsBuyOverflowGift {
		set {
			this.isBuyOverflowGift = value;
		}
		get {
			return this.isBuyOverflowGift;
		}
	}
	
	public List<PlayerCannon> PlayerCannonList {
		get {
			return playerCannonList;
		}
	}
	
	
	/// <summary>
	/// Linear search by CannonId that returns the first match, or null when the cannon is not
	/// owned.
	/// </summary>
	public PlayerCannon GetPlayerCannon(int cannonId){
		foreach(PlayerCannon playerCannon in playerCannonList){
			if(playerCannon.CannonId == cannonId){
				return playerCannon;
			}
		}
		return null;
	}
	
	public PlayerCannon GetCurPlayerCannon() {
		return GetPlayerCannon (CurCannonId);
	}
	
	/// <summary>
	/// Scans the whole resource cannon list, so the last entry with the current id wins. It then
	/// indexes that cannon's level table with the owned cannon's Level. It returns null only when
	/// no resource cannon matches.
	/// </summary>
	public CannonLevel GetCurCannonLevelInfo(){
		Cannon cannon = null;
		foreach(Cannon mCannon in ResourcesMgr.Instance.CannonList){
			if(mCannon.Id == this.CurCannonId){
				cannon = mCannon;
			}
		}
		if(cannon==null){
			return null;
		}
		return cannon.GetCannonLevels()[GetCurPlayerCannon().Level];
	}
	
	/// <summary>
	/// Looks up the current cannon level's bonus for the skill, keyed by the skill's int value, and
	/// returns 0 when that level lists none.
	/// </summary>
	public float GetSkillAdd(Skill _skill){
		float value = 0;
		CannonLevel cannonLevel = GetCurCannonLevelInfo();
		if(cannonLevel.GetSkillValueDic().ContainsKey((int)_skill)){
			value = cannonLevel.GetSkillValueDic()[(int)_skill];
		}
		return value;
	}
	
	/// <summary>
	/// Returns the level info's Factor, falling back to 1 when the current cannon is not in the
	/// resource list.
	/// </summary>
	public int GetCurCannonRealLevel () {
		int curRealLevel = 1;
		CannonLevel cannonLevel = GetCurCannonLevelInfo ();
		if (cannonLevel != null) {
			curRealLevel = cannonLevel.Factor;
		}
		return curRealLevel;
	}
	
	public void AddPlayerChapter(int chapterId){
		PlayerChapter playerChapter = new PlayerChapter();
		playerChapter.Id = chapterId;
		AddPlayerChapter(playerChapter);
	}
	
	/// <summary>
	/// Dictionary.Add throws ArgumentException if the chapter id is already present. AddPlayerStage
	/// checks for that before calling.
	/// </summary>
	public void AddPlayerChapter(PlayerChapter playerChapter){
		this.playerChapters.Add(playerChapter.Id,playerChapter);
	}
	
	/// <summary>
	/// Creates the chapter on first use, so stages can be added in any order.
	/// </summary>
	public void AddPlayerStage(int chapterId,PlayerStage playerStage){
		if(!playerChapters.ContainsKey(chapterId)){
			AddPlayerChapter(chapterId);
		}
		PlayerChapter playerChapter = playerChapters[chapterId];
		playerChapter.AddPlayerStage(playerStage);	
	}
	
	/// <summary>
	/// Replaces any record with the same StageId, so the last one added wins.
	/// </summary>
	public void AddPlayerBossStage(PlayerBossStage playerBossStage){
		if(playerBossStages.ContainsKey(playerBossStage.StageId)){
			playerBossStages[playerBossStage.StageId] = playerBossStage;
		}else{
			playerBossStages.Add(playerBossStage.StageId,playerBossStage);
		}
	}
	
	public PlayerBossStage GetPlayerBossStage(int stageId){
		if(playerBossStages.ContainsKey(stageId)){
			return playerBossStages[stageId];
		}else{
			return null;
		}
	}
		
	public Dictionary<int, PlayerBossStage> GetPlayerBossStageDic(){
		return playerBossStages;
	}
	
	public PlayerChapter GetPlayerChapter(int chapterId){
		if(!playerChapters.ContainsKey(chapterId)){
			return null;
		}else{
			return playerChapters[chapterId];
		}
	}
	
	public Dictionary<int, PlayerChapter> GetPlayerChapters(){
		return playerChapters;
	}
	
	/// <summary>
	/// The chapter is stageId divided by Constants.chapterStageNum, rounded up. With N stages per
	/// chapter, stage N maps to chapter 1 and stage N+1 to chapter 2. LoadLocalData derives
	/// ChapterId the same way, so lookups match what was stored.
	/// </summary>
	public PlayerStage GetPlayerStage(int stageId){
		int chapterId = stageId / Constants.chapterStageNum;
		if(stageId%Constants.chapterStageNum!=0){
			chapterId++;
		}
		return GetPlayerStage(chapterId,stageId);
	}
	
	public PlayerStage GetPlayerStage(int chapterId,int stageId){
		PlayerChapter playerChapter = GetPlayerChapter(chapterId);
		if(playerChapter == null){
			return null;
		}
		return playerChapter.GetPlayerStage(stageId);
	}
	
	/// <summary>
	/// Routes a grant by the item's resource type. Types 1, 2 and 3 go to gold, diamond and live.
	/// Type 4 goes to the inventory, type 6 adds a cannon, and types 5 and 7 are either opened or
	/// stored. Type 8 and any other type change nothing. The item is fetched from ResourcesMgr
	/// first, so the id must exist there.
	/// </summary>
	public void AddItem(int itemId,int amount,bool isOpenGift){
		Item item = ResourcesMgr.Instance.GetItem(itemId);
		switch (item.ItemType) {
			case 1:
				AddGold(amount);
				break;
			case 2:
				AddDiamond(amount);
				break;
			case 3:
				AddLive(amount);
				break;
			case 4:
				AddPlayerItem(itemId,amount);
				break;
			// The amount is ignored here. One cannon entry at level 1 is appended per call.
			case 6:
				Cannon cannon = ResourcesMgr.Instance.GetCannon(item.CannonId);
				AddCannon(cannon);
				break;
			case 5:
			case 7:
				// When opening, the gift linked to this item id is expanded through AddItemGift.
				// Otherwise the gift is kept as an unopened inventory item.
				if(isOpenGift){
					ItemGift itemGift = ResourcesMgr.Instance.GetItemGiftByItemId(itemId);
					AddItemGift(itemGift.Id,amount);
				}else{
					AddPlayerItem(itemId,amount);
				}
				
				break;
			case 8:
				break;
		}
	}

	/// <summary>
	/// Default overload that opens gifts.
	/// </summary>
	public void AddItem(int itemId, int amount)
	{
		AddItem(itemId, amount, true);
	}
	
	/// <summary>
	/// Saving is delegated entirely to the PlayerDAO created in Awake or the loadData false
	/// constructor.
	/// </summary>
	private void SavePlayerData(){
		this.playerDao.SaveData(this);
	}
	
	public PlayerDAO GetPlayerDao(){
		return this.playerDao;
	}
	
	public int MaxScore{
		set{
			this.maxScore = value;
		}
		get{
			return this.maxScore;
		}
	}

	public int DailyScore{
		set{
			this.dailyScore = value;
		}
		get{
			return this.dailyScore;
		}
	}
	
	public int Score{
		set{
			this.score = value;
		}
		
		get{
			return this.score;
		}
	}

	public string Auth{
		set{
			this.auth = value;
		}
		
		get{
			return this.auth;
		}
	}
	
	public string Id{
		set{
			this.id = value;
			this.playerId = value;
		}
		
		get{
			return this.id;
		}
	}
	
	public string Name{
		set{
			this.name = value;
		}
		
		get{
			return this.name;
		}
	}
	
	public string GameId{
		set{
			this.gameId = value;
		}
		
		get{
			return this.gameId;
		}
	}
	
	public int Exp{
		set{
			this.exp = value;
		}
		
		get{
			return this.exp;
		}
	}
	
	public bool OpenLiveSend{
		set{
			this.openLiveSend = value;
		}
		
		get{
			return this.openLiveSend;
		}
	}
	
	public bool IsOpenTutorial{
		set{
			this.isOpenTutorial = value;
		}
		
		get{
			return this.isOpenTutorial;
		}
	}
	
	public DateTime DailyRewardTime{
		set{
			this.dailyRewardTime = value;
		}
		
		get{
			return this.dailyRewardTime;
		}
	}
	
	public int DailyRewardId{
		set{
			this.dailyRewardId = value;
		}
		
		get{
			return this.dailyRewardId;
		}
	}

	public DateTime WeekRankRewardTime
	{
		set
		{
			this.weekRankRewardTime = value;
		}
		
		get
		{
			return this.weekRankRewardTime;
		}
	}

	public int GoldMedal
	{
		set
		{
			this.goldMedal = value;
		}
		
		get
		{
			return this.goldMedal;
		}
	}

	public int SilverMedal
	{
		set
		{
			this.silverMedal = value;
		}
		
		get
		{
			return this.silverMedal;
		}
	}

	public int CuMedal
	{
		set
		{
			this.cuMedal = value;
		}
		
		get
		{
			return this.cuMedal;
		}
	}

	public bool NeedLoadPlayerFriend{
		set{
			this.needLoadPlayerFriend = value;
		}
		
		get{
			return this.needLoadPlayerFriend;
		}
	}
	
	public bool NeedLoadSportFriend{
		set{
			this.needLoadSportFriend = value;
		}
		
		get{
			return this.needLoadSportFriend;
		}
	}
	
	public bool GuideDone{
		set{
			this.guideDone = value;
		}
		
		get{
			return this.guideDone;
		}
	}
	
	public DateTime RegisterTime{
		set{
			this.registerTime = value;
		}
		
		get{
			return this.registerTime;
		}
	}
	
	
	/// <summary>
	/// Replaces the static instance with one that skips loading, so every field returns to its
	/// initializer default. Code still holding the old object keeps seeing the old state, and
	/// callers should go through Instance afterwards.
	/// </summary>
	public Player Clear(){
		player = new Player(false);
		return player;
	}
	
	
		
	/// <summary>
	/// Replaces a task with the same TaskId instead of throwing.
	/// </summary>
	public  void AddPlayerTask(PlayerTask playerTask) {
		if (this.playerTaskDict.ContainsKey(playerTask.TaskId)) {
			this.playerTaskDict[playerTask.TaskId] = playerTask;
		}
		else {
			this.playerTaskDict.Add(playerTask.TaskId, playerTask);
		}
	}
	
	/// <summary>
	/// Returns the first inventory item, in dictionary enumeration order, that has a positive
	/// amount and resource GoodsId 35. It returns null when there is none.
	/// </summary>
	public PlayerItem GetBlessItem() {
		foreach(KeyValuePair<int,PlayerItem> kvp in playerItemDic){
			if(kvp.Value.Amount>0){
				if(ResourcesMgr.Instance.GetItem(kvp.Key).GoodsId == 35){
					return kvp.Value;
				}
			}
		}
		return null;
	}
	
	public bool IsCache{
		set{
			this.isCache = value;
		}
		get{
			return this.isCache;
		}
	}
	
	public string PlatformId{
		set{
			this.platformId = value;
		}
		get{
			return this.platformId;
		}
	}
	
	
	public string PlatformAuth{
		set{
			this.platformAuth = value;
		}
		get{
			return this.platformAuth;
		}
	}
	
	public string Pf{
		set{
			this.pf = value;
		}
		get{
			return this.pf;
		}
	}
	
	public string PfKey{
		set{
			this.pfKey = value;
		}
		get{
			return this.pfKey;
		}
	}
	
	public int MaxStageId{
		set{
			this.maxStageId = value;
		}
		get{
			return this.maxStageId;
		}
	}
	
	public int MaxChapterId{
		set{
			this.maxChapterId = value;
		}
		get{
			return this.maxChapterId;
		}
	}
	
	public Dictionary<int,int> HasStarsDic{
		set{
			this.hasStarsDic = value;
		}
		get{
			return this.hasStarsDic;
		}
	}
		
	public int NeedStarsNumber{
		set{
			this.needStarsNumber = value;
		}
		get{
			return this.needStarsNumber;
		}
	}
	
	public int HasPassedChapter{
		set{
			this.hasPassedChapter = value;
		}
		get{
			return this.hasPassedChapter;
		}
	}
	
	/// <summary>
	/// Sums the stars of every normal stage in every chapter plus every boss stage. LoadLocalData
	/// uses the total to unlock chapters.
	/// </summary>
	public int GetTotalStar(){
		int totalStar = 0;
		foreach(KeyValuePair<int, PlayerChapter> kvp in GetPlayerChapters()){
			PlayerChapter playerChapter = kvp.Value;
			foreach (PlayerStage playerStage in playerChapter.GetAllPlayerStages())
			{
				totalStar += playerStage.Star;
			}
		}
		
		foreach(KeyValuePair<int, PlayerBossStage> kvp in GetPlayerBossStageDic()){
			PlayerBossStage pBossStage = kvp.Value;
			totalStar += pBossStage.Star;
		}
		return totalStar;
	}
	
	public bool IsBuyNewGift{
		get{
			return this.isBuyNewGift;
		}
		set{
			this.isBuyNewGift = value;
		}
	}
	
	public bool IsBuyReborn{
		get{
			return this.isBuyReborn;
		}
		set{
			this.isBuyReborn = value;
		}
	}
	
	/// <summary>
	/// Both Id and CannonId take the resource id, and the level starts at 1. There is no duplicate
	/// check, so calling this twice for one cannon adds two entries.
	/// </summary>
	public void AddCannon(Cannon cannon){
		PlayerCannon playerCannon = new PlayerCannon();
		playerCannon.Id = cannon.Id;
		playerCannon.CannonId = cannon.Id;
		playerCannon.Level = 1;
		this.playerCannonList.Add(playerCannon);
	}
	
	public List<int> GetBossMoveIdList(){
		return this.bossMoveIdList;
	}
	
	public int OpenPreparePanelLevel{
		set{
			this.openPreparePanelLevel = value;
		}
		get{
			return this.openPreparePanelLevel;
		}
	}

	public DateTime LuckyTime
	{
		set
		{
			this.luckyTime = value;
		}
		
		get
		{
			return this.luckyTime;
		}
	}

	public DateTime StarTime
	{
		set
		{
			this.starTime = value;
		}
		
		get
		{
			return this.starTime;
		}
	}

	public List<int> RandomStarItemList
	{
		set
		{
			this.randomStarItemList = value;
		}
		
		get
		{
			return this.randomStarItemList;
		}
	}
	
	public int PlayStageCount
	{
		set
		{
			this.playStageCount = value;
		}
		
		get
		{
			return this.playStageCount;
		}
	}
	
	public bool IsNewPlayer
	{
		set
		{
			this.isNewPlayer = value;
		}
		
		get
		{
			return this.isNewPlayer;
		}
	}

	public bool IsFreeLottery
	{
		set
		{
			this.isFreeLottery = value;
		}
		
		get
		{
			return this.isFreeLottery;
		}
	}

	public DateTime FreeLotteryTime
	{
		set
		{
			this.freeLotteryTime = value;
		}
		
		get
		{
			return this.freeLotteryTime;
		}
	}

	public int DataVersion
	{
		set
		{
			this.dataVersion = value;
		}
		
		get
		{
			return this.dataVersion;
		}
	}

	public bool IsAuthed {
		get {
			return isAuthed;
		}
		set {
			isAuthed = value;
		}
	}
	public bool IsLogined {
		get {
			return isLogined;
		}
		set {
			isLogined = value;
		}
	}

	public bool IsCanLogin
	{
		get { return isCanLogin; }
		set { isCanLogin = value; }
	}

	public bool IsPlatformLogin
	{
		get { return isPlatformLogin; }
		set
		{
			isPlatformLogin = value;
		}
	}

	public int StarBonus
	{
		set
		{
			this.starBonus = value;
		}
		
		get
		{
			return this.starBonus;
		}
	}

	public int GuideStep
	{
		set
		{
			this.guideStep = value;
		}
		
		get
		{
			return this.guideStep;
		}
	}

	public bool HasReceivedNewbeeGift
	{
		set
		{
			this.hasReceivedNewbeeGift = value;
		}
		
		get
		{
			return this.hasReceivedNewbeeGift;
		}
	}
		
	public int PrepareMoney
	{
		set
		{
			this.prepareMoney = value;
		}
		
		get
		{
			return this.prepareMoney;
		}
	}

	public List<Goods> PrepareGoodsList
	{
		set
		{
			this.prepareGoodsList = value;
			
		}
		get
		{
			return this.prepareGoodsList;
		}
	}
	public Dictionary<int,int> WeekTasksDic{
		set{
			this.weekTasksDic = value;
		}
		get{
			return this.weekTasksDic;
		}
	}
	
	public Dictionary<int,int> DailyLoginDic{
		set{
			this.dailyLoginDic = value;
		}
		get{
			return this.dailyLoginDic;
		}
	}
	
	public DateTime TasksTime {
		set {
			this.tasksTime = value;
		}
		get {
			return this.tasksTime;
		}
	}

	public bool IsUpdateLive {
		set {
			this.isUpdateLive = value;
		}
		get {
			return this.isUpdateLive;
		}
	}
	
	public bool IsUpdateCannon {
		set {
			this.isUpdateCannon = value;
		}
		get {
			return this.isUpdateCannon;
		}
	}

	public DateTime LastResetValuePackageTime
	{
		get { return lastResetValuePackageTime; }
		set { lastResetValuePackageTime = value; }
	}

	public bool IsBuyFirstPayGift
	{
		get { return isBuyFirstPayGift; }
		set { isBuyFirstPayGift = value; }
	}

	public bool IsGetNewbeeGift_Free
	{
		get { return isGetNewbeeGift_Free; }
		set { isGetNewbeeGift_Free = value; }
	}

	public bool AutoOpenNewbeeGift
	{
		get { return autoOpenNewbeeGift; }
		set { autoOpenNewbeeGift = value; }
	}

	public bool AutoOpenBuyWinGift
	{
		get { return autoOpenBuyWinGift; }
		set { autoOpenBuyWinGift = value; }
	}

	public List<int> ShowFreeGiftLevel
	{
		get { return showFreeGiftLevel; }
	}
	
	
	/// <summary>
	/// Builds the save dictionary with the same keys LoadLocalData reads. Cannons, items, stages
	/// and boss stages are flattened into lists of their ToJsonMap maps, and stages from all
	/// chapters go into one list.
	/// </summary>
	public string ToJsonString(){
		Player player = this;
		Dictionary<string,object> dic = new Dictionary<string, object>();
		//法炮
		List<Map<string,int>> playerCannonList = new List<Map<string,int>>();
		foreach(PlayerCannon playerCannon in player.PlayerCannonList){
			playerCannonList.Add(playerCannon.ToJsonMap());
		}
		//物品
		List<Map<string,int>> playerItemList = new List<Map<string,int>>();
		foreach(KeyValuePair<int,PlayerItem> kvp in player.GetPlayerItemDic()){
			playerItemList.Add(kvp.Value.ToJsonMap());
		}
		//关卡
		List<Map<string,int>> playerStageList = new List<Map<string,int>>();
		foreach(KeyValuePair<int,PlayerChapter> kvp in player.GetPlayerChapters()){
			PlayerChapter playerChapter = kvp.Value;
			foreach (PlayerStage playerStage in playerChapter.GetAllPlayerStages())
			{
				playerStageList.Add(playerStage.ToJsonMap());
			}
		}
		//boss关
		List<Map<string,int>> playerBossStageList = new List<Map<string,int>>();
		foreach(KeyValuePair<int,PlayerBossStage> kvp in player.GetPlayerBossStageDic()){
			playerBossStageList.Add(kvp.Value.ToJsonMap());
		}
		
		dic.Add("platformId",player.PlatformId);
		dic.Add("platformAuth",player.PlatformAuth);
		// Written from the field directly, with the same value as the DataVersion property.
		dic.Add("dataVersion",dataVersion);
		dic.Add("gold",player.Gold);
		dic.Add("diamond",player.Diamond);
		dic.Add("level",player.Level);
		dic.Add("exp",player.Exp);
		dic.Add("live",player.Live);
		dic.Add("liveUpdateTime",player.LiveUpdateTime);
		// Always true, so a reload of this save never applies the fivefold live conversion in
		// LoadLocalData again.
		dic.Add("updateLive",true);
		// LoadLocalData sets this to true after loading, so saved data also skips the cannon level
		// rescale on the next load.
		dic.Add("updateCannon",player.IsUpdateCannon);
		dic.Add("name",player.GetName());
		dic.Add("maxChapterId",player.MaxChapterId);
		dic.Add("maxStageId",player.MaxStageId);
		dic.Add("guideDone",player.GuideDone);
		dic.Add("starBonus",player.StarBonus);
		dic.Add("guideStep",player.GuideStep);
		dic.Add("newbeeGift",player.HasReceivedNewbeeGift);
		dic.Add("isBuyOverflowGift",player.IsBuyOverflowGift);
		dic.Add("curCannonId",player.CurCannonId);
		dic.Add("playStageCount",player.PlayStageCount);
		dic.Add("maxScore",player.MaxScore);
		dic.Add("luckyTime",player.LuckyTime);
		dic.Add("starTime",player.StarTime);
		dic.Add("registerTime",player.RegisterTime);
		dic.Add("freeLotteryTime",player.FreeLotteryTime);
		dic.Add("randomStarItemList",player.RandomStarItemList);
		dic.Add("bossMoveIdList",player.GetBossMoveIdList());
		dic.Add("playerItemList",playerItemList);
		dic.Add("playerCannonList",playerCannonList);
		dic.Add("playerStageList",playerStageList);
		dic.Add("playerBossStageList",playerBossStageList);
		dic.Add("lastResetValuePackageTime", lastResetValuePackageTime);
		dic.Add("isBuyFirstPayGift", isBuyFirstPayGift);
		dic.Add("isGetNewbeeGift_Free", isGetNewbeeGift_Free);
		dic.Add("showFreeGiftLevel", showFreeGiftLevel);
		dic.Add("autoOpenNewbeeGift", autoOpenNewbeeGift); 
		dic.Add("autoOpenBuyWinGift", autoOpenBuyWinGift);
		
		// MiniJSON serializes the dictionary. DateTime values go through its default handling,
		// which LoadLocalData's two-way date parsing has to accept.
		return Json.Serialize(dic);
	}
	
	
	/// <summary>
	/// Reads the db file under ResourcesMgr.dataPath and decodes it with Coder.Decoder before
	/// parsing JSON. A missing, empty or all-whitespace file gives an empty dictionary and marks
	/// the player as new. Every key then takes its default in LoadLocalData.
	/// </summary>
	public void LoadData(Player player, ref Dictionary<string, object> dic){
		string contentText = FileTool.ReadTXTFile(ResourcesMgr.dataPath + "/db");
		if(contentText != null && contentText.Trim().Length > 0){
			contentText = Coder.Decoder(contentText);
			dic = Json.Deserialize(contentText) as Dictionary<string,object>;
		}else{
			dic = new Dictionary <string,object >();
			player.IsNewPlayer = true;
		}
		LoadLocalData(player,dic);
	}
	
	/// <summary>
	/// Rebuilds every field from the dictionary, usually with a default for each missing key. Order
	/// matters. Cannons are read before CurCannonId is checked, stages before MaxStageId is set,
	/// and MaxStageId before boss stages are filtered. The total star count is taken only after all
	/// stages are in. Malformed numbers or wrong types throw here.
	/// </summary>
	public void LoadLocalData(Player player,Dictionary<string,object> dic){
		// A missing key and a null value both leave the string property null.
		if(dic.ContainsKey("id")){
			player.Id =dic["id"] == null?null:dic["id"].ToString();
		}else{
			player.Id =null;
		}
		if(dic.ContainsKey("platformId")){
			player.PlatformId = dic["platformId"] == null?null:dic["platformId"].ToString();
		}else{
			player.PlatformId =null;
		}
		if(dic.ContainsKey("platformAuth")){
			player.PlatformAuth = dic["platformAuth"] == null ? null:dic["platformAuth"].ToString();
		}else{
			player.PlatformAuth =null;
		}
		if(dic.ContainsKey("name")){
			player.Name =dic["name"] == null?null:dic["name"].ToString();
		}else{
			player.Name =null;
		}	
		
		// Numbers go through string concatenation and int.Parse, so they can be stored as JSON
		// numbers or numeric strings.
		if (dic.ContainsKey("gold")) {
			player.Gold = int.Parse(dic["gold"] + string.Empty);
		} else {
			player.Gold = 0;
		}
		
		if (dic.ContainsKey("diamond")) {
			player.Diamond = int.Parse(dic["diamond"] + string.Empty);
		} else {
			player.Diamond = 0;
		}
		
		if(dic.ContainsKey("level")){
			player.Level = int.Parse(dic["level"] + string.Empty);
		}else{
			player.Level = 1;
		}
		if(dic.ContainsKey("exp")){
			player.Exp =int.Parse(dic["exp"] + string.Empty);
		}else{
			player.Exp =0;
		}
		
		// Tracks whether a loaded live value still needs the fivefold conversion below.
		bool isUpdateLive=true;
		//体力
		if(dic.ContainsKey("live")){
			player.Live = int.Parse(dic["live"] + string.Empty);
			// A stored -1 loads as the full amount from Constants.maxLiveAmount and skips the
			// conversion.
			if(player.Live == -1){
				player.IsUnlimitLive = false;
				player.Live = Constants.maxLiveAmount;
				isUpdateLive = false;
			}else{
				player.IsUnlimitLive = false;
			}
		}else{
			player.Live = Constants.maxLiveAmount;
			player.LiveUpdateTime = DateTime.Now;
			isUpdateLive = false;
		}
		
		// Saves without the updateLive key get their live multiplied by 5. Example: stored 4
		// becomes 20. ToJsonString always writes the key, so this happens at most once per save.
		if(!dic.ContainsKey("updateLive")){
			if(isUpdateLive){
				player.Live = player.Live*5;
			}
		}
		// Set straight after loading, whatever was read.
		player.isUpdateLive = true;
		
		// First tries the value as a date text, reformatted to whole seconds and parsed back,
		// which drops fractions of a second. If that throws, the value is taken as a number,
		// multiplied by 1000 and passed to DateUtil.ConvertServerTimeToDateTime. The other time
		// keys below use the same two-step parse.
		if (dic.ContainsKey ("liveUpdateTime")) {
			try{
				player.LiveUpdateTime =Convert.ToDateTime(Convert.ToDateTime(dic["liveUpdateTime"]).ToString("yyyy/MM/dd HH:mm:ss"));
			}catch{
				player.LiveUpdateTime = DateUtil.ConvertServerTimeToDateTime(Convert.ToInt64(dic["liveUpdateTime"])*1000);
			}
		}else{
			player.LiveUpdateTime =DateTime.Now;
		}
		
		if(dic.ContainsKey("maxChapterId")){
			player.MaxChapterId = int.Parse(dic["maxChapterId"] + string.Empty);
		}else{
			player.MaxChapterId =1;
		}
		if(dic.ContainsKey("maxStageId")){
			player.MaxStageId = int.Parse(dic["maxStageId"] + string.Empty);
		}
		if(dic.ContainsKey("guideDone")){
			player.GuideDone = (bool)dic["guideDone"];
		}
		if(dic.ContainsKey("starBonus")){
			player.StarBonus =int.Parse(dic["starBonus"] + string.Empty);
		}else{
			player.StarBonus =0;
		}
		if(dic.ContainsKey("guideStep")){
			player.GuideStep = int.Parse(dic["guideStep"] + string.Empty);
		}else{
			player.GuideStep =1;
		}
		if (dic.ContainsKey("newbeeGift")) {
			player.HasReceivedNewbeeGift = (bool)dic["newbeeGift"];
		}
		// A stored 0 or a missing key falls back to cannon id 2. After the cannon list is built,
		// the id is checked again against owned cannons.
		if(dic.ContainsKey("curCannonId")){
			player.CurCannonId =int.Parse(dic["curCannonId"] + string.Empty);
			if(player.CurCannonId == 0){
				player.CurCannonId = 2;
			}
		}else{
			player.CurCannonId =2;
		}
		if (dic.ContainsKey("freeLotteryTime")) {
			try{
				player.FreeLotteryTime = Convert.ToDateTime(Convert.ToDateTime(dic["freeLotteryTime"]).ToString("yyyy/MM/dd HH:mm:ss"));
			}catch{
				player.FreeLotteryTime = DateUtil.ConvertServerTimeToDateTime(Convert.ToInt64(dic["freeLotteryTime"])*1000);
			}
		}else{
			player.FreeLotteryTime = DateTime.MinValue;
		}
		// True whenever the last free lottery was not today, including the DateTime.MinValue
		// default for a save without the key.
		player.IsFreeLottery = player.FreeLotteryTime.Date != DateTime.Today;
		if(dic.ContainsKey("luckyTime")){
			try{
				player.LuckyTime = Convert.ToDateTime(Convert.ToDateTime(dic["luckyTime"]).ToString("yyyy/MM/dd HH:mm:ss"));
			}catch{
				player.LuckyTime = DateUtil.ConvertServerTimeToDateTime(Convert.ToInt64(dic["luckyTime"])*1000);
			}
		} else if (dic.ContainsKey ("luckTime")) {
			player.LuckyTime = DateUtil.ConvertServerTimeToDateTime(Convert.ToInt64(dic["luckTime"])*1000);
		} else {
			player.LuckyTime = DateTime.MinValue;
		}

		if(dic.ContainsKey("starTime")){
			try{
				player.StarTime = Convert.ToDateTime(Convert.ToDateTime(dic["starTime"]).ToString("yyyy/MM/dd HH:mm:ss"));
			}catch{
				player.StarTime = DateUtil.ConvertServerTimeToDateTime(Convert.ToInt64(dic["starTime"])*1000);
			}
		}else{
			player.StarTime =DateTime.MinValue;
		}
		if(dic.ContainsKey("playStageCount")){
			player.PlayStageCount  = int.Parse(dic["playStageCount"] + string.Empty);
		}else{
			player.PlayStageCount  = 0;
		}
		if(dic.ContainsKey("maxScore")){
			player.MaxScore = int.Parse(dic["maxScore"] + string.Empty);
		}
		if(dic.ContainsKey("registerTime")){
			try{
				player.RegisterTime = Convert.ToDateTime(Convert.ToDateTime(dic["registerTime"]).ToString("yyyy/MM/dd HH:mm:ss"));
			}catch{
				player.RegisterTime = DateUtil.ConvertServerTimeToDateTime(Convert.ToInt64(dic["registerTime"])*1000);
			}
		}else{
			// A save without a registration time counts as registering now. That also puts the
			// player in the 30-minute window computed below.
			player.RegisterTime =DateTime.Now;
			if(!dic.ContainsKey("live")){
				player.Live = Constants.maxLiveAmount;
			}
		}
		
		// Unlimited live holds only during the first 1800 seconds after registration. Example:
		// registered 10 minutes ago gives 600 seconds and unlimited live, while 40 minutes gives
		// 2400 and no unlimited live. A registration time in the future gives a negative span and
		// also no unlimited live. This overrides the value set in the live branch above.
		TimeSpan registerSpan = DateTime.Now - player.RegisterTime;
		int registerSpanSeconds = (int) registerSpan.TotalSeconds;
		if(registerSpanSeconds>=0){
			if(registerSpanSeconds>=1800){
				player.IsUnlimitLive = false;
			}else{
				player.IsUnlimitLive = true;
			}
		}else{
			player.IsUnlimitLive = false;
		}
		
		if(dic.ContainsKey("dataVersion")){
			player.DataVersion = int.Parse(dic["dataVersion"] + string.Empty);
		}else{
			// A save without dataVersion counts as version 1.
			player.DataVersion = 1;
		}
		if(dic.ContainsKey("randomStarItemList")){
			player.RandomStarItemList.Clear();
			IList<object> list = (IList<object>)dic["randomStarItemList"];
			foreach(object obj in list){
				player.RandomStarItemList.Add(int.Parse(obj + string.Empty));
			}
		}else{
			player.RandomStarItemList.Clear();
		}
		//玩家道具
		if(dic.ContainsKey("playerItemList")){
			player.GetPlayerItemDic().Clear();
			IList<object> list = (IList<object>)dic["playerItemList"];
			foreach(object obj in list){
				Dictionary<string,object> objDic = null;
				if(obj is string){
					objDic = Json.Deserialize(((string)obj)) as Dictionary<string,object>;
				}else{
					objDic = (Dictionary<string,object>)obj;
				}
				int amount = int.Parse(objDic["amount"] + string.Empty);
				int itemId = int.Parse(objDic["itemId"] + string.Empty);
				if(amount>0){
					player.AddPlayerItem(itemId,amount);
				}
			}
		}else{
			player.GetPlayerItemDic().Clear();
		}
		
		if(dic.ContainsKey("updateCannon")){
			player.IsUpdateCannon = bool.Parse(dic["updateCannon"] + string.Empty);
		}
		
		if(dic.ContainsKey("isBuyOverflowGift")){
			player.IsBuyOverflowGift = bool.Parse(dic["isBuyOverflowGift"] + string.Empty);
		}
		//玩家法宝
		if(dic.ContainsKey("playerCannonList")){
			player.PlayerCannonList.Clear();
			IList<object> list = (IList<object>)dic["playerCannonList"];
			foreach(object obj in list){
				Dictionary<string,object> objDic = null;
				if(obj is string){
					objDic = Json.Deserialize(((string)obj)) as Dictionary<string,object>;
				}else{
					objDic = (Dictionary<string,object>)obj;
				}							
				PlayerCannon playerCannon = new PlayerCannon();
				playerCannon.CannonId = int.Parse(objDic["cannonId"] + string.Empty);
				playerCannon.Level = int.Parse(objDic["level"] + string.Empty);
				// Saves without updateCannon true had their levels rescaled as (level - 1) * 5 +
				// 1. Example: old level 3 becomes 11. The level is then capped at 25, so old level
				// 6 gives 26 and is stored as 25.
				if(!player.IsUpdateCannon){
					playerCannon.Level = Mathf.Max((playerCannon.Level-1)*5+1,1);
				}
				playerCannon.Level = Mathf.Min(25,playerCannon.Level);
				playerCannon.Id = playerCannon.CannonId;
				// When several entries share a CannonId, only the first is kept.
				bool isExit = false;
				foreach(PlayerCannon pCannon in player.PlayerCannonList){
					if(pCannon.CannonId == playerCannon.CannonId){
						isExit = true;
					}
				}
				
				if(!isExit){
					player.PlayerCannonList.Add(playerCannon);
				}
			}
		}else{
			 
			// Starting cannon when the key is missing: CannonId 2 at level 1, with Id 1 rather
			// than equal to CannonId. This branch adds to the list without clearing it first.
			PlayerCannon playerCannon = new PlayerCannon();
			playerCannon.CannonId = 2;
			playerCannon.Level = 1;
			playerCannon.Id = 1;
			player.PlayerCannonList.Add(playerCannon);
		}
		
		// Marks cannon levels as already rescaled, and ToJsonString saves this flag.
		player.IsUpdateCannon = true;
		// If the chosen cannon is not owned, the selection falls back to cannon id 2.
		bool ownsCurCannon = false;
		foreach (PlayerCannon cannon in player.PlayerCannonList)
		{
			if (player.CurCannonId == cannon.CannonId)
			{
				ownsCurCannon = true;
			}
		}
		if (!ownsCurCannon)
		{
			player.CurCannonId = 2;
		}
		// Highest stage id with at least one star. It is applied to MaxStageId only after the boss
		// stages are filtered.
		int maxStageId = 0;
		int maxChapterBossId = 0;
		//关卡
		if(dic.ContainsKey("playerStageList")){
			IList<object> list = (IList<object>)dic["playerStageList"];
			foreach(object obj in list){
				Dictionary<string,object> objDic = null;
				if(obj is string){
					objDic = Json.Deserialize(((string)obj)) as Dictionary<string,object>;
				}else{
					objDic = (Dictionary<string,object>)obj;
				}
				
				
				PlayerStage playerStage = new PlayerStage();
				playerStage.StageId = int.Parse(objDic["stageId"] + string.Empty);
				// Same rounded-up chapter formula as GetPlayerStage(int).
				playerStage.ChapterId = playerStage.StageId%Constants.chapterStageNum!=0?playerStage.StageId/Constants.chapterStageNum+1:playerStage.StageId/Constants.chapterStageNum;
				playerStage.Star = int.Parse(objDic["star"] + string.Empty);
				if(objDic.ContainsKey("score")) {
					playerStage.Score = int.Parse(objDic["score"] + string.Empty);	
				}else{
					playerStage.Score = 0;
				}
				
				if(objDic.ContainsKey("gold")) {
					playerStage.Gold = int.Parse(objDic["gold"] + string.Empty);	
				}else{
					playerStage.Gold = 0;
				}
				
				if(objDic.ContainsKey("count")) {
					playerStage.Count = int.Parse(objDic["count"] + string.Empty);	
				}else{
					playerStage.Count = 0;
				}
				
				
				if(maxStageId < playerStage.StageId && playerStage.Star>0){
					maxStageId = playerStage.StageId;
				}
				// When a stage id repeats, the first entry read is kept.
				if(player.GetPlayerStage(playerStage.StageId) == null){
					player.AddPlayerStage(playerStage.ChapterId, playerStage);
				}
			}
		}
		int maxBossStageId =0;
		//boss关
		if (dic.ContainsKey ("playerBossStageList")) {
			IList<object> list = (IList<object>)dic["playerBossStageList"];
			// The limit uses MaxStageId as read from the save, before it is raised from the stage
			// list below. Example: with N stages per chapter and MaxStageId 2N, the limit is
			// 10002, so boss stage 10003 is dropped.
			int maxBossId = 10000+player.MaxStageId/Constants.chapterStageNum;
			foreach (object obj in list) {
				Dictionary<string, object> objDic = null;
				if (obj is string) {
					objDic = Json.Deserialize ((string)obj) as Dictionary<string, object>;
				} else {
					objDic = (Dictionary<string, object>)obj;
				}

				PlayerBossStage playerBossStage = new PlayerBossStage();
				playerBossStage.StageId = int.Parse (objDic ["stageId"] + string.Empty);
				playerBossStage.Star = int.Parse (objDic ["star"] + string.Empty);
				if(objDic.ContainsKey("score")) {
					playerBossStage.Score = int.Parse (objDic ["score"] + string.Empty);
				}
				
				// Boss stages above the limit are not loaded. Of the kept ones, the highest id is
				// recorded to unlock the next chapter.
				if(playerBossStage.StageId<=maxBossId){
					if(playerBossStage.StageId>maxBossStageId){
						maxBossStageId = playerBossStage.StageId;
					}
					player.AddPlayerBossStage (playerBossStage);
				}
			}
		}
		
		// MaxStageId is replaced only when some stage has stars. Otherwise it keeps the stored
		// value or its default.
		if(maxStageId>0){
			player.MaxStageId = maxStageId;
		}
		//bossMoveIdList
		if (dic.ContainsKey("bossMoveIdList")) {
			IList<object> list = (IList<object>)dic["bossMoveIdList"];
			foreach(object obj in list){
				int bossId = int.Parse(obj + string.Empty);
				if (!player.GetBossMoveIdList ().Contains (bossId)) {
					player.GetBossMoveIdList().Add (bossId);
				}
			}
		}
		
		// Boss stage ids are 10000 plus a chapter id. If the highest kept one has stars, the next
		// chapter opens. Example: boss 10003 with a star sets MaxChapterId to 4.
		if(maxBossStageId>10000){
			if(player.GetPlayerBossStage(maxBossStageId).Star>0){
				player.MaxChapterId = maxBossStageId-10000+1;
			}
		}
		
		int totalStar = player.GetTotalStar();
		// For each resource chapter whose star requirement the total meets, a starred boss stage
		// for a chapter at or past MaxChapterId moves MaxChapterId to the one after it. Chapters
		// are checked in list order, so unlocks chain only when that order is ascending.
		foreach(Chapter chapter in ResourcesMgr.Instance.ChapterList){
			if(totalStar>=chapter.Star){
				if(player.MaxChapterId <= chapter.Id){
					PlayerBossStage playerBossStage = player.GetPlayerBossStage(10000 + chapter.Id);
					if(playerBossStage!=null&&playerBossStage.Star>=1){
						player.MaxChapterId = chapter.Id + 1;
					}
				}
			}
		}

		if (dic.ContainsKey ("lastResetValuePackageTime")) {
			try{
				player.LastResetValuePackageTime =Convert.ToDateTime(Convert.ToDateTime(dic["lastResetValuePackageTime"]).ToString("yyyy/MM/dd HH:mm:ss"));
			}catch{
				player.LastResetValuePackageTime = DateUtil.ConvertServerTimeToDateTime(Convert.ToInt64(dic["lastResetValuePackageTime"])*1000);
			}
		}else{
			// A save without this key uses the registration time resolved above.
			player.LastResetValuePackageTime =player.registerTime;
		}

		if(dic.ContainsKey("isBuyFirstPayGift")){
			player.isBuyFirstPayGift =bool.Parse(dic["isBuyFirstPayGift"] + string.Empty);
		}else{
			player.isBuyFirstPayGift =false;
		}

		if(dic.ContainsKey("isGetNewbeeGift_Free")){
			player.isGetNewbeeGift_Free =bool.Parse(dic["isGetNewbeeGift_Free"] + string.Empty);
		}else{
			player.isGetNewbeeGift_Free =false;
		}

		if(dic.ContainsKey("autoOpenNewbeeGift")){
			player.autoOpenNewbeeGift =bool.Parse(dic["autoOpenNewbeeGift"] + string.Empty);
		}else{
			player.autoOpenNewbeeGift =false;
		}

		if(dic.ContainsKey("autoOpenBuyWinGift")){
			player.autoOpenBuyWinGift =bool.Parse(dic["autoOpenBuyWinGift"] + string.Empty);
		}else{
			player.autoOpenBuyWinGift =false;
		}
		// Saved levels are appended without duplicates, and nothing already in the list is
		// cleared.
		if (dic.ContainsKey("showFreeGiftLevel"))
		{
			IList<object> list = (IList<object>)dic["showFreeGiftLevel"];
			foreach (object obj in list)
			{
				int freeGiftLevel = int.Parse(obj + string.Empty);
				if (!player.ShowFreeGiftLevel.Contains(freeGiftLevel))
				{
					player.ShowFreeGiftLevel.Add(freeGiftLevel);
				}
			}
		}
		else
		{
			// Default levels 1, 2, 4, 6, 8 and 10 are used when the save has no list. They are
			// added to this instance's list.
			showFreeGiftLevel.Add(1);
			showFreeGiftLevel.Add(2);
			showFreeGiftLevel.Add(4);
			showFreeGiftLevel.Add(6);
			showFreeGiftLevel.Add(8);
			showFreeGiftLevel.Add(10);
		}
	}
}
