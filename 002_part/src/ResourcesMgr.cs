/*
 * Reads every config table when Instance is first read. The private constructor deserialises each
 * json array from Resources/Config and fills id-keyed dictionaries and ordered lists, which the
 * getters read afterwards without loading again. Items are loaded before ItemGifts because each
 * gift is built from the item dictionary. Every id lookup goes through Find, so an unknown id
 * gives null instead of throwing. The internal To* helpers are shared with the config classes'
 * constructors and return a default when a key is missing.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The game's configuration, read once from the json tables under Resources/Config.
/// </summary>
public class ResourcesMgr
{
	private static ResourcesMgr instance;

	private Dictionary<int, Goods> goodsDic = new Dictionary<int, Goods>();
	private Dictionary<int, Item> itemDic = new Dictionary<int, Item>();
	private Dictionary<int, ItemGift> itemGiftDic = new Dictionary<int, ItemGift>();
	/// <summary>
	/// Gifts keyed by the ItemId of their row; if two gifts share an item, the later row wins.
	/// </summary>
	private Dictionary<int, ItemGift> itemGiftByItemDic = new Dictionary<int, ItemGift>();
	private Dictionary<int, Cannon> cannonDic = new Dictionary<int, Cannon>();
	private Dictionary<int, Chapter> chapterDic = new Dictionary<int, Chapter>();
	private Dictionary<int, Stage> stageDic = new Dictionary<int, Stage>();
	private Dictionary<int, GoldStage> goldStageDic = new Dictionary<int, GoldStage>();
	private Dictionary<int, SkillInfo> skillInfoDic = new Dictionary<int, SkillInfo>();
	private Dictionary<int, Level> levelDic = new Dictionary<int, Level>();
	private Dictionary<int, string> errorMsgDic = new Dictionary<int, string>();

	public List<Goods> GoodsList { get; private set; }
	public List<Cannon> CannonList { get; private set; }
	/// <summary>
	/// The cannons with IsShow set, in table order; a subset of CannonList.
	/// </summary>
	public List<Cannon> ShowCannonList { get; private set; }
	public List<DailyLogin> DailyLoginList { get; private set; }
	public List<SpecialWave> SpecialWaveList { get; private set; }
	public List<Star> StarList { get; private set; }
	public List<Turntable> TurntableList { get; private set; }
	public List<TurntableProp> TurntablePropList { get; private set; }
	public List<WeekTasks> WeekTasksList { get; private set; }

	public static ResourcesMgr Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ResourcesMgr();
			}
			return instance;
		}
	}

	/// <summary>
	/// The folder of the player's save.
	/// </summary>
	public static string dataPath
	{
		get { return Application.persistentDataPath; }
	}

	private ResourcesMgr()
	{
		// A repeated id overwrites the earlier entry, so the last row with that id is kept.
		foreach (Dictionary<string, object> data in Load("Items"))
		{
			Item item = new Item(data);
			itemDic[item.Id] = item;
		}
		foreach (Dictionary<string, object> data in Load("ItemGifts"))
		{
			ItemGift itemGift = new ItemGift(data, itemDic);
			itemGiftDic[itemGift.Id] = itemGift;
			itemGiftByItemDic[ToInt(data, "ItemId")] = itemGift;
		}
		GoodsList = new List<Goods>();
		foreach (Dictionary<string, object> data in Load("Goods"))
		{
			Goods goods = new Goods(data);
			goodsDic[goods.Id] = goods;
			// GoodsList keeps every row in file order, repeats included, while goodsDic keeps only
			// the last row per id.
			GoodsList.Add(goods);
		}
		CannonList = new List<Cannon>();
		ShowCannonList = new List<Cannon>();
		foreach (Dictionary<string, object> data in Load("Cannons"))
		{
			Cannon cannon = new Cannon(data);
			cannonDic[cannon.Id] = cannon;
			CannonList.Add(cannon);
			if (cannon.IsShow)
			{
				ShowCannonList.Add(cannon);
			}
		}
		foreach (Dictionary<string, object> data in Load("Chapters"))
		{
			Chapter chapter = new Chapter(data);
			chapterDic[chapter.Id] = chapter;
		}
		foreach (Dictionary<string, object> data in Load("Stages"))
		{
			// Keyed by the row's Id field read here; a row with no Id is stored under 0.
			stageDic[ToInt(data, "Id")] = new Stage(data);
		}
		foreach (Dictionary<string, object> data in Load("GoldStages"))
		{
			goldStageDic[ToInt(data, "Id")] = new GoldStage(data);
		}
		foreach (Dictionary<string, object> data in Load("SkillInfos"))
		{
			SkillInfo skillInfo = new SkillInfo(data);
			skillInfoDic[skillInfo.Id] = skillInfo;
		}
		foreach (Dictionary<string, object> data in Load("Levels"))
		{
			levelDic[ToInt(data, "Id")] = new Level(data);
		}
		foreach (Dictionary<string, object> data in Load("ErrorMsgs"))
		{
			errorMsgDic[ToInt(data, "Code")] = ToText(data, "Msg");
		}
		DailyLoginList = LoadList("DailyLogins", data => new DailyLogin(data));
		SpecialWaveList = LoadList("SpecialWaves", data => new SpecialWave(data));
		StarList = LoadList("Stars", data => new Star(data));
		TurntableList = LoadList("Turntables", data => new Turntable(data));
		TurntablePropList = LoadList("TurntableProps", data => new TurntableProp(data));
		WeekTasksList = LoadList("WeekTasks", data => new WeekTasks(data));
	}

	/// <summary>
	/// Builds a list in file order, creating each element with the given factory.
	/// </summary>
	private static List<T> LoadList<T>(string name, Func<Dictionary<string, object>, T> make)
	{
		List<T> list = new List<T>();
		foreach (Dictionary<string, object> data in Load(name))
		{
			list.Add(make(data));
		}
		return list;
	}

	public IEnumerable<Chapter> ChapterList
	{
		// Dictionary values come in no guaranteed order, so callers needing chapter order must
		// sort.
		get { return chapterDic.Values; }
	}

	public Goods GetGoods(int id)
	{
		return Find(goodsDic, id);
	}

	public Item GetItem(int id)
	{
		return Find(itemDic, id);
	}

	public ItemGift GetItemGiftById(int id)
	{
		return Find(itemGiftDic, id);
	}

	public ItemGift GetItemGiftByItemId(int itemId)
	{
		return Find(itemGiftByItemDic, itemId);
	}

	public Cannon GetCannon(int id)
	{
		return Find(cannonDic, id);
	}

	public Chapter GetChapter(int id)
	{
		return Find(chapterDic, id);
	}

	/// <summary>
	/// Stages are keyed by level number: 1, 2 ... in chapter order, 10000 + chapter for a boss,
	/// -1 endless and -2 tutorial. Chapter -1 holds the endless and tutorial stages, and asked
	/// with a positive number it means the endless stage.
	/// </summary>
	public Stage GetStage(int chapter, int level)
	{
		// The chapter is used only for this check. GetStage(-1, 5) reads stage -1 (endless),
		// GetStage(-1, -2) reads -2 (tutorial), and GetStage(3, 7) reads 7.
		if (chapter < 0 && level > 0)
		{
			level = -1;
		}
		return Find(stageDic, level);
	}

	/// <summary>
	/// 1 plain, 2 timed, 3 gold, 4 boss, 5 ring run; 0 for a level with no stage.
	/// </summary>
	public int GetStageType(int level)
	{
		Stage stage = Find(stageDic, level);
		return stage != null ? stage.Type : 0;
	}

	/// <summary>
	/// Null for a level that is not a gold stage.
	/// </summary>
	public GoldStage GetGoldStage(int level)
	{
		return Find(goldStageDic, level);
	}

	public SkillInfo GetSkillInfo(int skillId)
	{
		return Find(skillInfoDic, skillId);
	}

	public Level GetLevel(int level)
	{
		return Find(levelDic, level);
	}

	/// <summary>
	/// The experience that fills the given player level.
	/// </summary>
	public int GetLevelExp(int level)
	{
		Level levelData = Find(levelDic, level);
		return levelData != null ? levelData.Exp : 0;
	}

	/// <summary>
	/// The text kept for the code, or the server's own message for an unknown code.
	/// </summary>
	public string GetErrorMsg(int code, string msg)
	{
		string text;
		if (errorMsgDic.TryGetValue(code, out text))
		{
			return text;
		}
		return msg;
	}

	private static T Find<T>(Dictionary<int, T> dic, int id) where T : class
	{
		T value;
		// On a miss, TryGetValue leaves the default value, which is null because of the class
		// constraint.
		dic.TryGetValue(id, out value);
		return value;
	}

	private static List<object> Load(string name)
	{
		// If the asset is missing, textAsset is null and the next line throws; a top level that is
		// not a json array fails the cast.
		TextAsset textAsset = Resources.Load("Config/" + name, typeof(TextAsset)) as TextAsset;
		return (List<object>)Json.Deserialize(textAsset.text);
	}

	internal static int ToInt(Dictionary<string, object> data, string key)
	{
		object value;
		// Convert accepts the long or double that MiniJSON yields; a double is rounded to even, so
		// 2.5 gives 2.
		return data.TryGetValue(key, out value) ? Convert.ToInt32(value) : 0;
	}

	internal static float ToFloat(Dictionary<string, object> data, string key)
	{
		object value;
		return data.TryGetValue(key, out value) ? Convert.ToSingle(value) : 0f;
	}

	internal static bool ToBool(Dictionary<string, object> data, string key)
	{
		object value;
		// A missing key gives false; a present value that is not a bool throws on the cast.
		return data.TryGetValue(key, out value) && (bool)value;
	}

	internal static string ToText(Dictionary<string, object> data, string key)
	{
		object value;
		// A missing key gives the empty string, but a json null value comes back as null.
		return data.TryGetValue(key, out value) ? (string)value : string.Empty;
	}

	internal static List<object> ToList(Dictionary<string, object> data, string key)
	{
		object value;
		return data.TryGetValue(key, out value) ? (List<object>)value : new List<object>();
	}

	/// <summary>
	/// A json object of id to amount, e.g. {"1":100,"2":20}.
	/// </summary>
	internal static Dictionary<int, int> ToIntDic(Dictionary<string, object> data, string key)
	{
		Dictionary<int, int> dic = new Dictionary<int, int>();
		object value;
		if (data.TryGetValue(key, out value))
		{
			foreach (KeyValuePair<string, object> kv in (Dictionary<string, object>)value)
			{
				// Keys arrive as json strings and are parsed, so {"1":100} becomes 1 → 100; a
				// non-numeric key throws.
				dic.Add(int.Parse(kv.Key), Convert.ToInt32(kv.Value));
			}
		}
		return dic;
	}
}
