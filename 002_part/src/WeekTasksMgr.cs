/*
 * Dialog that lists the week tasks as WeekTasksBonus rows. Open is debounced for half a second and
 * sends QUERYTASK. The reply is copied into Player.Instance.TasksTime and WeekTasksDic before
 * TrueOpen builds the rows and registers the dialog, because each row reads that dictionary in its
 * SetUp. Refresh repeats the same query but only rebuilds the rows; rows call it after a
 * successful commit. Close undoes the registrations made by TrueOpen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic ;

public class WeekTasksMgr : BaseDialog {
	
	private List<WeekTasks> weekTasksList = new List<WeekTasks>() ;
	private List<WeekTasksBonus> bonusList = new List<WeekTasksBonus>() ;
    public WeekTasksBonus bonusPre ;
    public UIGrid grid ;
    private BonusDialog bonusDialog ;
    private WarnDialog warnDialog ;
    private LevelChooseController levelChooseController ;
    private bool isInited = false;
    private bool isOpened = false ;

    private void Awake(){
        // The isInited guard lets TrueOpen call Awake again without repeating the lookups.
        if (!isInited) {
			Body = transform.Find ("Body").gameObject;
			isInited = true;

			// BonusDialog is found by path under the /PlatformPay object, which must exist when
			// this component wakes.
			bonusDialog = GameObject.Find("/PlatformPay").transform.Find("BonusDialog").GetComponent<BonusDialog>();
		}
    }

    public void SetUp(){
        // Old rows are destroyed first so repeated Refresh calls don't stack duplicate rows.
        Clear();
        weekTasksList = ResourcesMgr.Instance.WeekTasksList ;

        foreach(WeekTasks weekTask in weekTasksList) {
            GameObject obj = Instantiate(bonusPre.gameObject) as GameObject ;
            obj.transform.parent = grid.transform;
            // Scale and local position are copied after parenting, so each row matches the
            // template under the grid.
            obj.transform.localScale = bonusPre.transform.localScale ;
            obj.transform.localPosition = bonusPre.transform.localPosition ;
            // The template is inactive after the first build and clones copy that, so each clone
            // is activated explicitly.
            obj.SetActive(true) ;
            WeekTasksBonus bonus = obj.GetComponent<WeekTasksBonus>() ;
            bonus.SetUp(weekTask) ;
            bonusList.Add(bonus);
        }
        
        // The template is hidden so it is not laid out as a row; repositionNow makes the grid
        // arrange the clones.
        bonusPre.gameObject.SetActive(false) ;
        grid.repositionNow = true ;
    }

    private void Clear(){
        foreach(WeekTasksBonus bonus in bonusList) {
            if (bonus != null){
                Destroy(bonus.gameObject) ;
            }
        }

        bonusList.Clear();
    }

    public void Open(){
        // A second Open within 0.5 s is ignored; SetOpenStatus clears the flag through Invoke.
        if (isOpened) {
				return ;
		}

		isOpened = true ;

		Invoke("SetOpenStatus" , 0.5f) ;

        AskQueryTask();
    }

    private void SetOpenStatus(){
        isOpened = false ;
    }

    private void TrueOpen(){
        SetUp() ;
        
        if (!isInited) {
            Awake();
        }

		base.Open();
		PutToBaseDialogMgr();

        // Registered under this.ToString(); Close removes the same key.
        LevelChooseController.PutForbitDic(this.ToString() , 1) ;
    }

    public void Close(){
        base.Close();
		isOpened = false;
		RemoveFromBaseDialogMgr();

        LevelChooseController.RemoveForbitDic(this.ToString());
    }

    public void OpenBonusDialog(Dictionary<int , int> dic){
        bonusDialog.Open(dic);
    }

    public void Refresh() {
        CommandExecutor.Execute(CommandConstants.QUERYTASK, new Map<string, object>(), delegate (int cmdOrder) {
			Dictionary<string, object> dict = CommandExecutor.GetExecuteSuccData (CommandConstants.QUERYTASK, cmdOrder);

			// The server value is multiplied by 1000L, so the product is a long and cannot
			// overflow int.
			Player.Instance.TasksTime = DateUtil.ConvertServerTimeToDateTime(int.Parse(dict["taskTime"].ToString()) * 1000L);
            // The dictionary is cleared and then refilled; Dictionary.Add throws if the reply
            // repeats a taskId.
            Player.Instance.WeekTasksDic.Clear();

			foreach (object obj in dict["playerTaskList"] as IList) {
                Dictionary<string , object> taskData = obj as Dictionary<string , object>;
				Player.Instance.WeekTasksDic.Add(int.Parse(taskData["taskId"].ToString()) , int.Parse(taskData["status"].ToString()));
			}
            SetUp() ;
        }, delegate (int cmdOrder) {
			Debugger.Log ("~~~~");
            Messenger<string>.Broadcast("WarnDialogOpen" , "该功能需要联网，请检查您的网络连接状态！") ;
		}, delegate (int cmdOrder) {
			Debugger.Log ("!!!!!!");
            Messenger<string>.Broadcast("WarnDialogOpen" , "该功能需要联网，请检查您的网络连接状态！") ;
		},true);
    }

    public void AskQueryTask(){
        CommandExecutor.Execute(CommandConstants.QUERYTASK, new Map<string, object>(), delegate (int cmdOrder) {
			Dictionary<string, object> dict = CommandExecutor.GetExecuteSuccData (CommandConstants.QUERYTASK, cmdOrder);

			Player.Instance.TasksTime = DateUtil.ConvertServerTimeToDateTime(int.Parse(dict["taskTime"].ToString()) * 1000L);
            Player.Instance.WeekTasksDic.Clear();

			foreach (object obj in dict["playerTaskList"] as IList) {
                Dictionary<string , object> taskData = obj as Dictionary<string , object>;
				Player.Instance.WeekTasksDic.Add(int.Parse(taskData["taskId"].ToString()) , int.Parse(taskData["status"].ToString()));
			}
			
            // TrueOpen runs only after the data is stored, since each row's SetUp reads it.
            TrueOpen();

            // At guide step 5, a successful query advances the guide to step 6.
            if (Player.Instance.GuideStep == 5){
                Player.Instance.GuideStep += 1;
                Messenger.Broadcast( "CheckGuideStep" ) ;
            }

        }, delegate (int cmdOrder) {
			Debugger.Log ("~~~~");
            Messenger<string>.Broadcast("WarnDialogOpen" , "该功能需要联网，请检查您的网络连接状态！") ;
		}, delegate (int cmdOrder) {
			Debugger.Log ("!!!!!!!");
            //引导阶段进行到这一步骤发生了错误则进行下一步提示
            if (Player.Instance.GuideStep == 5){
                // Here the guide skips to step 7 and opens the prepare panel on the
                // LevelChooseController found by scene path.
                Player.Instance.GuideStep = 7;
                levelChooseController = GameObject.Find("UIRoot/LevelChooseMap/LevelChooseController").GetComponent<LevelChooseController>();
			    levelChooseController.OpenPreparePanel(3);
            }else {
                Messenger<string>.Broadcast("WarnDialogOpen" , "该功能需要联网，请检查您的网络连接状态！") ;
            }
		},true);
    }
}
