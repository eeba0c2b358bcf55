using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

// The scenes and prefabs the game loads: for each, the objects its scripts look up and the values they read.
// A line is "/full/path Script ... field=value ..."; values: numbers, strings, bools, enums,
// "@/path" (that object of the same section, or its component of the field's type), "@prefab:Path",
// "[n]" (n blank elements), "a,b,c" (array or list, or a Vector3); pseudo-fields tag= and active=.
// "{a-b}" in a line's path repeats the line for a..b; in a value it lists the items for a..b.
public static class Scenes
{
	public const string Table = @"
scene LogoScene
/Logo LogoScene logo=@/UIRoot/Logo
/UIRoot/Logo UISprite

scene LoginScene
/LoginScene LoginScene
/LevelMgr LevelMgr

scene loading
/Loading Loading

scene mainScene
/MainScene MainSceneScript preparePanel=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel
/ForegroundCamera Camera tag=MainCamera
/BackgroundCamera Camera
/PlatformPay PlatformPay
/PlatformPay/BonusDialog BonusDialog active=false
/UIRoot UIManager
/UIRoot/Camera/UIPanel
/UIRoot/Camera/Panel/TopAnchor/Live LiveInfosScript UILabel amountLabel=@/UIRoot/Camera/Panel/TopAnchor/Live
/UIRoot/Camera/Panel/TopAnchor/Gold GoldInfosScript UILabel amountLabel=@/UIRoot/Camera/Panel/TopAnchor/Gold
/UIRoot/Camera/Panel/TopAnchor/Diamond DiamondInfosScript UILabel amountLabel=@/UIRoot/Camera/Panel/TopAnchor/Diamond
/UIRoot/Camera/Panel/TopAnchor/BossTopPosition
/UIRoot/Camera/Panel/TLAnchor/AllStars ChapterStar UILabel label=@/UIRoot/Camera/Panel/TLAnchor/AllStars
/UIRoot/Camera/Panel/TLAnchor/ButtonGrid UIGrid
/UIRoot/Camera/Panel/TRAnchor/ButtonGrid UIGrid
/UIRoot/Camera/Panel/BLAnchor/Setting/SettingPanel active=false
/UIRoot/Camera/Panel/CenterAnchor/Setting/SettingHelp active=false
/UIRoot/Camera/Panel/CenterAnchor/Shop/GoldShop GoldShop active=false
/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyGiftDialog BuyGiftDialog active=false
/UIRoot/Camera/Panel/CenterAnchor/MoreStarDialog MoreStarDialog UILabel starLabel=@/UIRoot/Camera/Panel/CenterAnchor/MoreStarDialog active=false
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel BossTalkPanel active=false
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel/Label UILabel
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel/Boss
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel/Button
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossMovePath BossMovePath iTweenPath pathName=BossMovePath nodes=[3]
/UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossMovePath/BossSprite
/UIRoot/Camera/LevelChooseMoudule/PreparePanel PreparePanel localPosition=0,1000,0 levelLabel=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Level map=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Map background=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Background shieldButton=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/ShieldButton task1=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Task1 task2=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Task2 task3=@/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Task3
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Level UILabel
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Map UISprite
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Background UISprite
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/ShieldButton ShieldButton
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/Task{1-3} UILabel
/UIRoot/Camera/LevelChooseMoudule/PreparePanel/TaskBottom UIWidget
/UIRoot/LevelChooseMap/BG/BGs/BackGround{1-13} tk2dSprite
/UIRoot/LevelChooseMap/LevelChooseController LevelChooseController bgTransform=@/UIRoot/LevelChooseMap/BG headSprite=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite guangquanPar=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/GuangQuan passPar=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/Pass buttons=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96} chapters=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}/Gate chaptersBoxCollider=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/GuangQuan ParticleSystem
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/Pass ParticleSystem
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6} BoxCollider tag=Chapters
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}/Gate tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}/Boss
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/Chapter{1-6}/VFX_xingMen
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96} LevelButton tag=LevelButtons myAnim=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/AnimatedSprite textMesh=@/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/Label
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/AnimatedSprite tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/Label tk2dTextMesh
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/StateAnim tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/TypeAnim tk2dSpriteAnimator
/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton{1-96}/Gold/Label tk2dTextMesh

scene MENU
/MENU MenuUI
/MENU/HouseButton HouseButton

scene LevelChooseScene
/LevelChooseScene LevelChooseScene

scene ChapterChooseScene
/ChapterChooseScene ChapterChoose

scene CannonListSence

scene TestScene
";

	static readonly Dictionary<string, List<string>> scenes = new Dictionary<string, List<string>>();
	static readonly Dictionary<string, List<string>> prefabs = new Dictionary<string, List<string>>();
	static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
	static readonly Regex range = new Regex(@"\{(\d+)-(\d+)\}");

	public static void Install()
	{
		List<string> section = null;
		foreach (string raw in Table.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line.StartsWith("scene ")) scenes[line.Substring(6).Trim().ToLowerInvariant()] = section = new List<string>();
			else if (line.StartsWith("prefab ")) prefabs[line.Substring(7).Trim()] = section = new List<string>();
			else
			{
				Match m = range.Match(line.Split(' ')[0]);
				if (!m.Success) section.Add(string.Join(" ", Array.ConvertAll(line.Split(' '), Items)));
				else for (int i = int.Parse(m.Groups[1].Value); i <= int.Parse(m.Groups[2].Value); i++) section.Add(line.Replace(m.Value, i.ToString()));
			}
		}
		foreach (Assembly a in new Assembly[] { Assembly.Load("Game"), typeof(Object).Assembly })
			foreach (Type t in a.GetTypes())
				if (!types.ContainsKey(t.Name)) types[t.Name] = t;
		Engine.SceneBuilder = name =>
		{
			List<string> lines;
			if (!scenes.TryGetValue(name.ToLowerInvariant(), out lines)) return false;
			Build(lines);
			return true;
		};
		Engine.PrefabLoader = path => prefabs.ContainsKey(path) ? Build(prefabs[path]) : null;
	}

	static string Items(string token)
	{
		Match m = range.Match(token);
		if (!m.Success) return token;
		int eq = token.IndexOf('=') + 1;
		List<string> items = new List<string>();
		for (int i = int.Parse(m.Groups[1].Value); i <= int.Parse(m.Groups[2].Value); i++) items.Add(token.Substring(eq).Replace(m.Value, i.ToString()));
		return token.Substring(0, eq) + string.Join(",", items);
	}

	static GameObject Build(List<string> lines)
	{
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		GameObject first = null;
		foreach (string line in lines)
		{
			List<string> parts = Tokens(line);
			GameObject go = Make(parts[0], made);
			if (first == null) first = go.transform.root.gameObject;
			foreach (string p in parts)
				if (p != parts[0] && !p.Contains("="))
				{
					if (!types.ContainsKey(p)) throw new Exception("Scenes: no script " + p);
					go.AddComponent(types[p]);
				}
		}
		foreach (string line in lines)
		{
			List<string> parts = Tokens(line);
			foreach (string p in parts)
			{
				int eq = p.IndexOf('=');
				if (eq > 0) Set(made[parts[0]], p.Substring(0, eq), p.Substring(eq + 1), made);
			}
		}
		return first;
	}

	// Split at spaces outside double quotes; the quotes themselves are dropped.
	static List<string> Tokens(string line)
	{
		List<string> parts = new List<string>();
		string cur = "";
		bool quoted = false;
		foreach (char ch in line + " ")
			if (ch == '"') quoted = !quoted;
			else if (ch != ' ' || quoted) cur += ch;
			else if (cur.Length > 0) { parts.Add(cur); cur = ""; }
		return parts;
	}

	static GameObject Make(string path, Dictionary<string, GameObject> made)
	{
		GameObject go;
		if (made.TryGetValue(path, out go)) return go;
		int slash = path.LastIndexOf('/');
		go = new GameObject(path.Substring(slash + 1));
		if (slash > 0) go.transform.parent = Make(path.Substring(0, slash), made).transform;
		made[path] = go;
		return go;
	}

	static void Set(GameObject go, string name, string value, Dictionary<string, GameObject> made)
	{
		if (name == "tag") { go.tag = value; return; }
		if (name == "active") { go.SetActive(bool.Parse(value)); return; }
		foreach (Component c in go.GetComponents<Component>())
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(name, all);
				if (f != null) { f.SetValue(c, Convert(f.FieldType, value, go, name, made)); return; }
				PropertyInfo p = t.GetProperty(name, all);
				if (p != null && p.CanWrite) { p.SetValue(c, Convert(p.PropertyType, value, go, name, made)); return; }
			}
		throw new Exception("Scenes: no field " + name + " on " + go.name);
	}

	static object Convert(Type type, string value, GameObject owner, string name, Dictionary<string, GameObject> made)
	{
		Type element = type.IsArray ? type.GetElementType() : (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null);
		if (element != null)
		{
			List<object> items = new List<object>();
			if (value.StartsWith("[") && value.EndsWith("]"))
				for (int i = int.Parse(value.Substring(1, value.Length - 2)); items.Count < i; )
					items.Add(Blank(element, owner, name + items.Count));
			else
				foreach (string v in value.Split(',')) items.Add(Convert(element, v, owner, name, made));
			IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < items.Count; i++)
				if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
			return list;
		}
		if (value.StartsWith("@prefab:")) return Pick(type, Resources.Load(value.Substring(8)));
		if (value.StartsWith("@")) return Pick(type, made[value.Substring(1)]);
		if (type.IsEnum) return Enum.Parse(type, value, true);
		if (type == typeof(Vector3))
		{
			float[] v = Array.ConvertAll(value.Split(','), x => float.Parse(x, CultureInfo.InvariantCulture));
			return new Vector3(v[0], v[1], v[2]);
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static object Pick(Type type, Object obj)
	{
		GameObject go = obj as GameObject;
		if (go == null || type.IsAssignableFrom(typeof(GameObject))) return obj;
		return go.GetComponent(type) ?? go.AddComponent(type);
	}

	static object Blank(Type type, GameObject owner, string name)
	{
		if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
		{
			GameObject go = new GameObject(name);
			go.transform.parent = owner.transform;
			return Pick(type, go);
		}
		if (type == typeof(string)) return "";
		return Activator.CreateInstance(type);
	}
}
