using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Sends a command to the game server and calls back with its number: onSuccess for code 0, onFail
/// for any other code, onError when no reply arrives. With keepReply the reply's data or message
/// stays readable by that number until NetworkCommunicationMgr is cleared.
/// </summary>
public class CommandExecutor
{
	public static void Execute(string cmd, Map<string, object> request, Action<int> onSuccess, Action<int> onFail, Action<int> onError, bool keepReply)
	{
		Player player = Player.Instance;
		int cmdOrder = player.CommandSeq;
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("playerId", string.IsNullOrEmpty(player.PlayerId) ? player.deviceId : player.PlayerId);
		param.Add("cmd", cmd);
		param.Add("seq", cmdOrder.ToString());
		param.Add("data", Json.Serialize(request));
		NetworkCommunicationMgr.INSTANCE.Send(cmdOrder, ServerUrl(player), param, onSuccess, onFail, onError, keepReply);
	}

	public static Dictionary<string, object> GetExecuteSuccData(string cmd, int cmdOrder)
	{
		return NetworkCommunicationMgr.INSTANCE.GetSuccData(cmdOrder);
	}

	public static string GetExecuteFailMsg(string cmd, int cmdOrder)
	{
		return NetworkCommunicationMgr.INSTANCE.GetFailMsg(cmdOrder);
	}

	/// <summary>
	/// The address comes from the player's server fields; while they are unset they are filled from
	/// the "ServerConfig" resource, which holds host:port.
	/// </summary>
	private static string ServerUrl(Player player)
	{
		if (string.IsNullOrEmpty(player.gameserverIp))
		{
			TextAsset setting = Resources.Load("ServerConfig") as TextAsset;
			string[] address = setting.text.Trim().Split(':');
			player.gameserverIp = address[0];
			player.gameserverPort = int.Parse(address[1]);
		}
		return "http://" + player.gameserverIp + ":" + player.gameserverPort + "/";
	}
}
