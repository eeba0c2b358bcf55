/*
 * Complaint dialog that registers itself with LevelChooseController's forbid dictionary, keyed by
 * ToString(), while open. Close removes it from that dictionary and from the dialog manager. Send
 * checks only network reachability before reporting success.
 */
using UnityEngine;

public class ComplaintPanel : BaseDialog {
    public Dialog dialog;

    public void Open() {
        this.Body = transform.Find("Body").gameObject;
        LevelChooseController.PutForbitDic(ToString(), 1);
        base.Open();
        PutToBaseDialogMgr();
    }

    /// <summary>
    /// With no network the dialog stays open so the player can retry; otherwise it reports success
    /// and closes.
    /// </summary>
    public void Send() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            this.dialog.OpenSingle("您的网络异常。", null);
        }
        else {
            this.dialog.OpenSingle("发送成功。", null);
            this.Close();
        }
    }

    public void Close() {
        LevelChooseController.RemoveForbitDic(ToString());
        base.Close();
        RemoveFromBaseDialogMgr();
    }
}
