/*
 * Daily-login reward dialog. Open fetches each day's status from the server, rebuilds
 * Player.Instance.DailyLoginDic, and only then shows the dialog through TrueOpen. Receive sends
 * the claim command and, on success, grants that day's items, opens the bonus dialog and closes.
 * The claimable day is the one with status 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DailyLoginMgr : BaseDialog {
    /// <summary>
    /// Filled by index from ResourcesMgr's DailyLoginList, so it needs at least as many cells as
    /// the list has entries.
    /// </summary>
    public DailyItem[] dailyLogin;
    private UISprite buttonSprite;

    private bool isInited;

    private List<DailyLogin> dailyLoginList = new List<DailyLogin>();
    private Dictionary<int,int> dailyLoginDic = new Dictionary<int, int>();
    private BonusDialog bonusDialog;
    private DailyLogin _dailyLogin;
    /// <summary>
    /// Id of the claimable day, or 0 when none has status 2; Receive relies on this.
    /// </summary>
    private int today;

    private void Awake(){
        if(!isInited){
			Body = transform.Find("Body").gameObject;
            isInited = true;
            bonusDialog = GameObject.Find("/PlatformPay").transform.Find("BonusDialog").GetComponent<BonusDialog>();
            buttonSprite = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor").transform.Find("DailyLogin/Body/ReceiveButton/Button/Background").GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Rebuilt on each open from the freshly queried statuses, so the button color and today always
    /// match the server reply.
    /// </summary>
    private void SetUp(){
        dailyLoginDic = Player.Instance.DailyLoginDic;
        dailyLoginList = ResourcesMgr.Instance.DailyLoginList;
        for(int index = 0;index < dailyLoginList.Count;index++){
            dailyLogin[index].SetUp(dailyLoginList[index]);
        }
        today = 0;
        _dailyLogin = null;

        foreach(var dic in dailyLoginDic){ // 今天
            if(dic.Value == 2){
                today = dic.Key;
            }
        }

        if(today != 0){
            // Assumes day ids start at 1 and follow list order: today 3 reads dailyLoginList[2].
            _dailyLogin = dailyLoginList[today-1];
            buttonSprite.spriteName = "btn-orange";
        }else{
            buttonSprite.spriteName = "btn-gray";
        }
    }

    void Start() {
    
    }


    public void Receive()
    {
        // No claimable day: warn and skip the server call.
        if(today == 0){
			Messenger<string>.Broadcast("WarnDialogOpen","今天任务已经完成了哦！");
            return;
        }

        CommandExecutor.Execute(CommandConstants.COMMITDAILYLOGIN, new Map<string, object>(), delegate(int cmdOrder) {
            if(_dailyLogin != null)
            {
                // The items are granted only after the server accepts the claim; _dailyLogin was
                // captured by the last SetUp.
                Player.Instance.GetPlayerDao().DailyLogin(Player.Instance,_dailyLogin.ItemDic);
                bonusDialog.Open(_dailyLogin.ItemDic);
                Close();
                Messenger.Broadcast("CloseDailyLoginRedPoint");
            }

        }, delegate(int cmdOrder) {
            string msg = CommandExecutor.GetExecuteFailMsg(CommandConstants.COMMITDAILYLOGIN, cmdOrder);
            Messenger<string>.Broadcast("WarnDialogOpen", msg);
        }, delegate(int cmdOrder) {
          
            Messenger<string>.Broadcast("WarnDialogOpen","网络不稳定，请求失败！");
        }, true);
    }

    //防止x掉任务窗口，再次点击相应
    private bool isOpened;
    public void Open()
    {
        // Repeated Open calls within 0.5 seconds are ignored, so quick double taps send only one
        // query; Close also clears the flag.
        if(isOpened){
            return;
        }
        isOpened = true;
        base.Invoke("SetOpenStatus",0.5f);
        AskQueryDailyLogin();
    }

    void SetOpenStatus(){
        isOpened = false;
    }


    public void Close()
    {
        base.Close();
        LevelChooseController.RemoveForbitDic(ToString());
        isOpened = false;
    }

    /// <summary>
    /// The server response must contain playerTaskList, entries with taskId and status.
    /// Dictionary.Add throws if a taskId appears twice. Both failure callbacks show the same
    /// network warning and leave the dialog closed.
    /// </summary>
    public void AskQueryDailyLogin() //索取数据
	{
		CommandExecutor.Execute(CommandConstants.QUERYDAILYLOGIN, new Map<string, object>(), delegate(int cmdOrder) {
			Dictionary<string, object> data = CommandExecutor.GetExecuteSuccData(CommandConstants.QUERYDAILYLOGIN, cmdOrder);
			Player.Instance.DailyLoginDic.Clear();
            foreach (object obj in (IList)data["playerTaskList"]) {
               Dictionary<string, object> task = (Dictionary<string, object>)obj;
               Player.Instance.DailyLoginDic.Add(Int32.Parse(task["taskId"].ToString()),Int32.Parse(task["status"].ToString()));
            }

            TrueOpen();
            
		}, delegate(int cmdOrder) {
            Messenger<string>.Broadcast("WarnDialogOpen","该功能需要联网，请检查您的网络连接状态！");
        }, delegate(int cmdOrder) {
            Messenger<string>.Broadcast("WarnDialogOpen","该功能需要联网，请检查您的网络连接状态！");
        }, true);
	}

    /// <summary>
    /// Runs Awake if the object has not initialized yet, since Body and buttonSprite must exist
    /// before SetUp and base.Open.
    /// </summary>
    private void TrueOpen(){
        if (!isInited) {
           Awake();
        }
        SetUp();
        base.Open();
        LevelChooseController.PutForbitDic(ToString(),1);
    }

}
