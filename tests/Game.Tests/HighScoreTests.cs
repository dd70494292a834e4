/*
 * Runs the high-score table and the portal hookup end to end. Each test starts a local
 * HighScoresService on a free port and points Scenes.HighScoresAddress at it, so the game's score
 * requests reach that service. The tests submit scores over HTTP or through the final-act screen,
 * step frames, and read the drawn controls. Portal replies are delivered as SendMessage calls to
 * the game objects named in the calls the game wrote to Engine.PageCalls.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and calls Dispose after it, so every test gets its own
/// service and port.
/// </summary>
public class HighScoreTests : IDisposable
{
	readonly HighScoresService service;
	readonly string url;

	public HighScoreTests()
	{
		// Listening on port 0 makes the OS pick an unused port. The port is read and the probe
		// stopped so HighScoresService can bind that port itself.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		service = new HighScoresService(port);
		url = "http://127.0.0.1:" + port;
		// Set before Play.Start so the game's score traffic goes to this test's service.
		Scenes.HighScoresAddress = url;
	}

	public void Dispose()
	{
		service.Stop();
	}

	/// <summary>
	/// Finds the control drawn with the rank label and expects the very next control to hold the
	/// value. For example, Row("1  bob", "1:05") needs bob's rank cell to be followed directly by
	/// his time cell.
	/// </summary>
	bool Row(string rank, string value)
	{
		int i = Engine.Controls.FindIndex(c => c.text == rank);
		return i >= 0 && Engine.Controls[i + 1].text == value;
	}

	[Fact]
	public async Task MenuShowsEachTableInTurn()
	{
		using (HttpClient client = new HttpClient())
		{
			// The t value is shown as m:ss, so 125 seconds is drawn as "2:05" and 65 seconds as
			// "1:05".
			await client.GetStringAsync(url + "/wc_shs.aspx?l=0&n=ana&t=125&k=3&c=7&m=40&h=x");
			await client.GetStringAsync(url + "/wc_shs.aspx?l=0&n=bob&t=65&k=9&c=2&m=10&h=x");
		}
		CAventura game = Play.Start();
		Engine.Step(5);

		// The time table ranks the lower time first, so bob (65) comes before ana (125).
		Assert.True(Play.Drawn("\nHigh scores:   time"));
		Assert.True(Row("1  bob", "1:05"));
		Assert.True(Row("2  ana", "2:05"));

		// After 400 more frames the menu moves to the kills table, where bob's 9 beats ana's 3.
		Engine.Step(400);
		Assert.True(Play.Drawn("\nHigh scores:   kills"));
		Assert.True(Row("1  bob", "9"));
		// The next table ranks by the c field, where ana's 7 beats bob's 2. The money table
		// follows it, where ana's 40 beats bob's 10.
		Engine.Step(600);
		Assert.True(Row("1  ana", "7"));
		Engine.Step(600);
		Assert.True(Play.Drawn("\nHigh scores:   money"));
		Assert.True(Row("1  ana", "40"));
	}

	[Fact]
	public void FinalActPostsTheNameTypedOnTheKeyboard()
	{
		CAventura game = Play.Start();
		game.NumeroActo = game.TotalActos - 1;
		game.GlobalScore.totalTime = 125;
		game.GlobalScore.totalKills = 4;
		Engine.Step();
		Assert.True(Play.Drawn("Scores"));
		Assert.True(Play.Drawn("2:05"));

		Play.Click("Save");
		// A Save with no name typed saves nothing, but the kill count is still sent to the page as
		// a stats call.
		Assert.False(game.GlobalScore.saved);
		Assert.Contains("ExternalCall: kongregate.stats.submit(Kills, 4)", Engine.PageCalls);

		Play.Click("A");
		Play.Click("N");
		Play.Click("A");
		// The letters come from clicking the on-screen keyboard, not from typed keys.
		Assert.Equal("ANA", game.PlayerName);
		Play.Click("Save");
		// These frames give the HTTP round trip to the local service time to finish.
		Engine.Step(6);

		Assert.True(game.GlobalScore.saved);
		Assert.False(Play.Drawn("Save"));
		// The stored entry is rank, name and seconds separated by tabs.
		Assert.Equal("1\tANA\t125", game.highScores.TimeHighScore);
	}

	[Fact]
	public void PortalRepliesReachTheGameObject()
	{
		CAventura game = Play.Start();
		Assert.Contains(Engine.PageCalls, c => c.Contains("initAPI('Game', 'OnKongregateAPILoaded')"));

		// The reply is pipe-separated as user id, name and token, and the game parses it into
		// userId, username and gameAuthToken.
		GameObject.Find("Game").SendMessage("OnKongregateAPILoaded", "42|ana|tok");
		Assert.True(game.isKongregate);
		Assert.Equal(42, game.userId);
		Assert.Equal("ana", game.username);
		Assert.Equal("tok", game.gameAuthToken);

		string page = string.Join("\n", Engine.PageCalls);
		// The receiver's object name is read from the call the game wrote to the page, so the
		// reply reaches whatever object the game asked for.
		GameObject.Find(Regex.Match(page, @"SendMessage\('([^']+)', 'GetReturnValue'").Groups[1].Value).SendMessage("GetReturnValue", "isGuest|false");
		GameObject.Find(Regex.Match(page, @"SendMessage\('([^']+)', 'OnKongregateUserSignedIn'").Groups[1].Value).SendMessage("OnKongregateUserSignedIn", "7|bob|t2");
		Assert.False(game.isGuest);
		Assert.Equal("bob", game.username);
		Assert.Equal(7, game.userId);
	}

	[Fact]
	public void ConnectorPanelShowsThePortalUser()
	{
		Play.Start();
		new GameObject("KApiConnector").AddComponent(typeof(KApiConnector));
		Engine.Step();

		// Play.Start has already made an initAPI call for the game, so the connector's request is
		// the last match.
		MatchCollection asks = Regex.Matches(string.Join("\n", Engine.PageCalls), @"initAPI\('([^']+)', 'OnKongregateAPILoaded'\)");
		GameObject.Find(asks[asks.Count - 1].Groups[1].Value).SendMessage("OnKongregateAPILoaded", "42|ana|tok");
		Match guest = Regex.Match(string.Join("\n", Engine.PageCalls), @"SendMessage\('([^']+)', 'GetReturnValue'");
		GameObject.Find(guest.Groups[1].Value).SendMessage("GetReturnValue", "isGuest|false");
		Engine.Step();

		Assert.True(Play.Drawn("username: ana"));
		Assert.True(Play.Drawn("isGuest: False"));
		Assert.True(Play.Drawn("gameAuthToken: tok"));
	}
}
