/*
 * Downloads four high-score tables in a chain and can upload a score signed with a hash. Start
 * requests the time table. Each completed download stores its text and requests the next category
 * in the order time, kills, collect, money. The last step selects the table named by guiScoreType
 * for display. Uploading a score restarts the chain.
 */
using UnityEngine; 
using System.Collections;

[AddComponentMenu("Mibelio/H/High Scores C#")]
public class HighScores : MonoBehaviour
{
    public string GetHighScoresUrl = "http://highscores.example/wc_ghs.aspx";
    public string PostHighScoresUrl = "http://highscores.example/wc_shs.aspx";
	    
    public string HighScoreString = string.Empty;
	public string TimeHighScore = string.Empty;
	public string KillsHighScore = string.Empty;
	public string CollectHighScore = string.Empty;
	public string MoneyHighScore = string.Empty;
	 private WWW hs_get;
	 private WWW hs_post;
	
	 public ScoreType scoreType = ScoreType.stTime;
	public enum ScoreType
	{
		stTime , stKills , stCollect , stMoney 
	}
	public int LevelId = 0;
	
	public ScoreType guiScoreType = ScoreType.stTime;
	public Utilidades.FadeingText_t FadeingScore;

	/*-----------------------------------------------------------------------------------*/
	private void Start()
	{
		float lifeTime = 5000f;
		FadeingScore.Speed = 0.01f;
		FadeingScore.active = true;
		FadeingScore.alpha = 2;
		FadeingScore.timer = lifeTime;
		FadeingScore.DeathTime = lifeTime;
		FadeingScore.position = new Vector2(0,0);

		CAventura aventura = FindObjectOfType(typeof(CAventura)) as CAventura;
		FadeingScore.Caption = aventura.TEXT_TIME_SCORE.ToLower();
		getScores(ScoreType.stTime,0);
	}

    /*-----------------------------------------------------------------------------------*/
	private void getScores(ScoreType scoreType, int LevelId)
	{
		this.scoreType = scoreType;
		this.LevelId = LevelId;
		// The category is sent as its enum number, so stTime sends t=0 and stMoney t=3, with the
		// level as l.
		hs_get = new WWW(GetHighScoresUrl + "?t="+ (int)scoreType + "&l="+LevelId);
		HighScoreString = "Loading Score " + scoreType.ToString();
	
		// WaitGetUrl reads the hs_get field after its yield, so each step starts only after the
		// previous download has finished.
		StartCoroutine(WaitGetUrl());
		
		if (hs_get.error != null && hs_get.error != string.Empty)
		{
			HighScoreString = "#Error Loading Scores.";

		}
	}
	
    /*-----------------------------------------------------------------------------------*/
	public void postScore(string name, int LevelId, int totalTime, int totalKills, int totalCollect, int totalMoney)
	{
        string secretKey = "YOUR_SECRET_KEY";
		// The hash covers the escaped name and the five numbers run together without separators,
		// then the key; level 2, time 130 and kills 5 begin the digit run 21305.
		string hash = HashString(WWW.EscapeURL(name) + LevelId.ToString()+ totalTime.ToString() + totalKills.ToString() + totalCollect.ToString() + totalMoney.ToString()+secretKey);
		string post_url = PostHighScoresUrl + "?l=" +LevelId + "&n=" + WWW.EscapeURL(name) + "&t=" + totalTime.ToString() + "&k=" + totalKills.ToString() +"&c=" + totalCollect.ToString() +"&m=" + totalMoney.ToString() +"&h=" +hash; 
		
		hs_post = new WWW(post_url);
		
		StartCoroutine(WaitPostUrl());
	}
	
	// a little hashing for hackers ;))
	private string HashString(string value)
	{
		// Returns the MD5 of the ASCII bytes as 32 lowercase hex digits, two per byte.
		System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] bs = System.Text.Encoding.ASCII.GetBytes(value);
		bs = x.ComputeHash(bs);
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		foreach (byte b in bs)
		{
			s.Append(b.ToString("x2"));
		} 
		return s.ToString();
	}
	
	
    /*-----------------------------------------------------------------------------------*/
	public System.Collections.IEnumerator WaitGetUrl() 
	{ 
		yield return hs_get;
		
		if (hs_get.isDone)
		{	
			// On a failed download the string is cleared and the chain stops, so later tables are
			// never requested.
			if (hs_get.error != null)
			{
				HighScoreString = string.Empty;
			}
			else
			{
				HighScoreString = hs_get.text;
				// scoreType tells which table just arrived; each case stores it and requests the
				// next, and the money case ends the chain.
				switch(scoreType)
				{
					case ScoreType.stTime:
						TimeHighScore = HighScoreString;
						getScores(ScoreType.stKills,0);
					break;
					case ScoreType.stKills:
						KillsHighScore = HighScoreString;
						getScores(ScoreType.stCollect,0);
					break;
					case ScoreType.stCollect:
						CollectHighScore = HighScoreString;
						getScores(ScoreType.stMoney,0);
					break;
					case ScoreType.stMoney:
						MoneyHighScore = HighScoreString;
						// The chain is over: show the table the menu is on.
						HighScoreString = new string[] { TimeHighScore, KillsHighScore, CollectHighScore, MoneyHighScore }[(int)guiScoreType];
					break;
				}
				
			}
		}
	}	

	public System.Collections.IEnumerator WaitPostUrl() 
	{ 
		yield return hs_post; 
		// After an upload, whatever its outcome, all four tables are fetched again, starting from
		// the time table.
		getScores(ScoreType.stTime,0);

	}
	
}
