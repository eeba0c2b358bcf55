/*
 * Fills and drives one row of the week task list built by WeekTasksMgr. SetUp runs first: it looks
 * up the row's server status in Player.Instance.WeekTasksDic, and ChooseStatus turns that status
 * into State 0–5 using stage progress. The switch styles the row for that State. OtherSetting then
 * overrides the styling for the day it treats as today, for the day after, and for day 7. Update
 * refreshes a countdown to local midnight, and ClickButton sends COMMITTASK according to State.
 */
using UnityEngine;
using System.Collections.Generic ;

public class WeekTasksBonus : MonoBehaviour {

    //任务天数、标题标签及其背景、描述标签描述、奖励标签及其背景、奖励图片、奖励数量、复选图片、领取按钮及其背景和图片、小tip提示
    public UILabel dayLabel ;
    public UISprite titleSprite ;
    public UISprite bgSprite ;
    public UILabel descriptionLabel ;
    public UILabel bonusLabel ;
    public UISprite bonusSprite1 ;
    public UISprite bonusSprite2 ;
    public UILabel amountLabel1 ;
    public UILabel amountLabel2 ;
    public UISprite checkMarkSprite ;
    public UIButton getButton ;
    public UISprite buttonSprite ;
    public UILabel buttonLabel ;
    public UILabel tipLabel ;
    public UISprite bonusBgSprite ;

    public GameObject contentBody ;
    public GameObject againContent ;
    public UILabel timeLabel ;
    public WeekTasksMgr weekTasksMgr ;
    public UILabel nextDayTimeLabel ;

    /// <summary>
    /// Set by ChooseStatus: 0 not reached, 1 claimed, 2 due with stage cleared, 3 due with stage
    /// not cleared, 4 past with stage cleared, 5 past with stage not cleared. It stays 0 for any
    /// other server status.
    /// </summary>
    private int State ;
    private System.DateTime tasksTime ;
    private WeekTasks _weekTasks ;
    private Dictionary<int , int> itemDic = new Dictionary<int, int>();
    /// <summary>
    /// Rewards flattened as id, amount, id, amount.
    /// </summary>
    private List<int> itemList = new List<int>() ;
    private Dictionary<int , int> weekTasksDic = new Dictionary<int, int>() ;
    /// <summary>
    /// Task id that OtherSetting treats as today; it keeps 1 if WeekTasksDic is empty.
    /// </summary>
    private int today = 1;
    private string hoursText , minutesText , secondsText ;
    private int frameCount ;

    public void SetUp(WeekTasks weekTasks){
        _weekTasks = weekTasks ;
        itemDic = weekTasks.ItemDic ;
        weekTasksDic = Player.Instance.WeekTasksDic ;

        // _weekTasks is assigned before this loop because ChooseStatus reads its StageId.
        foreach(KeyValuePair<int , int> kp in weekTasksDic) {
            if (kp.Key == weekTasks.Id){
                ChooseStatus(kp.Value) ;
            }
        }

        foreach(KeyValuePair<int , int> kp in itemDic) {
            itemList.Add(kp.Key) ;
            itemList.Add(kp.Value) ;
        }

        // Only exactly two rewards fill the slots; for example {5:100, 8:2} gives [5,100,8,2],
        // which shows items 5 and 8 as x100 and x2.
        if (itemList.Count == 4){
            Item item1 = ResourcesMgr.Instance.GetItem(itemList[0]) ;
            Item item2 = ResourcesMgr.Instance.GetItem(itemList[2]) ;
            bonusSprite1.spriteName = item1.Img;
            bonusSprite2.spriteName = item2.Img ;
            amountLabel1.text = "x" + itemList[1] ;
            amountLabel2.text = "x" + itemList[3] ;
        }

        switch(State){
            // Not yet reached: the content body is hidden and only the day label is set.
            case 0:
            //当没有到达对应时间时 0
                contentBody.SetActive(false) ;
                dayLabel.text = weekTasks.Day ;
            break ;

            case 1:
            //已领取 1
                tipLabel.gameObject.SetActive(false) ;
                dayLabel.text = weekTasks.Day ;
                descriptionLabel.text = weekTasks.Description ;
                checkMarkSprite.gameObject.SetActive(true) ;
                getButton.gameObject.SetActive(false) ;
            break ;

            case 2:
            //今天到期 2
                tipLabel.gameObject.SetActive(false) ;
                titleSprite.spriteName = "weekTask_today";
                dayLabel.text = weekTasks.Day ;
                descriptionLabel.text = weekTasks.Description ;
                descriptionLabel.color = new Color(169f/255 , 0f , 127f/255);
                buttonSprite.spriteName = "btn-orange" ;
                buttonLabel.text = "领取" ;
                buttonLabel.effectColor = new Color(197f/255 , 63f/255 , 25f/255) ;
                
                
            break ;

            case 3:
            //今天到期但是没关卡因此按钮按下无效果 3
                tipLabel.gameObject.SetActive(false) ;
                titleSprite.spriteName = "weekTask_today";
                dayLabel.text = weekTasks.Day ;
                descriptionLabel.text = weekTasks.Description ;
                descriptionLabel.color = new Color(169f/255 , 0f , 127f/255) ;
                buttonSprite.spriteName = "btn-gray" ;
                buttonLabel.text = "领取" ;
                getButton.enabled = false ;
            break ;

            case 4:
            //过关之后从七天之前某天的状态开始 4
                tipLabel.gameObject.SetActive(false) ;
                titleSprite.spriteName = "weekTask_Off";
                dayLabel.text = weekTasks.Day ;
                descriptionLabel.text = weekTasks.Description ;
                descriptionLabel.color = new Color(92f/255 , 81f/255 , 81f/255);
                bonusLabel.color = Color.white;
                bonusBgSprite.spriteName = "weekTask_bonusOff" ;
                bgSprite.spriteName = "weekTask_bgOff" ;
                buttonSprite.spriteName = "btn-green" ;
                buttonLabel.gameObject.SetActive(false) ;
                againContent.SetActive(true);
            break ;

            // Cases 4 and 5 style the row identically; they differ only in what ClickButton does.
            case 5:
            //没过关只从七天之前开始 5
                tipLabel.gameObject.SetActive(false) ;
                titleSprite.spriteName = "weekTask_Off";
                dayLabel.text = weekTasks.Day ;
                descriptionLabel.text = weekTasks.Description ;
                descriptionLabel.color = new Color(92f/255 , 81f/255 , 81f/255);
                bonusLabel.color = Color.white;
                bonusBgSprite.spriteName = "weekTask_bonusOff" ;
                bgSprite.spriteName = "weekTask_bgOff" ;
                buttonSprite.spriteName = "btn-green" ;
                buttonLabel.gameObject.SetActive(false) ;
                againContent.SetActive(true);
            break ;
        }

        // OtherSetting runs last, so its today, tomorrow and day-7 styling overrides what the
        // switch set.
        OtherSetting() ;
    }

    private void OtherSetting(){

        // today becomes one less than the id of the first enumerated task with status 4; if task 4
        // is the first such entry, today is 3. Every other entry sets 7 until one is found, so
        // with no status 4 at all today is 7.
        foreach(KeyValuePair<int , int> kp in weekTasksDic){
            if (kp.Value == 4){
                today = kp.Key - 1 ;
                break ;
            }else{
                today = 7 ;
            }
        }

        //在今天的时候
        if (_weekTasks.Id == today){
            // Today's row shows the countdown to midnight unless it is already claimed (State 1).
            titleSprite.spriteName = "weekTask_today" ;
            descriptionLabel.color = new Color(169f / 255 , 0f , 127f / 255) ;
            timeLabel.gameObject.SetActive(true) ;
            if (State == 1){
                timeLabel.gameObject.SetActive(false) ;
            }
        }

        //在明天的时候---点击无效果(灰色按钮)
        if (_weekTasks.Id == today + 1){
            // The following day's row is shown even if State 0 hid its body. It gets a disabled
            // gray button and the next-day countdown.
            tipLabel.gameObject.SetActive(false) ;
            dayLabel.text = _weekTasks.Day ;
            descriptionLabel.text = _weekTasks.Description ;
            buttonSprite.spriteName = "btn-gray" ;
            contentBody.SetActive(true) ;
            buttonLabel.gameObject.SetActive(false) ;
            nextDayTimeLabel.gameObject.SetActive(true) ;
            getButton.enabled = false ;
        }

        // The int cast truncates, so this holds only from seven full days after TasksTime; 6.9
        // days gives 6 and does not qualify.
        if ((int)(System.DateTime.Now - Player.Instance.TasksTime).TotalDays > 6){
            if (_weekTasks.Id == 7){
                titleSprite.spriteName = "weekTask_On" ;
                descriptionLabel.color = new Color(0f , 48f / 255 , 1f) ;
                timeLabel.gameObject.SetActive(false) ;

                if (State == 4 || State == 5){
                    titleSprite.spriteName = "weekTask_Off" ;
                    descriptionLabel.color = new Color(92f / 255 , 81f / 255 , 81f / 255) ;
                }
            }
        }
        
        
    }

    private void Update() 
    {
         // Throttles the countdown update to every tenth frame.
         frameCount = frameCount + 1 ;
        if(frameCount == 10){
            System.DateTime now = System.DateTime.Now ;
            // Time left until local midnight; at 21:15:30 both labels read 02:44:30.
            System.DateTime next = System.DateTime.Today.AddDays(1);
            System.TimeSpan span = next - now;
            hoursText = string.Format("{0:00}" , int.Parse((span.Hours).ToString())) ;
            minutesText = string.Format("{0:00}" , int.Parse((span.Minutes).ToString())) ;
            secondsText = string.Format("{0:00}" , int.Parse((span.Seconds).ToString())) ;
            timeLabel.text = hoursText + ":" + minutesText + ":" + secondsText ;
            nextDayTimeLabel.text = hoursText + ":" + minutesText + ":" + secondsText ;
            frameCount = 0 ;
        }
    }

    /// <summary>
    /// Maps the server status onto State: 1 stays 1, 4 becomes 0, and 2 or 3 split by whether the
    /// task's stage is cleared. Ids above 10000 count as boss stages, which need a record with Star
    /// above 0. Other stages count as cleared when StageId is at most MaxStageId.
    /// </summary>
    private void ChooseStatus(int status){
        if (status == 1){
            State = 1 ;
        }else if (status == 4){
            State = 0 ;
        }else if (status == 2){
            if(_weekTasks.StageId > 10000){
                            if (Player.Instance.GetPlayerBossStage(_weekTasks.StageId) != null && Player.Instance.GetPlayerBossStage(_weekTasks.StageId).Star > 0){
                                State = 2 ;
                            }else {
                                State = 3 ;
                            }
            }else if (_weekTasks.StageId > Player.Instance.MaxStageId){
                                State = 3 ;
            }else {
                State = 2 ;
            }
        }else if (status == 3){
            if(_weekTasks.StageId > 10000){
                            if (Player.Instance.GetPlayerBossStage(_weekTasks.StageId) != null && Player.Instance.GetPlayerBossStage(_weekTasks.StageId).Star > 0){
                                State = 4 ;
                            }else {
                                State = 5;
                            }
            }else if (_weekTasks.StageId > Player.Instance.MaxStageId){
                                State = 5 ;
            }else {
                State = 4 ;
            }
        }
    }

    void Start () {
        
    }
    
    public void ClickButton () {
        // Every request sent from here carries only the task id.
        Map<string, object> cmdReq = new Map<string, object> ();
		cmdReq.Add ("taskId", _weekTasks.Id) ;
        // State 5 only shows a warning built from the task description; nothing is sent.
        if (State == 5){
            Debugger.Log(_weekTasks.Description);
            Messenger<string>.Broadcast("WarnDialogOpen" , _weekTasks.Description + ", 完成条件后才能重启任务！");
        }else if (State == 4){
            // A restart (State 4) is sent only when the player holds at least 20 diamonds. On
            // success the player data is updated with the flag true, the reward dialog opens and
            // the list is queried again.
            if (Player.Instance.GetDiamond() >= 20){
                CommandExecutor.Execute (CommandConstants.COMMITTASK, cmdReq, delegate (int cmdOrder) {
                Player.Instance.GetPlayerDao().WeekTasks(Player.Instance, _weekTasks.ItemDic , true);
                weekTasksMgr.OpenBonusDialog(_weekTasks.ItemDic);
                weekTasksMgr.Refresh();
                }, delegate(int cmdOrder) {
                    Messenger<string>.Broadcast("WarnDialogOpen" , "网络不稳定，请求失败！");
                }, delegate(int cmdOrder) {
                    Messenger<string>.Broadcast("WarnDialogOpen" , "网络不稳定，请求失败！");
                },true) ;
            }else {
                Messenger<string>.Broadcast("WarnDialogOpen" , "您的钻石不足以重启该任务");
            }
        }else {
            // Every other State reaches this branch, including 0, 1 and 3. On success it also sets
            // TaskStatus to 1 and broadcasts CloseWeekTaskRedPoint.
            CommandExecutor.Execute (CommandConstants.COMMITTASK, cmdReq, delegate (int cmdOrder) {
                Player.Instance.GetPlayerDao().WeekTasks(Player.Instance, _weekTasks.ItemDic , false);
                weekTasksMgr.OpenBonusDialog(_weekTasks.ItemDic);
                weekTasksMgr.Refresh();
                //red point
                DynamicButtonMgr.Instance.TaskStatus = 1 ;
                Messenger.Broadcast("CloseWeekTaskRedPoint");
                }, delegate(int cmdOrder) {
                    Messenger<string>.Broadcast("WarnDialogOpen" , "网络不稳定，请求失败！");
                }, delegate(int cmdOrder) {
                    Messenger<string>.Broadcast("WarnDialogOpen" , "网络不稳定，请求失败！");
                },true) ;
        }
    }
}
