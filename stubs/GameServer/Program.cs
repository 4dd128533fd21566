// Stand-in of the game's score server: keeps the scores posted to it in memory and answers the
// game's four requests from them. Not the real server.
//
//   dotnet run --project stubs/GameServer -- PORT [seed.json]
//   seed.json: [{"name": "ann", "score": 1234, "date": "2024-05-01 10:00:00" (UTC), "country": "fr"}, ...]
//
// The request is the URL's last path segment, so the game's GATEWAY may carry a path before it:
//   GET  /BeesGet                             -> [{name, score}], all kept scores, best first
//   GET  /ScoreGet?type=daily|weekly|alltime  -> [{name, score, country}], best 50 of the last
//                                                24 hours / 7 days / all time by date
//   POST /ScorePost  form: scores (JSON [{name, score, date}]), country (else "none"), device
//                                             -> {"status": "ok", "count": n}; dates default to now
//   GET  /FBTemplateGet?score=N               -> {"template": "I scored N points! Can you beat me?"}
// Anything else answers 404 and a bad request 400, both as {"error": message}.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

static class GameServer
{
	record Score(string Name, long Value, DateTime Date, string Country);

	static readonly List<Score> scores = new List<Score>();

	static int Main(string[] args)
	{
		if (args.Length < 1 || !int.TryParse(args[0], out int port))
		{
			Console.Error.WriteLine("usage: GameServer PORT [seed.json]");
			return 2;
		}
		if (args.Length > 1)
		{
			foreach (JsonElement e in JsonDocument.Parse(File.ReadAllText(args[1])).RootElement.EnumerateArray())
				Add(e, "none");
		}
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("Stand-in of the game's score server on http://127.0.0.1:" + port + "/ with " + scores.Count + " scores");
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			int status = 200;
			string answer;
			try
			{
				answer = Answer(context.Request, ref status);
			}
			catch (Exception ex)
			{
				status = 400;
				answer = Error(ex.Message);
			}
			Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + status + " "
				+ (answer.Length > 200 ? answer.Substring(0, 200) + "..." : answer));
			byte[] body = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	static string Answer(HttpListenerRequest request, ref int status)
	{
		string name = request.Url.Segments.Last().Trim('/');
		if (request.HttpMethod == "POST" && name == "ScorePost")
		{
			string text = new StreamReader(request.InputStream, request.ContentEncoding).ReadToEnd();
			var form = HttpUtility.ParseQueryString(text);
			string sent = form["scores"] ?? throw new FormatException("no scores");
			int count = 0;
			foreach (JsonElement e in JsonDocument.Parse(sent).RootElement.EnumerateArray())
			{
				Add(e, form["country"] ?? "none");
				count++;
			}
			return JsonSerializer.Serialize(new { status = "ok", count });
		}
		if (request.HttpMethod == "GET" && name == "BeesGet")
			return JsonSerializer.Serialize(Best(DateTime.MinValue, int.MaxValue).Select(s => new { name = s.Name, score = s.Value }));
		if (request.HttpMethod == "GET" && name == "ScoreGet")
		{
			DateTime now = DateTime.UtcNow;
			DateTime since = request.QueryString["type"] switch
			{
				"daily" => now.AddDays(-1),
				"weekly" => now.AddDays(-7),
				"alltime" => DateTime.MinValue,
				_ => throw new FormatException("type must be daily, weekly or alltime"),
			};
			return JsonSerializer.Serialize(Best(since, 50).Select(s => new { name = s.Name, score = s.Value, country = s.Country }));
		}
		if (request.HttpMethod == "GET" && name == "FBTemplateGet")
		{
			long score = long.Parse(request.QueryString["score"] ?? throw new FormatException("no score"), CultureInfo.InvariantCulture);
			return JsonSerializer.Serialize(new { template = "I scored " + score.ToString("N0", CultureInfo.InvariantCulture) + " points! Can you beat me?" });
		}
		status = 404;
		return Error("unknown request " + request.HttpMethod + " " + name);
	}

	static IEnumerable<Score> Best(DateTime since, int top)
	{
		return scores.Where(s => s.Date >= since).OrderByDescending(s => s.Value).Take(top);
	}

	/// <summary>Keeps one {name, score, date, country} entry; the score may be a number or a string.</summary>
	static void Add(JsonElement e, string country)
	{
		JsonElement score = e.GetProperty("score");
		long value = score.ValueKind == JsonValueKind.String
			? long.Parse(score.GetString(), CultureInfo.InvariantCulture) : (long)score.GetDouble();
		DateTime date = DateTime.UtcNow;
		if (e.TryGetProperty("date", out JsonElement d) && DateTime.TryParse(d.ToString(), CultureInfo.InvariantCulture,
			DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime sentDate))
			date = sentDate;
		string name = e.TryGetProperty("name", out JsonElement n) ? n.ToString() : "player";
		string c = e.TryGetProperty("country", out JsonElement k) ? k.ToString() : country;
		scores.Add(new Score(name, value, date, c));
	}

	static string Error(string message)
	{
		return JsonSerializer.Serialize(new { error = message });
	}
}
