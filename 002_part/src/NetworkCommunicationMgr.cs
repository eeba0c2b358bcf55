/*
 * Send marks the command number pending, opens the request through DAO and waits for it in a
 * coroutine run on DAO. When the reply comes, a number no longer pending is dropped. Otherwise the
 * JSON reply's code picks onError (no usable reply, or no code), onSuccess (0) or onFail (any
 * other code). With keepReply, the data or message is stored for GetSuccData and GetFailMsg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Keeps the commands in flight and the replies kept by command number. Clear forgets both, so a
/// reply that arrives afterwards calls nothing back.
/// </summary>
public class NetworkCommunicationMgr
{
	public static readonly NetworkCommunicationMgr INSTANCE = new NetworkCommunicationMgr();

	private HashSet<int> pending = new HashSet<int>();
	private Dictionary<int, Dictionary<string, object>> succData = new Dictionary<int, Dictionary<string, object>>();
	private Dictionary<int, string> failMsg = new Dictionary<int, string>();

	public void Send(int cmdOrder, string url, Dictionary<string, string> param, Action<int> onSuccess, Action<int> onFail, Action<int> onError, bool keepReply)
	{
		DAO dao = DAO.Instance;
		pending.Add(cmdOrder);
		WWW www = dao.OpenURL(url, param);
		dao.StartCoroutine(WaitReply(cmdOrder, www, onSuccess, onFail, onError, keepReply));
	}

	private IEnumerator WaitReply(int cmdOrder, WWW www, Action<int> onSuccess, Action<int> onFail, Action<int> onError, bool keepReply)
	{
		// A null WWW is not waited on and ends in onError.
		if (www != null)
		{
			yield return www;
		}
		// Remove both checks the mark and clears it, so after Clear, or on a second reply for the
		// same number, no callback runs.
		if (!pending.Remove(cmdOrder))
		{
			yield break;
		}
		Dictionary<string, object> reply = null;
		if (www != null && string.IsNullOrEmpty(www.error))
		{
			reply = Json.Deserialize(www.text) as Dictionary<string, object>;
		}
		if (reply == null || !reply.ContainsKey("code"))
		{
			onError(cmdOrder);
			yield break;
		}
		if (Convert.ToInt32(reply["code"]) == 0)
		{
			if (keepReply)
			{
				// A reply without a data field stores an empty map rather than nothing.
				succData[cmdOrder] = reply.ContainsKey("data") ? reply["data"] as Dictionary<string, object> : new Dictionary<string, object>();
			}
			onSuccess(cmdOrder);
		}
		else
		{
			if (keepReply)
			{
				failMsg[cmdOrder] = reply.ContainsKey("msg") ? reply["msg"] as string : string.Empty;
			}
			onFail(cmdOrder);
		}
	}

	public Dictionary<string, object> GetSuccData(int cmdOrder)
	{
		Dictionary<string, object> data;
		succData.TryGetValue(cmdOrder, out data);
		return data;
	}

	public string GetFailMsg(int cmdOrder)
	{
		string msg;
		failMsg.TryGetValue(cmdOrder, out msg);
		return msg;
	}

	public void Clear()
	{
		pending.Clear();
		succData.Clear();
		failMsg.Clear();
	}
}
