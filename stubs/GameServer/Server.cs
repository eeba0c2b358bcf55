// Stand-in for the game's server: answers the game's commands (daily login, week tasks, logs) over HTTP on 127.0.0.1, keeping each player's state in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
	public class Server
	{
		class PlayerState
		{
			public int LoginDays;
			public DateTime LastLogin = DateTime.MinValue;
			public DateTime WeekStart;
			public bool[] TaskDone = new bool[TaskCount + 1];
		}

		const int LoginDayCount = 7;
		const int TaskCount = 7;

		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly HttpListener listener = new HttpListener();
		private readonly Dictionary<string, PlayerState> players = new Dictionary<string, PlayerState>();
		private Thread thread;

		public Server(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public static void Main(string[] args)
		{
			string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			Server server = new Server(string.IsNullOrEmpty(port) ? 8765 : int.Parse(port));
			server.listener.Start();
			Console.WriteLine("game server listening on " + string.Join(" ", server.listener.Prefixes));
			server.Serve();
		}

		public void Start()
		{
			listener.Start();
			thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
			thread.Join();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string reply;
				try
				{
					reply = Answer(context.Request);
				}
				catch (Exception e)
				{
					reply = Fail(e.Message);
				}
				byte[] body = Encoding.UTF8.GetBytes(reply);
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		private string Answer(HttpListenerRequest request)
		{
			string text;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				text = reader.ReadToEnd();
			}
			var form = HttpUtility.ParseQueryString(text, Encoding.UTF8);
			string playerId = form["playerId"];
			string cmd = form["cmd"];
			string data = form["data"];
			if (string.IsNullOrEmpty(playerId))
			{
				return Fail("no player");
			}
			PlayerState player;
			if (!players.TryGetValue(playerId, out player))
			{
				player = new PlayerState();
				player.WeekStart = DateTime.Today;
				players.Add(playerId, player);
			}
			Console.WriteLine(playerId + " #" + form["seq"] + " " + cmd + " " + data);
			switch (cmd)
			{
				case "queryDailyLogin":
					return QueryDailyLogin(player);
				case "commitDailyLogin":
					return CommitDailyLogin(player);
				case "queryTask":
					return QueryTask(player);
				case "commitTask":
					return CommitTask(player, data);
				case "logStageEnd":
				case "logLottery":
					return Ok(new Dictionary<string, object>());
			}
			return Fail("unknown command " + cmd);
		}

		private static void RollLogin(PlayerState player)
		{
			if (player.LastLogin < DateTime.Today.AddDays(-1) || (player.LoginDays == LoginDayCount && player.LastLogin < DateTime.Today))
			{
				player.LoginDays = 0;
			}
		}

		private static string QueryDailyLogin(PlayerState player)
		{
			RollLogin(player);
			bool claimedToday = player.LastLogin == DateTime.Today;
			List<object> list = new List<object>();
			for (int day = 1; day <= LoginDayCount; day++)
			{
				int status = 3;
				if (day <= player.LoginDays)
				{
					status = 1;
				}
				else if (day == player.LoginDays + 1 && !claimedToday)
				{
					status = 2;
				}
				list.Add(new Dictionary<string, object> { { "taskId", day }, { "status", status } });
			}
			return Ok(new Dictionary<string, object> { { "playerTaskList", list } });
		}

		private static string CommitDailyLogin(PlayerState player)
		{
			RollLogin(player);
			if (player.LastLogin == DateTime.Today)
			{
				return Fail("今天的奖励已经领取过了！");
			}
			player.LoginDays++;
			player.LastLogin = DateTime.Today;
			return Ok(new Dictionary<string, object>());
		}

		private static int TaskStatus(PlayerState player, int taskId)
		{
			int today = Math.Min((DateTime.Today - player.WeekStart).Days + 1, TaskCount);
			if (player.TaskDone[taskId])
			{
				return 1;
			}
			if (taskId < today)
			{
				return 3;
			}
			return taskId == today ? 2 : 4;
		}

		private static void RollWeek(PlayerState player)
		{
			if ((DateTime.Today - player.WeekStart).Days < TaskCount)
			{
				return;
			}
			for (int id = 1; id <= TaskCount; id++)
			{
				if (!player.TaskDone[id])
				{
					return;
				}
			}
			player.WeekStart = DateTime.Today;
			player.TaskDone = new bool[TaskCount + 1];
		}

		private static string QueryTask(PlayerState player)
		{
			RollWeek(player);
			List<object> list = new List<object>();
			for (int id = 1; id <= TaskCount; id++)
			{
				list.Add(new Dictionary<string, object> { { "taskId", id }, { "status", TaskStatus(player, id) } });
			}
			long taskTime = new DateTimeOffset(player.WeekStart).ToUnixTimeSeconds();
			return Ok(new Dictionary<string, object> { { "playerTaskList", list }, { "taskTime", taskTime } });
		}

		private static string CommitTask(PlayerState player, string data)
		{
			RollWeek(player);
			int taskId = 0;
			if (!string.IsNullOrEmpty(data))
			{
				JsonElement id;
				if (JsonDocument.Parse(data).RootElement.TryGetProperty("taskId", out id))
				{
					taskId = id.ValueKind == JsonValueKind.Number ? id.GetInt32() : int.Parse(id.GetString());
				}
			}
			if (taskId < 1 || taskId > TaskCount)
			{
				return Fail("没有这个任务！");
			}
			int status = TaskStatus(player, taskId);
			if (status == 1)
			{
				return Fail("该任务的奖励已经领取过了！");
			}
			if (status == 4)
			{
				return Fail("该任务还没有开始！");
			}
			player.TaskDone[taskId] = true;
			return Ok(new Dictionary<string, object>());
		}

		private static string Ok(Dictionary<string, object> data)
		{
			return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", 0 }, { "data", data } }, JsonOptions);
		}

		private static string Fail(string msg)
		{
			return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", 1 }, { "msg", msg } }, JsonOptions);
		}
	}
}
