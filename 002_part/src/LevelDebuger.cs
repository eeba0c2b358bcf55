/*
 * Holds static level-tuning values and lets them be edited from an immediate-mode GUI overlay. An
 * unlabelled toggle turns the panel on. Its LoadConfig button copies values from the LevelConfig
 * on the object named LevelConfig, and the toggles, text fields and toolbars write their values
 * back to the statics on every OnGUI pass. The values are static, so they are shared by the whole
 * program and survive scene loads.
 */
using UnityEngine;

public class LevelDebuger : MonoBehaviour 
{
	public static bool UseDebuger = false;
	public static bool NeedTiming = false;
	public static bool HasBoss = false;
	public static float LimitTimeConfig = 60.0f;
	public static float TimeDeltaConfig = 1.0f;
	public static float FireCD = 5.0f;
	public static int FireCount = 1;
	
	public static BOSSTYPE BossType = BOSSTYPE.STANDING;
	public static FIRETYPE FireType;
	public static float Speed = 1;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnGUI()
	{
		// This toggle is always drawn, at the top left; the rest of the panel appears only while
		// it is on.
		UseDebuger = GUI.Toggle(new Rect(10, 0, 80, 30), UseDebuger, string.Empty);
		if(UseDebuger)
		{
			if(GUI.Button(new Rect(10, 40, 80, 30), "LoadConfig"))
			{
				// GameObject.Find searches by name, so if no object is named LevelConfig the
				// button does nothing.
				GameObject obj = GameObject.Find("LevelConfig");
				if(obj != null)
				{
					LevelDebuger.HasBoss = obj.GetComponent<LevelConfig>().HasBoss;
					LevelDebuger.NeedTiming = obj.GetComponent<LevelConfig>().NeedTiming;
					LevelDebuger.LimitTimeConfig = obj.GetComponent<LevelConfig>().LimitTimeConfig;
					LevelDebuger.TimeDeltaConfig = obj.GetComponent<LevelConfig>().TimeDeltaConfig;
					LevelDebuger.FireCD = obj.GetComponent<LevelConfig>().FireCD;
					LevelDebuger.FireCount = obj.GetComponent<LevelConfig>().FireCount;
					LevelDebuger.BossType = obj.GetComponent<LevelConfig>().BossType;
					LevelDebuger.FireType = obj.GetComponent<LevelConfig>().FireType;
				}
			}
			
			LevelDebuger.NeedTiming = GUI.Toggle(new Rect(10, 240, 80, 30), LevelDebuger.NeedTiming, "计时");
			LevelDebuger.HasBoss = GUI.Toggle(new Rect(10, 280, 80, 30), LevelDebuger.HasBoss, "Boss");
			// Each field is parsed on every GUI pass. Text that does not parse, such as an emptied
			// field, sets the value to 0.
			float.TryParse(GUI.TextField(new Rect(10, 80, 80, 30), LevelDebuger.LimitTimeConfig.ToString()), out LevelDebuger.LimitTimeConfig);
			GUI.Label(new Rect(90, 80, 80, 30), "时间限制");
			float.TryParse(GUI.TextField(new Rect(10, 120, 80, 30), LevelDebuger.TimeDeltaConfig.ToString()), out LevelDebuger.TimeDeltaConfig);
			GUI.Label(new Rect(90, 120, 80, 30), "时间减少");
			float.TryParse(GUI.TextField(new Rect(10, 160, 80, 30), LevelDebuger.FireCD.ToString()), out LevelDebuger.FireCD);
			GUI.Label(new Rect(90, 160, 80, 30), "发射CD");
			int.TryParse(GUI.TextField(new Rect(10, 200, 80, 30), LevelDebuger.FireCount.ToString()), out LevelDebuger.FireCount);
			GUI.Label(new Rect(90, 200, 80, 30), "发射数量");
			
			string[] fireTypes = new string[]{ 
				"普通","泡泡" 
			};
			// The selected toolbar index is cast straight to FIRETYPE, so label order must match
			// the enum's values: index 0 is the first label, index 1 the second.
			LevelDebuger.FireType = (FIRETYPE)GUI.Toolbar(new Rect(10, 320, 210, 30), (int)LevelDebuger.FireType, fireTypes);
			
			
			string[] bossTypes = new string[]{ 
				"移动","固定","闪现" 
			};
			// As with the fire type, the index from 0 to 2 is cast to BOSSTYPE, so the three
			// labels must stay in the enum's order.
			LevelDebuger.BossType = (BOSSTYPE)GUI.Toolbar(new Rect(10, 360, 210, 30), (int)LevelDebuger.BossType, bossTypes);
			LevelDebuger.Speed = float.Parse(GUI.TextField(new Rect(10, 400, 80, 30), LevelDebuger.Speed.ToString()));
			GUI.Label(new Rect(90, 400, 80, 30), "移动速度");
		}
	}
}
