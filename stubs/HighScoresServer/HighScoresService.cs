// Stand-in for the game's high-score web service, on 127.0.0.1. The post URL stores a player's
// name and four scores; the get URL lists the stored scores of one type, best first, as
// "rank<TAB>name<TAB>value" rows.
//   GET /wc_shs.aspx?l=level&n=name&t=time&k=kills&c=collect&m=money&h=hash
//   GET /wc_ghs.aspx?t=type&l=level   (type 0 time, lowest first; 1 kills, 2 collect, 3 money, highest first)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class HighScoresService
{
	class Score
	{
		public string level;
		public string name;
		public int[] values;
	}

	readonly HttpListener listener = new HttpListener();
	readonly List<Score> scores = new List<Score>();

	public HighScoresService(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop()
	{
		listener.Close();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			NameValueCollection q = context.Request.QueryString;
			string reply = string.Empty;
			lock (scores)
			{
				switch (context.Request.Url.AbsolutePath)
				{
					case "/wc_shs.aspx":
						scores.Add(new Score { level = q["l"], name = q["n"], values = new[] { int.Parse(q["t"]), int.Parse(q["k"]), int.Parse(q["c"]), int.Parse(q["m"]) } });
						break;
					case "/wc_ghs.aspx":
						int type = int.Parse(q["t"]);
						IEnumerable<Score> table = scores.Where(s => s.level == q["l"]);
						table = type == 0 ? table.OrderBy(s => s.values[0]) : table.OrderByDescending(s => s.values[type]);
						reply = string.Join("\n", table.Select((s, i) => (i + 1) + "\t" + s.name + "\t" + s.values[type]));
						break;
					default:
						context.Response.StatusCode = 404;
						break;
				}
			}
			byte[] body = Encoding.UTF8.GetBytes(reply);
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public static void Main(string[] args)
	{
		int port = 5080;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port")
			{
				port = int.Parse(args[i + 1]);
			}
		}
		new HighScoresService(port);
		Console.WriteLine("High scores on http://127.0.0.1:" + port);
		Task.Delay(-1).Wait();
	}
}
