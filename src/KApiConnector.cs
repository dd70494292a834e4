/*
 * Connects the game to the JavaScript API of the hosting web page and keeps the signed-in player's
 * id, name, auth token and guest flag. Start asks the page to load the API, and the page answers
 * by calling OnKongregateAPILoaded. That method registers two more callbacks: GetReturnValue for
 * the guest flag and OnKongregateUserSignedIn for later sign-ins. Each answer arrives through
 * SendMessage on an object named KApiConnector, so the GameObject must carry that name.
 */
using UnityEngine;

[AddComponentMenu("Studio/K/Kongregate API Connector")]
public class KApiConnector : MonoBehaviour {
	public string username = "Guest";
	public int userId;
	
	public string gameAuthToken = string.Empty;
	public bool isGuest = true;
	public bool isKongregate;
	/// <summary>
	/// Asks the page to call OnKongregateAPILoaded on the object named KApiConnector; if
	/// kongregateUnitySupport is undefined, nothing happens.
	/// </summary>
	void Start () {
		//load JavaScript functions for Unity to use.
		Application.ExternalEval(
	    "if(typeof(kongregateUnitySupport) != 'undefined') {" +
	    " kongregateUnitySupport.initAPI('KApiConnector', 'OnKongregateAPILoaded');"+
	    "}");

	}
	
	/// <summary>
	/// userInfoString is "id|name|token"; for "42|player|abc" userId becomes 42. Fewer than three
	/// parts, or a non-numeric id, makes this throw before any of the page scripts below are sent.
	/// </summary>
	public void OnKongregateAPILoaded(string userInfoString) {
	    isKongregate = true;
	    
	    string[] parameters = userInfoString.Split('|');
	    userId = int.Parse(parameters[0]);
	    username = parameters[1];
	    gameAuthToken = parameters[2];
	    
	    // The page replies with "isGuest|true" or "isGuest|false", which GetReturnValue parses.
	    Application.ExternalEval("var params = ['isGuest',kongregate.services.isGuest()].join('|');kongregateUnitySupport.getUnityObject().SendMessage('KApiConnector', 'GetReturnValue', params);");
		Application.ExternalEval(
	    "if (kongregate.services.isGuest()) {" +
	    "    kongregate.services.showSignInBox();" +
	    "}");
		
		//Hook up an event for when the user signs in on the parent page
	    Application.ExternalEval(
	    "kongregate.services.addEventListener('login', function(){" +
	    "   var services = kongregate.services;" +
	    "   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');"+
	    "   kongregateUnitySupport.getUnityObject().SendMessage('KApiConnector', 'OnKongregateUserSignedIn', params);"+
    	"});");
    	
    	// Submits fixed values for four named statistics every time the API reports it has loaded.
    	Application.ExternalCall(
	    "kongregate.stats.submit", "Essence collection", 1001);
	    Application.ExternalCall(
	    "kongregate.stats.submit", "Time", 100);
	    Application.ExternalCall(
	    "kongregate.stats.submit", "Kills", 20);
	    Application.ExternalCall(
	    "kongregate.stats.submit", "Collect", 10);
	}
	
	/// <summary>
	/// Takes "name|value"; names not listed leave every field unchanged.
	/// </summary>
	public void GetReturnValue(string NameValuePair){
		string[] VNSplitted = NameValuePair.Split('|');
		switch(VNSplitted[0]){
			case "isGuest":
				isGuest = bool.Parse(VNSplitted[1]);
			break;
			case "getUsername":
				username = VNSplitted[1];
			break;
			case "getUserId":
				userId = int.Parse(VNSplitted[1]);
			break;
			case "getGameAuthToken":
				gameAuthToken = VNSplitted[1];
			break;
			
		}
		
	}
  
	//event is fired by js when user signs in
	public void OnKongregateUserSignedIn(string userInfoString) {
	  // Same format as OnKongregateAPILoaded; isGuest is changed only through GetReturnValue, not
	  // here.
	  string[] parameters = userInfoString.Split('|');
	  userId = int.Parse(parameters[0]);
	  username = parameters[1];
	  gameAuthToken = parameters[2];
	}
	void OnGUI () {
		//display to show this is working
		GUI.Label (new Rect (10,10,200,20), "Kongregate API Test");
		GUI.Label (new Rect (10,30,200,20), "isGuest: " + isGuest);
		GUI.Label (new Rect (10,50,200,20), "username: " + username);
		GUI.Label (new Rect (10,70,200,20), "userid: " + userId);
		GUI.Label (new Rect (10,90,200,20), "gameAuthToken: " + gameAuthToken);
	}
}
