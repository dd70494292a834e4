/*
 * Keeps the game's shared state in one Unity component that survives scene loads: the acts and
 * their objectives, player energy and turn speeds, localized UI strings, audio options, host-page
 * user info, and the flags for the menu, stats, dialog, help, options, death and cut-scene
 * screens. Start reads the language ini, then sets up the player, localizes and snapshots the
 * acts, loads the strings, hooks the page script and applies saved options, in an order the later
 * steps depend on. The two Chequear methods advance objectives of the act at NumeroActo and start
 * the closing sequence once all are done. The screen setters share PausedSounds and
 * Time.timeScale, and each ends by recomputing InGameActive.
 */
using UnityEngine;
using System.Xml.Serialization;

[AddComponentMenu("Mibelio/C/Aventura")]

public class CAventura: MonoBehaviour
{  

	/// <summary>
	/// Starting act index. Start copies it into Game.CurrentLevel and InitAdventure copies that
	/// into NumeroActo, so play begins at Acts[1], and a death reload there loads the scene
	/// "Nivel1".
	/// </summary>
	const int CURRENT_LEVEL = 1;
	
	//CAventura
	public enum TipoDeObjetivo : int{Llevar=0, Obtener, Sostener, Dar, Bloquear, Defender, IrA, HablarCon, Matar, TrabarAmistad, AliarseCon};
	
	/// <summary>
	/// There is one payload struct for each of the eleven TipoDeObjetivo kinds, and Objetivo_t
	/// carries one of each.
	/// </summary>
	public struct ObjetivoLlevar_t
	{
		public string Cosa;
		public string Destino;
	};
	public struct ObjetivoObtener_t
	{
		public bool Todos;
		public string Cosa;
	};
	public struct ObjetivoSostener_t
	{
		public bool Todos;
		public string Cosa;
	};
	public struct ObjetivoDar_t
	{
		public bool Todos;
		public string Cosa;
		public string aQuien;
	};
	public struct ObjetivoBloquear_t
	{
		public string Bloqueado;
		public string Objetivo;
		public string NoLoEntiendo;
	};
	public struct ObjetivoDefender_t
	{
		public bool Todos;
        public string Cosa;
 	};
	public struct ObjetivoIrA_t
	{
    	public bool Todos;
		public string Cosa;
	};
	public struct ObjetivoHablarCon_t
	{
    	public string Quien;
		public string[] Texto;
		public string[] Audio;
		public int TextoActual;
		public string TextoPostMortem;
		public string AudioPostMortem;
		public bool PlayingPostMortem;
		public string InvokeAfter;		
	};
	public struct ObjetivoMatar_t
	{
		public bool Todos;
		public string Victima;
	}
	public struct ObjetivoTrabarAmistad_t
	{
    	public bool Todos;
		public string aQuien;
	}
	public struct ObjetivoAliarseCon_t
	{
    	public bool Todos;
		public string aQuien;
	}	
	
	
	/// <summary>
	/// Value-type objective holding every per-kind payload side by side. The acts the game runs use
	/// the serializable Objetivo_c class instead, which keeps only Cosa and HablarConData for the
	/// kind-specific data.
	/// </summary>
	public struct Objetivo_t
	{
		//common for all types
		public TipoDeObjetivo Tipo;
		public string Descripcion;
		public int Icono;
		public string Ejecutor;
		public int Cantidad;
		
		//type-specific data
		public ObjetivoLlevar_t ObjetivoLlevar;
		public ObjetivoObtener_t ObjetivoObtener;
		public ObjetivoSostener_t ObjetivoSostener;
		public ObjetivoDar_t ObjetivoDar;
		public ObjetivoBloquear_t ObjetivoBloquear;
		public ObjetivoDefender_t ObjetivoDefender;
		public ObjetivoIrA_t ObjetivoIrA;
		public ObjetivoHablarCon_t ObjetivoHablarCon;
		public ObjetivoMatar_t ObjetivoMatar;
		public ObjetivoTrabarAmistad_t ObjetivoTrabarAmistad;
		public ObjetivoAliarseCon_t ObjetivoAliarseCon;		
		
		public bool Puzzle;
		public string MensajePuzzleIncompleto;
		public bool Cumplido;//is this task completed?
		public int Contador;
		public bool ShouldBeRemoved;
	};
	 
	public struct AISoundInfo_t
	{
		public string SoundFileName;
		public bool SoundLooped;
		public int SndNode;
	}
	
	public struct PlayerScore_t
	{
		public float totalTime;
		public int totalKills;
		public int totalCollect; 
		public int totalMoney;
		public bool saved;
	};
	
	public struct Acto_t
	{
		public int Ordinal;
		public string Denominacion;
		public string Descripcion;
		public int NumObjetivos;
		public Objetivo_t[] Objetivos;
		public int ObjetivosCumplidos;//number of finished tasks
		public int ObjetivoActual;
		
		public PlayerScore_t PlayerScore;
	};
	
	/*global modifiable info*/
	public struct Game_t
	{
		/// <summary>
		/// Set from CURRENT_LEVEL in Start and copied by InitAdventure into NumeroActo, the index
		/// that the objective checks and the death reload use.
		/// </summary>
		public int CurrentLevel;
		public string CurrentPlayerSpawnPoint;
		/// <summary>
		/// UpdateInGameActive combines the seven flags MenuActive, SequenceActive, DialogActive,
		/// PlayerDeadActive, StatsActive, HelpActive and OptionsActive, and InGameActive is true
		/// only while all seven are false. SetSequenceActiveWithTimeout and SetMenuInactive also
		/// write InGameActive directly.
		/// </summary>
		public bool MenuActive;
		public bool SequenceActive;
		public bool DialogActive;
		public bool PlayerDeadActive;
		public bool StatsActive;
		public bool HelpActive;
		public bool OptionsActive;
		public bool InGameActive;
		/// <summary>
		/// Holds the text of VersionAsset, or an empty string when no asset is assigned.
		/// </summary>
		public string Version;
		public float CameraX;
		
		public bool InventoryEnabled;
		public bool SkillsEnabled;
		public bool InventoryActive;
		public bool SkillsActive;
		
		public Options_t Options;
	};
	
	//vida del player
	public CharacterInfo PlayerCharacter;

	public string PlayerName;

	public PlayerScore_c GlobalScore;

	public struct BossGuiInfo{
		public float Energy;
		public float TotalEnergy;
	} 
	
	public BossGuiInfo BossEnergy;
	
	//icons for skills 
    public GUIAnimatedItem VientoIcon;
	
    public GUIAnimatedItem FuegoIcon;
    
    public GUIAnimatedItem TruenoIcon;
	
	//endings and bullets
	public GameObject VientoEndingTemplate;
	public GameObject FuegoEndingTemplate;
	public GameObject TruenoEndingTemplate;	
	public GameObject WaveEndingTemplate;
	public GameObject AirBombEndingTemplate;
	public GameObject FireLineEndingTemplate;
	public GameObject VientoBulletTemplate;
	public GameObject FuegoBulletTemplate;
	public GameObject TruenoBulletTemplate;
	public GameObject WaveBulletTemplate;
	public GameObject AirBombBulletTemplate;
	public GameObject FireLineBulletTemplate;
	
	//coin & pocion eff
	public GameObject CoinEndingTemplate;
	public GameObject CoinTemplate;
	public GameObject PocionFxTemplate;
	
	//adventure structure
	public Acto_c[] Acts;//one per level. the first two ones are menu and test.

	
	//version
	public TextAsset VersionAsset;
	
	public string Denominacion;
	public string Descripcion;
	public int TotalActos;
	/// <summary>
	/// Index into Acts of the act being played. The objective checks, the time record in
	/// SetStatsActive and the scene name "Nivel"+NumeroActo used for the death reload all read it.
	/// </summary>
	public int NumeroActo;
	public int ScoreAct; //puntuacion del nivel actual

	public Game_t Game;
	
	 //music
	 public AudioSource MenuMusic;
	// The sources a pause or the stats screen paused, played again when play resumes.
	System.Collections.ArrayList PausedSounds = new System.Collections.ArrayList();
	 
	 public AudioClip EndingMusic;
	 
	 //Language table
	 public TextAsset LocalizationTexs;//a .ini file to read all the in-game strings from.
	 /// <summary>
	 /// Built in Start from LocalizationTexs. ReadIni, InitTexts and SetLanguage all read through
	 /// it, so none of them can run before Start.
	 /// </summary>
	 CIniFile clsIni;
	
	//tutorial
	public GameObject SelectionMarkTemplate;
	public GameObject TDTextTemplate;

	//hiscores
	public HighScores highScores;
	
	//texts	
	//***read these from-> ReadIni (T1), for example, is "energia" for the current Language
	//***set them by calling InitTexts()
	//consts:
	[HideInInspector]
	public string TEXT_ENERGIA;
	[HideInInspector]
	public string TEXT_VIENTO;//V
	[HideInInspector]
	public string TEXT_FUEGO;//F
	[HideInInspector]
	public string TEXT_TRUENO;//T
	[HideInInspector]
	public string TEXT_OBJETIVOS;
	[HideInInspector]
	public string TEXT_CARGANDO;
	[HideInInspector]
	public string TEXT_OPCIONES;
	[HideInInspector]
	public string TEXT_ATACANDO_A;
	[HideInInspector]
	public string TEXT_GOLPEADO;
	[HideInInspector]
	public string TEXT_DICE;
	[HideInInspector]
	public string TEXT_AGOTADO;
	[HideInInspector]
	public string TEXT_AYUDA;
	[HideInInspector]
	public string TEXT_START;
	[HideInInspector]
	public string TEXT_RESTART;
	[HideInInspector]
	public string TEXT_CONTINUE;
	[HideInInspector]
	public string TEXT_SALIR;
	[HideInInspector]
	public string TEXT_ALNIVEL1;
	[HideInInspector]
	public string TEXT_FULLSCREEN;
	[HideInInspector]
	public string TEXT_MUTE;
	[HideInInspector]
	public string TEXT_MUSIC;
	[HideInInspector]
	public string TEXT_LANGUAGE;
	[HideInInspector]
	public string TEXT_LEVEL_SCORE;
	[HideInInspector]
	public string TEXT_GAME_SCORE;
	[HideInInspector]
	public string TEXT_TIME_SCORE;
	[HideInInspector]
	public string TEXT_KILL_SCORE;
	[HideInInspector]
	public string TEXT_COLL_SCORE;
	[HideInInspector]
	public string TEXT_MONEY_SCORE;
	[HideInInspector]
	public string TEXT_HIGH_SCORES;
	[HideInInspector]
	public string TEXT_SCORES;
	[HideInInspector]
	public string TEXT_PLAYER_NAME;
	[HideInInspector]
	public string TEXT_SAVE_SCORE;
	[HideInInspector]
	public string TEXT_SENSITIVITY;
	[HideInInspector]
	public string TEXT_CAMERA_SENSITIVITY;
	[HideInInspector]
	public string TEXT_MONEY;
	[HideInInspector]
	public string TEXT_WRONG_SPELL;
	[HideInInspector]
	public string TEXT_RUN_HABILITY;
	[HideInInspector]
	public string TEXT_SHIELD_HABILITY;
	[HideInInspector]
	public string TEXT_CONTINUARA;

   
   //kongregate
   public bool isKongregate;
   /// <summary>
   /// These defaults stay in place until the host page reports a user through
   /// OnKongregateAPILoaded, GetReturnValue or OnKongregateUserSignedIn.
   /// </summary>
   public string username = "Guest";
   public string gameAuthToken = string.Empty;
   public int userId;
   public bool isGuest=true;
   
   //backup values-> This values are restored when the player restarts the game
   Acto_c[] ActsOldValues;
   
   //the texture repository	
   public Texture2D[] TexRepository;
   
   /// <summary>
   /// Keeps this component's object alive across Application.LoadLevel. Acts, scores, options and
   /// PausedSounds therefore persist when SetPlayerDeadActive reloads a level.
   /// </summary>
   void Awake ()
   {
		DontDestroyOnLoad(this);
   }
	//-
	void Start()
	{
		// Must exist before InitAdventure and InitTexts below, because both read every localized
		// string through it.
		clsIni=new CIniFile(LocalizationTexs);
		
		// The language code doubles as the ini section name. A system language of Spanish selects
		// "SP", and every other language selects "EN".
		if (Application.systemLanguage.ToString()=="Spanish")
		{
			Game.Options.Language="SP";
		}
		else
		{
			Game.Options.Language="EN";
		}
		
		// Set before InitAdventure, which copies it into NumeroActo.
		Game.CurrentLevel=CURRENT_LEVEL;
		if (VersionAsset!=null)
		{
			Game.Version=VersionAsset.text;
		}
		else
		{
			Game.Version=string.Empty;
		}		
		// InitAdventure needs clsIni and Game.Options.Language from above, because its SetLanguage
		// call reads the acts' strings from that ini section. It also snapshots the localized acts
		// for RestoreOldValues.
		InitPlayer();
		
		InitAdventure();			
		
		// Repeats, in the same language, the string load that SetLanguage already made inside
		// InitAdventure.
		InitTexts();	
		InitKAPI();
		
		InitOptions();
	}
	
	//inits the options
	public void InitOptions()
	{
		if (PlayerPrefs.HasKey("Options.Mute"))
		{
			SetOptions_Mute(PlayerPrefs.GetInt("Options.Mute")!=0?true:false);
		}
		else
		{
			SetOptions_Mute(false);
		}
		
		if (PlayerPrefs.HasKey("Options.Music"))
		{
			SetOptions_Music(PlayerPrefs.GetInt("Options.Music")!=0?true:false);
		}
		else
		{
			SetOptions_Music(true);
		}
		
	}

	//triggered by the editor...
	public void SetOptions_Mute(bool NewValue)
	{
		Game.Options.Mute=NewValue;
		
		if (Game.Options.Mute)
		{
			AudioListener.volume=0f;						
		}
		else
		{
			AudioListener.volume=1.0f;
		}
			
		PlayerPrefs.SetInt("Options.Mute",NewValue?1:0);
	}
	
	//triggered by the editor...
	public void SetOptions_Music(bool NewValue)
	{
		Game.Options.Music=NewValue;
		GameObject BackgroundMusic=GameObject.Find("BackgroundMusic");
		if (BackgroundMusic!=null)
		{
			if (Game.Options.Music)
			{
				BackgroundMusic.audio.mute=false;
			}
			else
			{
				BackgroundMusic.audio.mute=true;
			}	
		}

		// MenuMusic must be assigned in the inspector, because this line dereferences it on every
		// call, including the first one from InitOptions.
		MenuMusic.mute=(!NewValue);
		
		if (Game.MenuActive && NewValue)
		{
			MenuMusic.enabled=true;
			if (!MenuMusic.isPlaying)
			{
				MenuMusic.Play();
			}
		}
		
		PlayerPrefs.SetInt("Options.Music",NewValue?1:0);
	}
	
	//Kongregate stuff
	void InitKAPI()
    {
        // Call this method first - loads the Kongregate API.
        string gameObjectName = "Game";
        // Runs script in the hosting web page. The typeof guard makes it do nothing when the page
        // has no kongregateUnitySupport object. The page answers by sending OnKongregateAPILoaded
        // to the GameObject named "Game", so the callbacks reach this component only when it sits
        // on that object.
        Application.ExternalEval(
            "if(typeof(kongregateUnitySupport) != 'undefined') {" +
            " kongregateUnitySupport.initAPI('" + gameObjectName + "', 'OnKongregateAPILoaded');" +
            "}"
        );
    }

    // This function is called by the external Javascript
    public void OnKongregateAPILoaded(string userInfoString)
    {   
        // NOTE: ".SendMessage" and all function names are Case Sensitive!
        isKongregate = true;
        // Get the user's info.
        // Split the string on the pipe and store the pieces in an array.
        string[] userInfoParams = userInfoString.Split("|"[0]);
        // userInfoString has the form "id|name|token". For example, "7|Guest|abc" gives userId 7,
        // username "Guest" and gameAuthToken "abc". A non-numeric id makes int.Parse throw, which
        // leaves the name and token unchanged.
        userId = int.Parse(userInfoParams[0]);
        username = userInfoParams[1];
        gameAuthToken = userInfoParams[2];

        // Next, see if the player is a guest.
        // If he is, call showSignInBox() to get him to sign in
        string gameObjectName = "Game";
		
        // Asks the page whether the user is a guest. The answer comes back through GetReturnValue
        // as "isGuest|true" or "isGuest|false", and that method sets isGuest.
        Application.ExternalEval(
            "var params = ['isGuest',kongregate.services.isGuest()].join('|');" +
            "kongregateUnitySupport.getUnityObject().SendMessage('" + gameObjectName + "', 'GetReturnValue', params);");
        // For guests, opens the page's sign-in box.
        Application.ExternalEval("if (kongregate.services.isGuest()) {" +
            "    kongregate.services.showSignInBox();" +
            "}");

        // Now add a listener for when the user signs in after this point.
        // When the user logs in, OnKongregateUserSignedIn is called
        Application.ExternalEval(
            "kongregate.services.addEventListener('login', function(){" +
            "   var services = kongregate.services;" +
            "   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
            "   kongregateUnitySupport.getUnityObject().SendMessage('" + gameObjectName + "', 'OnKongregateUserSignedIn', params);" +
            "});");
		
		
    }
	
    // Receives the name|value pairs sent back by the Application.ExternalEval calls
    public void GetReturnValue(string NameValuePair)
    {
        // The string is split at every '|'. The first piece chooses the field and the second is
        // stored or parsed into it, so "getUserId|42" sets userId to 42. Names the switch does not
        // list change nothing.
        string[] nameValuePair = NameValuePair.Split("|"[0]);
        switch (nameValuePair[0])
        {
            case "isGuest":
                // bool.Parse accepts "true" or "false" in any letter case, which matches the form
                // in which the page's joined boolean arrives.
                isGuest = bool.Parse(nameValuePair[1]);
                break;
            case "getUsername":
                username = nameValuePair[1];
                break;
            case "getUserId":
                userId = int.Parse(nameValuePair[1]);
                break;
            case "getGameAuthToken":
                gameAuthToken = nameValuePair[1];
                break;
        }
    }

    // This function is called when the user signs in.
    public void OnKongregateUserSignedIn(string userInfoString)
    {
        // the string holds userID, username and authtoken separated by |
        string[] userInfoParams = userInfoString.Split("|"[0]);
        // Uses the same "id|name|token" layout as OnKongregateAPILoaded; isGuest is not changed
        // here.
        userId = int.Parse(userInfoParams[0]);
        username = userInfoParams[1];
        gameAuthToken = userInfoParams[2];
    }
	//helpers
	public string ReadIni(string Section, string Key)
	{
		// Section is a language code such as "SP" or "EN", and Key is an entry such as "T1". This
		// needs clsIni from Start.
		return(clsIni.ReadIni(Section, Key ));
	}
	//init the player
	public void InitPlayer()
	{
		// Starts the player at half energy (50 of 100) with all three weapon charges empty.
		PlayerCharacter.Energy=50.0f;
		PlayerCharacter.TotalEnergy=100.0f;
		PlayerCharacter.SetWeaponCharge((int)WeaponEnum.Viento,0.0f);
		PlayerCharacter.SetWeaponCharge((int)WeaponEnum.Fuego,0.0f);
		PlayerCharacter.SetWeaponCharge((int)WeaponEnum.Trueno,0.0f);
		
		Game.Options.PlayerRotateSpeed=200;
		Game.Options.CameraRotateSpeed=5;
		
		// With the base values above, fast rotation is 200*8 = 1600, rotate max is 300 and rotate
		// min is 100.
		Game.Options.PlayerFastRotateSpeed=Game.Options.PlayerRotateSpeed*8;
		Game.Options.PlayerRotateMaxSpeed=Game.Options.PlayerRotateSpeed*1.5f;
		Game.Options.PlayerRotateMinSpeed=Game.Options.PlayerRotateSpeed*0.5f;
		
		// From the camera base of 5, the max is 7.5 and the min is 2.5.
		Game.Options.CameraRotateMaxSpeed=Game.Options.CameraRotateSpeed*1.5f;
		Game.Options.CameraRotateMinSpeed=Game.Options.CameraRotateSpeed*0.5f;
		
		// From the fast base of 1600, the max is 3200 and the min is 800.
		Game.Options.PlayerFastRotateMaxSpeed=Game.Options.PlayerFastRotateSpeed*2;
		Game.Options.PlayerFastRotateMinSpeed=Game.Options.PlayerFastRotateSpeed*0.5f;
     }
	
	//get texts
	public void InitTexts()
	{
		// Every key is looked up in the current language's section. A change of
		// Game.Options.Language takes effect only when this runs again, as it does inside
		// SetLanguage.
		TEXT_ENERGIA=ReadIni(Game.Options.Language,"T1");
		TEXT_VIENTO=ReadIni(Game.Options.Language,"T2");//V
		TEXT_FUEGO=ReadIni(Game.Options.Language,"T3");//F
		TEXT_TRUENO=ReadIni(Game.Options.Language,"T4");//T
		TEXT_OBJETIVOS=ReadIni(Game.Options.Language,"T35");
		TEXT_CARGANDO=ReadIni(Game.Options.Language,"T36");
		TEXT_OPCIONES=ReadIni(Game.Options.Language,"T37");
		TEXT_ATACANDO_A=ReadIni(Game.Options.Language,"T38");
		TEXT_GOLPEADO=ReadIni(Game.Options.Language,"T39");
		TEXT_DICE=ReadIni(Game.Options.Language,"T40");
		TEXT_AGOTADO=ReadIni(Game.Options.Language,"T41");
		TEXT_AYUDA=ReadIni(Game.Options.Language,"T44");
		TEXT_START=ReadIni(Game.Options.Language,"T45");
		TEXT_RESTART=ReadIni(Game.Options.Language,"T46");
		TEXT_CONTINUE=ReadIni(Game.Options.Language,"T47");
		TEXT_SALIR=ReadIni(Game.Options.Language,"T48");
		TEXT_ALNIVEL1=ReadIni(Game.Options.Language,"T49");
		TEXT_FULLSCREEN=ReadIni(Game.Options.Language,"T58");
		TEXT_MUTE=ReadIni(Game.Options.Language,"T59");
		TEXT_LANGUAGE=ReadIni(Game.Options.Language,"T60");
		
		TEXT_LEVEL_SCORE=ReadIni(Game.Options.Language,"T61");
		TEXT_GAME_SCORE=ReadIni(Game.Options.Language,"T62");
		TEXT_TIME_SCORE=ReadIni(Game.Options.Language,"T63");
		TEXT_KILL_SCORE=ReadIni(Game.Options.Language,"T64");
		TEXT_COLL_SCORE=ReadIni(Game.Options.Language,"T65");
		TEXT_HIGH_SCORES=ReadIni(Game.Options.Language,"T66");
		TEXT_SCORES=ReadIni(Game.Options.Language,"T67");
		TEXT_PLAYER_NAME=ReadIni(Game.Options.Language,"T68");
		TEXT_SAVE_SCORE=ReadIni(Game.Options.Language,"T69");
		
		TEXT_SENSITIVITY=ReadIni(Game.Options.Language,"T70");
		TEXT_CAMERA_SENSITIVITY=ReadIni(Game.Options.Language,"T71");
		
		TEXT_MONEY=ReadIni(Game.Options.Language,"T76");
		TEXT_WRONG_SPELL=ReadIni(Game.Options.Language,"T83");
		
		TEXT_MUSIC=ReadIni(Game.Options.Language,"T86");
		TEXT_RUN_HABILITY=ReadIni(Game.Options.Language,"T87");
		TEXT_SHIELD_HABILITY=ReadIni(Game.Options.Language,"T88");
		TEXT_CONTINUARA=ReadIni(Game.Options.Language,"T89");
		TEXT_MONEY_SCORE=ReadIni(Game.Options.Language,"T90");
	}
	
	//inits the adventure data
	public void InitAdventure()
	{	
		Descripcion=string.Empty; 		
		NumeroActo=Game.CurrentLevel;
		// Leaves out the first two entries of Acts, so with 14 entries TotalActos is 12.
		TotalActos=Acts.Length-2; 
		
		// Localizes before SaveOldValues, so the snapshot holds translated strings.
		// RestoreOldValues runs SetLanguage again in order to match whatever language is current
		// at restore time.
		SetLanguage(Game.Options.Language);
		SaveOldValues();
	}
	
	/// <summary>
	/// Deep-copies every act, objective, dialog array and score into ActsOldValues. A plain array
	/// copy would share the Acto_c and Objetivo_c objects that the objective checks mutate, so the
	/// snapshot would change during play. Every objective needs a non-null HablarConData with
	/// non-null Texto and Audio, and every act needs a non-null PlayerScore, or this throws
	/// NullReferenceException.
	/// </summary>
	public void SaveOldValues()
	{
		//create the array
		 ActsOldValues=new Acto_c[Acts.Length];
		for(int r=0;r<Acts.Length;r++)
		{
			ActsOldValues[r]=new Acto_c();
			ActsOldValues[r].Denominacion=Acts[r].Denominacion;
			ActsOldValues[r].Descripcion=Acts[r].Descripcion;
			ActsOldValues[r].ObjetivoActual=Acts[r].ObjetivoActual;
			ActsOldValues[r].Objetivos=new Objetivo_c[Acts[r].Objetivos.Length];
			for(int j=0;j<Acts[r].Objetivos.Length;j++)
			{
				ActsOldValues[r].Objetivos[j]=new Objetivo_c();
				ActsOldValues[r].Objetivos[j].Cantidad=Acts[r].Objetivos[j].Cantidad;
				ActsOldValues[r].Objetivos[j].Contador=Acts[r].Objetivos[j].Contador;
				ActsOldValues[r].Objetivos[j].Cosa=Acts[r].Objetivos[j].Cosa;
				ActsOldValues[r].Objetivos[j].Cumplido=Acts[r].Objetivos[j].Cumplido;
				ActsOldValues[r].Objetivos[j].Descripcion=Acts[r].Objetivos[j].Descripcion;
				ActsOldValues[r].Objetivos[j].Ejecutor=Acts[r].Objetivos[j].Ejecutor;
				// HablarConData is rebuilt for every objective, whatever its Tipo.
				ActsOldValues[r].Objetivos[j].HablarConData=new Objetivo_c.ObjetivoHablarCon_c();
				ActsOldValues[r].Objetivos[j].HablarConData.Audio=new string[Acts[r].Objetivos[j].HablarConData.Audio.Length];
				for(int u=0;u<Acts[r].Objetivos[j].HablarConData.Audio.Length;u++)
				{
					ActsOldValues[r].Objetivos[j].HablarConData.Audio[u]=Acts[r].Objetivos[j].HablarConData.Audio[u];
				}
				ActsOldValues[r].Objetivos[j].HablarConData.Texto=new string[Acts[r].Objetivos[j].HablarConData.Texto.Length];	
				for(int u=0;u<Acts[r].Objetivos[j].HablarConData.Texto.Length;u++)
				{
					ActsOldValues[r].Objetivos[j].HablarConData.Texto[u]=Acts[r].Objetivos[j].HablarConData.Texto[u];
				}				
				ActsOldValues[r].Objetivos[j].HablarConData.AudioPostMortem=Acts[r].Objetivos[j].HablarConData.AudioPostMortem;
				ActsOldValues[r].Objetivos[j].HablarConData.InvokeAfter=Acts[r].Objetivos[j].HablarConData.InvokeAfter;
				ActsOldValues[r].Objetivos[j].HablarConData.PlayingPostMortem=Acts[r].Objetivos[j].HablarConData.PlayingPostMortem;
				ActsOldValues[r].Objetivos[j].HablarConData.TextoActual=Acts[r].Objetivos[j].HablarConData.TextoActual;
				ActsOldValues[r].Objetivos[j].HablarConData.TextoPostMortem=Acts[r].Objetivos[j].HablarConData.TextoPostMortem;
				ActsOldValues[r].Objetivos[j].Icono=Acts[r].Objetivos[j].Icono;
				ActsOldValues[r].Objetivos[j].MensajePuzzleIncompleto=Acts[r].Objetivos[j].MensajePuzzleIncompleto;
				ActsOldValues[r].Objetivos[j].Puzzle=Acts[r].Objetivos[j].Puzzle;
				ActsOldValues[r].Objetivos[j].ShouldBeRemoved=Acts[r].Objetivos[j].ShouldBeRemoved;
				ActsOldValues[r].Objetivos[j].Tipo=Acts[r].Objetivos[j].Tipo;  
			}
			ActsOldValues[r].ObjetivosCumplidos=Acts[r].ObjetivosCumplidos;
			ActsOldValues[r].Ordinal=Acts[r].Ordinal;
			ActsOldValues[r].PlayerScore=new PlayerScore_c();
			ActsOldValues[r].PlayerScore.saved=Acts[r].PlayerScore.saved;
			ActsOldValues[r].PlayerScore.totalCollect=Acts[r].PlayerScore.totalCollect;
			ActsOldValues[r].PlayerScore.totalKills=Acts[r].PlayerScore.totalKills;
			ActsOldValues[r].PlayerScore.totalMoney=Acts[r].PlayerScore.totalMoney;
			ActsOldValues[r].PlayerScore.totalTime=Acts[r].PlayerScore.totalTime;
			
		}
	}
	/// <summary>
	/// Rebuilds Acts as a fresh deep copy of ActsOldValues. This resets counters, Cumplido flags,
	/// dialog positions and scores to their values at the last SaveOldValues, while the snapshot
	/// itself stays untouched and can be restored again. SaveOldValues must have run first, or
	/// ActsOldValues is null.
	/// </summary>
	public void RestoreOldValues()
	{
		//clear all the properties
		Acts=new Acto_c[ActsOldValues.Length];
		for(int r=0;r<Acts.Length;r++)
		{
			Acts[r]=new Acto_c();
			Acts[r].Denominacion=ActsOldValues[r].Denominacion;
			Acts[r].Descripcion=ActsOldValues[r].Descripcion;
			Acts[r].ObjetivoActual=ActsOldValues[r].ObjetivoActual;
			Acts[r].Objetivos=new Objetivo_c[ActsOldValues[r].Objetivos.Length];
			for(int j=0;j<ActsOldValues[r].Objetivos.Length;j++)
			{
				Acts[r].Objetivos[j]=new Objetivo_c();
				Acts[r].Objetivos[j].Cantidad=ActsOldValues[r].Objetivos[j].Cantidad;
				Acts[r].Objetivos[j].Contador=ActsOldValues[r].Objetivos[j].Contador;
				Acts[r].Objetivos[j].Cosa=ActsOldValues[r].Objetivos[j].Cosa;
				Acts[r].Objetivos[j].Cumplido=ActsOldValues[r].Objetivos[j].Cumplido;
				Acts[r].Objetivos[j].Descripcion=ActsOldValues[r].Objetivos[j].Descripcion;
				Acts[r].Objetivos[j].Ejecutor=ActsOldValues[r].Objetivos[j].Ejecutor;
				Acts[r].Objetivos[j].HablarConData=new Objetivo_c.ObjetivoHablarCon_c();
				Acts[r].Objetivos[j].HablarConData.Audio=new string[ActsOldValues[r].Objetivos[j].HablarConData.Audio.Length];
				Acts[r].Objetivos[j].HablarConData.Texto=new string[ActsOldValues[r].Objetivos[j].HablarConData.Texto.Length];
				for(int u=0;u<ActsOldValues[r].Objetivos[j].HablarConData.Audio.Length;u++)
				{
					Acts[r].Objetivos[j].HablarConData.Audio[u]=ActsOldValues[r].Objetivos[j].HablarConData.Audio[u];
				}
				for(int u=0;u<ActsOldValues[r].Objetivos[j].HablarConData.Texto.Length;u++)
				{
					Acts[r].Objetivos[j].HablarConData.Texto[u]=ActsOldValues[r].Objetivos[j].HablarConData.Texto[u];
				}				
				Acts[r].Objetivos[j].HablarConData.AudioPostMortem=ActsOldValues[r].Objetivos[j].HablarConData.AudioPostMortem;
				Acts[r].Objetivos[j].HablarConData.InvokeAfter=ActsOldValues[r].Objetivos[j].HablarConData.InvokeAfter;
				Acts[r].Objetivos[j].HablarConData.PlayingPostMortem=ActsOldValues[r].Objetivos[j].HablarConData.PlayingPostMortem;
				Acts[r].Objetivos[j].HablarConData.TextoActual=ActsOldValues[r].Objetivos[j].HablarConData.TextoActual;
				Acts[r].Objetivos[j].HablarConData.TextoPostMortem=ActsOldValues[r].Objetivos[j].HablarConData.TextoPostMortem;
				Acts[r].Objetivos[j].Icono=ActsOldValues[r].Objetivos[j].Icono;
				Acts[r].Objetivos[j].MensajePuzzleIncompleto=ActsOldValues[r].Objetivos[j].MensajePuzzleIncompleto;
				Acts[r].Objetivos[j].Puzzle=ActsOldValues[r].Objetivos[j].Puzzle;
				Acts[r].Objetivos[j].ShouldBeRemoved=ActsOldValues[r].Objetivos[j].ShouldBeRemoved;
				Acts[r].Objetivos[j].Tipo=ActsOldValues[r].Objetivos[j].Tipo;  
			}
			Acts[r].ObjetivosCumplidos=ActsOldValues[r].ObjetivosCumplidos;
			Acts[r].Ordinal=ActsOldValues[r].Ordinal;
			Acts[r].PlayerScore=new PlayerScore_c();
			Acts[r].PlayerScore.saved=ActsOldValues[r].PlayerScore.saved;
			Acts[r].PlayerScore.totalCollect=ActsOldValues[r].PlayerScore.totalCollect;
			Acts[r].PlayerScore.totalKills=ActsOldValues[r].PlayerScore.totalKills;
			Acts[r].PlayerScore.totalMoney=ActsOldValues[r].PlayerScore.totalMoney;
			Acts[r].PlayerScore.totalTime=ActsOldValues[r].PlayerScore.totalTime;
		}
		// Writes the localized strings of the current language over the restored ones.
		SetLanguage(Game.Options.Language);
	}

	/// <summary>
	/// Stores the language code, reloads the UI strings, and writes localized names, descriptions,
	/// puzzle messages and dialog lines into the fixed act slots 0–10 and 13. Acts needs at least
	/// 14 entries, each touched act needs enough objectives (seven in act 9), and objective 1 of
	/// acts 6 and 9 needs four Texto and Audio slots. Otherwise an IndexOutOfRangeException stops
	/// it partway through.
	/// </summary>
	public void SetLanguage(string NewLang)
	{ 		
		Game.Options.Language=NewLang;
		InitTexts();
		
		int c=0; 
		//tutorial
		c=0;//
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T6");//denominacion-> "Tutorial"			
		Acts[c].Objetivos[0].Descripcion="";//movement, not really defined
			 
		c=1;//
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T6");
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		
		c=2;
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T13");//autopista
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T10");
		Acts[c].Objetivos[1].MensajePuzzleIncompleto=clsIni.ReadIni(Game.Options.Language,"T11");
		Acts[c].Objetivos[1].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		
		c=3;//libreria
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T22");//concurso de misterio
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T8");
		Acts[c].Objetivos[1].MensajePuzzleIncompleto=clsIni.ReadIni(Game.Options.Language,"T11");
		Acts[c].Objetivos[1].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		
		
		c=4;
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T28");//La ducha escoses
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T9");
		Acts[c].Objetivos[1].MensajePuzzleIncompleto=clsIni.ReadIni(Game.Options.Language,"T11");
		Acts[c].Objetivos[1].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		
		 
		c=5;
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T28");//La ducha escoses
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T20");
		Acts[c].Objetivos[1].MensajePuzzleIncompleto=clsIni.ReadIni(Game.Options.Language,"T11");
		Acts[c].Objetivos[1].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		 
		c=6;//iglesias
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T85");
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T8");
		// Dialog lines for the conversation. ChequearObjetivosDeContacto plays the object named in
		// Audio[0] when this conversation starts.
		Acts[c].Objetivos[1].HablarConData.Texto[0]=clsIni.ReadIni(Game.Options.Language,"T15");
		Acts[c].Objetivos[1].HablarConData.Texto[1]=clsIni.ReadIni(Game.Options.Language,"T16");
		
		Acts[c].Objetivos[1].HablarConData.Texto[2]=clsIni.ReadIni(Game.Options.Language,"T17");
		Acts[c].Objetivos[1].HablarConData.Texto[3]=clsIni.ReadIni(Game.Options.Language,"T18");
		
		// Audio object names are fixed and are not localized; only the text changes with the
		// language.
		Acts[c].Objetivos[1].HablarConData.Audio[0]="Sacerdote61";
		Acts[c].Objetivos[1].HablarConData.Audio[1]="Sacerdote62";
		Acts[c].Objetivos[1].HablarConData.Audio[2]="Sacerdote63";
		Acts[c].Objetivos[1].HablarConData.Audio[3]="Sacerdote64";
		
		// The post-mortem text and audio repeat the last dialog line (T18, Texto[3]) and its sound
		// (Sacerdote64, Audio[3]).
		Acts[c].Objetivos[1].HablarConData.TextoPostMortem=clsIni.ReadIni(Game.Options.Language,"T18");
		Acts[c].Objetivos[1].HablarConData.AudioPostMortem="Sacerdote64";
		Acts[c].Objetivos[1].Descripcion=clsIni.ReadIni(Game.Options.Language,"T19");
		Acts[c].Objetivos[2].MensajePuzzleIncompleto=clsIni.ReadIni(Game.Options.Language,"T11");
		Acts[c].Objetivos[2].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		
		c=7;
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T84");
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T20");
		Acts[c].Objetivos[1].Descripcion=clsIni.ReadIni(Game.Options.Language,"T21");
		Acts[c].Objetivos[2].Descripcion=clsIni.ReadIni(Game.Options.Language,"T10");
		Acts[c].Objetivos[3].MensajePuzzleIncompleto=clsIni.ReadIni(Game.Options.Language,"T11");
		Acts[c].Objetivos[3].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		
		c=8;//ciudad
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T9");
		Acts[c].Objetivos[1].Descripcion=clsIni.ReadIni(Game.Options.Language,"T21");
		Acts[c].Objetivos[2].Descripcion=clsIni.ReadIni(Game.Options.Language,"T20");
		Acts[c].Objetivos[3].Descripcion=clsIni.ReadIni(Game.Options.Language,"T8");
		Acts[c].Objetivos[4].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		Acts[c].Objetivos[4].MensajePuzzleIncompleto=clsIni.ReadIni(Game.Options.Language,"T11");
		
		c=9;//ciudad final
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T8");
		Acts[c].Objetivos[1].HablarConData.Texto[0]=clsIni.ReadIni(Game.Options.Language,"T24");
		
		Acts[c].Objetivos[1].HablarConData.Texto[1]=clsIni.ReadIni(Game.Options.Language,"T25");
		Acts[c].Objetivos[1].HablarConData.Texto[2]=clsIni.ReadIni(Game.Options.Language,"T26");
		Acts[c].Objetivos[1].HablarConData.Texto[3]=clsIni.ReadIni(Game.Options.Language,"T27");
		
		Acts[c].Objetivos[1].HablarConData.Audio[0]="Sacerdote71";
		Acts[c].Objetivos[1].HablarConData.Audio[1]="Sacerdote72";
		Acts[c].Objetivos[1].HablarConData.Audio[2]="Sacerdote73";
		Acts[c].Objetivos[1].HablarConData.Audio[3]="Sacerdote74";
		
		
		// In this act the post-mortem repeats the first line and its sound (T24, Sacerdote71)
		// instead.
		Acts[c].Objetivos[1].HablarConData.TextoPostMortem=clsIni.ReadIni(Game.Options.Language,"T24");
		Acts[c].Objetivos[1].HablarConData.AudioPostMortem="Sacerdote71";
		Acts[c].Objetivos[1].Descripcion=clsIni.ReadIni(Game.Options.Language,"T19");
		Acts[c].Objetivos[2].Descripcion=clsIni.ReadIni(Game.Options.Language,"T21");
		Acts[c].Objetivos[3].Descripcion=clsIni.ReadIni(Game.Options.Language,"T9");
		Acts[c].Objetivos[4].Descripcion=clsIni.ReadIni(Game.Options.Language,"T10");
		Acts[c].Objetivos[5].Descripcion=clsIni.ReadIni(Game.Options.Language,"T20");
		Acts[c].Objetivos[6].Descripcion=clsIni.ReadIni(Game.Options.Language,"T12");
		Acts[c].Objetivos[6].MensajePuzzleIncompleto=clsIni.ReadIni(Game.Options.Language,"T11");
		
		// Acts 8, 9 and 10 keep whatever Denominacion they already hold, and acts 11 and 12 are
		// not touched at all.
		c=10;
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T30");
		
		c=13;//creditos
		Acts[c].Denominacion=clsIni.ReadIni(Game.Options.Language,"T31");
		Acts[c].Descripcion=clsIni.ReadIni(Game.Options.Language,"T32")+"\n\n"; //spaces at the end so it can be animated
		Acts[c].Objetivos[0].Descripcion=clsIni.ReadIni(Game.Options.Language,"T33");
	}
   void UpdateMenuInfo()
   {
   }
	//juego detenido durante las escenas, o escenas continuadas
	public void SetSequenceActive(bool active)
	{
		// Clears held input, so a key or axis held when the sequence starts or ends does not carry
		// over into the next state.
		Input.ResetInputAxes();
		Game.SequenceActive=active;
		
		// The player is told only when a sequence starts, through OnSequenceStart, and only if a
		// TPSPlayerCharacterCS exists. Ending a sequence sends nothing.
		if (active)
		{
			TPSPlayerCharacterCS CurrentPlayer=(TPSPlayerCharacterCS)FindObjectOfType(typeof(TPSPlayerCharacterCS));
			if (CurrentPlayer!=null)
			{
				CurrentPlayer.SendMessage("OnSequenceStart");
			}		
		}
		UpdateInGameActive();
	}
	
	/// <summary>
	/// Closes the menu, then blocks play for Timeout seconds. The order matters:
	/// SetMenuActive(false) recomputes InGameActive, so the false written after it holds until
	/// Invoke calls SetMenuInactive. Game.SequenceActive is not set here.
	/// </summary>
	public void SetSequenceActiveWithTimeout(float Timeout)
	{
		SetMenuActive(false);
		Game.InGameActive=false;
		// Invoke counts scaled time. SetMenuActive(false) has just set Time.timeScale to 1, so a
		// Timeout of 2 ends after 2 seconds unless time is paused again.
		Invoke("SetMenuInactive",Timeout);
	}
	public void SetMenuInactive()
	{
		// Sets InGameActive directly, without checking the other *Active flags.
		Game.InGameActive=true;
	}
   
    //Juego detenido debido al menu
    public void SetMenuActive(bool active)
    {
		// Dropping held input keeps the key that opened or closed the menu from also acting in the
		// game.
		Input.ResetInputAxes();
		Game.MenuActive=active;
		// The sources playing when the menu opens are paused and kept in PausedSounds; only
		// those resume when it closes.
		AudioSource[] sounds=(AudioSource[])FindObjectsOfType(typeof(AudioSource));
		
		//enable or disable ambient music-> OnSequence & OnPause
		if (active)//paused
		{
      		// On opening, the menu camera turns on, the game and door cameras turn off, the cursor
      		// is freed and time freezes. Then every enabled source still playing is paused and
      		// added to PausedSounds.
      		Utilidades.SetMenuCameraActive(true);
      		Utilidades.SetMainCameraActive(false);
      		Utilidades.SetDoorCameraActive(false);
			Screen.lockCursor=false;
			Screen.showCursor=true;
			Time.timeScale=0;
			
			for(int s=0;s<sounds.Length;s++)
			{
				if (sounds[s].enabled && sounds[s].isPlaying)
				{
					sounds[s].Pause();
					PausedSounds.Add(sounds[s]);
				}
			}
			// Menu music starts only with the music option on. If MenuMusic was among the sources
			// just paused, isPlaying is now false, so Play restarts it.
			if (Game.Options.Music)
			{
				MenuMusic.enabled=true;
				if (!MenuMusic.isPlaying)
				{
					MenuMusic.Play();
				}
			}
			// Opening the menu also clears the stats flag.
			Game.StatsActive=false;
      	}
        else
        {
			// On closing, the cameras return to the game view. The cursor is locked only when a
			// camera controller exists and is not in Platform mode; otherwise it stays unlocked
			// but hidden.
			Utilidades.SetMenuCameraActive(false);
			Utilidades.SetMainCameraActive(true);
			TPSCameraControllerCS CurrentCamera=(TPSCameraControllerCS)FindObjectOfType(typeof(TPSCameraControllerCS));
			if (CurrentCamera!=null)
			{
				if (CurrentCamera.Mode!=TPSCameraControllerCS._Modes.Platform)
				{
					Screen.lockCursor=true;
				}
			}
			Screen.showCursor=false;
			Time.timeScale=1;


			// Resumes the sources that were paused and listed, plus any source named
			// "BackgroundMusic" even if it was not paused. That source is skipped while the music
			// option is off. The list is emptied afterwards.
			for(int s=0;s<sounds.Length;s++)
			{
				if (sounds[s].name=="BackgroundMusic" && !Game.Options.Music)
					continue;
				
				if (sounds[s].enabled && (PausedSounds.Contains(sounds[s]) || sounds[s].name=="BackgroundMusic"))
					sounds[s].Play();
			}
			PausedSounds.Clear();
			MenuMusic.enabled=false;
			
			// A scene object named "FadeoutContainer", if present, gets an opaque black texture
			// covering the whole screen before its "FadeinTrick" animation plays.
			GameObject fadeoutContainer=GameObject.Find("FadeoutContainer");
			if (fadeoutContainer!=null)
			{
				GUITexture texFadeout = (GUITexture)fadeoutContainer.GetComponent(typeof(GUITexture));
				texFadeout.color=new Color(0,0,0,1);
				texFadeout.pixelInset=new Rect(0,0,Screen.width, Screen.height);
		    	fadeoutContainer.animation.Play("FadeinTrick");				
			}
        }
        UpdateInGameActive();
    }
    
    /// <summary>
    /// Opening the stats screen freezes time, pauses playing sources into PausedSounds and starts
    /// the menu music. Closing it resumes those sources and then reopens the menu through
    /// SetMenuActive(true).
    /// </summary>
    public void SetStatsActive(bool active)
    {
      	TPSCameraControllerCS CurrentCamera=(TPSCameraControllerCS)FindObjectOfType(typeof(TPSCameraControllerCS));
      	if (CurrentCamera!=null)
      	{
        	if (CurrentCamera.Mode!=TPSCameraControllerCS._Modes.Platform)
        	{
        		// The cursor is locked while the stats are hidden and unlocked while they are
        		// shown. This step is skipped entirely when there is no camera controller or it is
        		// in Platform mode.
        		Screen.lockCursor = !active;        		
        	}
      	}

    	Screen.showCursor=active;      	
		Input.ResetInputAxes();
		
      	Game.StatsActive=active;
      	
	    AudioSource[] sounds=(AudioSource[])FindObjectsOfType(typeof(AudioSource));
   		if (active)
   		{
   			Utilidades.SetMenuCameraActive(true);
      		Utilidades.SetMainCameraActive(false);
      		Utilidades.SetDoorCameraActive(false);
      		//hackish, but i dont wanna add a new call to limpia buttons...
      		GUITimedTextureMorph[] xTextures=(GUITimedTextureMorph[])FindObjectsOfType(typeof(GUITimedTextureMorph));
      		if(xTextures!=null){
      			foreach(GUITimedTextureMorph xTexture in xTextures){
      				xTexture.Reset();
				}
			}
   			// After time freezes, the current act's totalTime is overwritten with the seconds
   			// since the level loaded, for example 95.5 after a minute and a half of play. It
   			// replaces the old value rather than adding to it.
   			Time.timeScale=0;

			for(int s=0;s<sounds.Length;s++)
			{
				if (sounds[s].enabled && sounds[s].isPlaying)
				{
					sounds[s].Pause();
					PausedSounds.Add(sounds[s]);
				}
			}
			
			// Started without checking Game.Options.Music. The mute that SetOptions_Music put on
			// MenuMusic still silences it when music is off.
			MenuMusic.enabled=true;
			if (!MenuMusic.isPlaying)
			{
				MenuMusic.Play();
			}
			
			//recalculo los tiempos. El acto Current
			Acts[NumeroActo].PlayerScore.totalTime=Time.timeSinceLevelLoad; 
   		}
   		else
   		{
			
			Utilidades.SetMainCameraActive(true);
      		Utilidades.SetMenuCameraActive(false);
      		Utilidades.SetDoorCameraActive(false);
			Time.timeScale=1;

			for(int s=0;s<sounds.Length;s++)
			{
				// The sources resumed here are paused and listed again by the SetMenuActive(true)
				// call below, so they stay held until the menu itself closes.
				if (sounds[s].enabled && PausedSounds.Contains(sounds[s]))
				{
					sounds[s].Play();
				}
			}
			PausedSounds.Clear();
			
			MenuMusic.enabled=false;
			
			//show the menu back...
			SetMenuActive(true);
   		}

		UpdateInGameActive();   	
    }
    
    /// <summary>
    /// Opening a dialog shows the cursor and disables the player's TPSPlayerCharacterCS. Closing
    /// re-enables it and locks the cursor unless the camera is in Platform mode. A
    /// TPSPlayerCharacterCS must be in the scene. Time and audio keep running.
    /// </summary>
    public void SetDialogActive(bool active)
    {
      	TPSCameraControllerCS CurrentCamera=(TPSCameraControllerCS)FindObjectOfType(typeof(TPSCameraControllerCS));
      	if (CurrentCamera!=null)
      	{
			if (CurrentCamera.Mode!=TPSCameraControllerCS._Modes.Platform)
        	{
        		Screen.lockCursor = !active;        		
        	}
      		
      	}
	    Screen.showCursor=active;
		Input.ResetInputAxes();
        Game.DialogActive=active;
        
        TPSPlayerCharacterCS CurrentPlayer=(TPSPlayerCharacterCS)FindObjectOfType(typeof(TPSPlayerCharacterCS));
		// Runs on open and on close alike, so both put the player idle and send OnSequenceStart.
		CurrentPlayer.SetIdleState();
		CurrentPlayer.SendMessage("OnSequenceStart");
		CurrentPlayer.enabled=!active;
        UpdateInGameActive();
    }
    
    
    /// <summary>
    /// Only flips the help flag and recomputes InGameActive; time, cursor and audio are unchanged.
    /// </summary>
    public  void SetHelpActive(bool active)
    {
		Input.ResetInputAxes();
          Game.HelpActive=active;
          UpdateInGameActive();
    }
    
     /// <summary>
     /// Works like SetHelpActive, but for the options flag.
     /// </summary>
     public  void SetOptionsActive(bool active)
    {
		Input.ResetInputAxes();
          Game.OptionsActive=active;
          UpdateInGameActive();
    }
    
    /// <summary>
    /// Opening the death screen zeroes energy, freezes time and pauses every enabled source.
    /// Closing it refills energy and reloads the current act's scene.
    /// </summary>
    public  void SetPlayerDeadActive(bool active)
    {
      	TPSCameraControllerCS CurrentCamera=(TPSCameraControllerCS)FindObjectOfType(typeof(TPSCameraControllerCS));
      	if (CurrentCamera!=null)
      	{
        	if (CurrentCamera.Mode!=TPSCameraControllerCS._Modes.Platform)
        	{
        		Screen.lockCursor = !active;        		
        	}
      		
      	}
    	Screen.showCursor=active;      	
      	Game.PlayerDeadActive=active;
      	if (active)
   		{
   			PlayerCharacter.Energy=0;
   			Time.timeScale=0;
   			
   			//Music ON
   			AudioSource[] sounds=(AudioSource[])FindObjectsOfType(typeof(AudioSource));
			
			// These pauses are not added to PausedSounds, so the menu's resume step does not know
			// about them.
			for(int s=0;s<sounds.Length;s++)
			{
				if (sounds[s].enabled)
				{
					sounds[s].Pause();
				}
			}
			if (Game.Options.Music)//just menu music
			{
				MenuMusic.enabled=true;
				if (!MenuMusic.isPlaying)
				{
					MenuMusic.Play();
				}
			}
   		}
   		else
   		{		
   			// The scene name is built from the act index, so NumeroActo 4 loads "Nivel4".
   			string szLoad="Nivel"+NumeroActo.ToString();
   			PlayerCharacter.Energy=PlayerCharacter.TotalEnergy;
   			// Game.PlayerDeadActive is already false here, so the InGameActive recomputed below
   			// can come out true. Acts is not restored here, so objective progress made before the
   			// death carries into the reload.
   			Application.LoadLevel(szLoad);
   			Time.timeScale=1;   		
   			MenuMusic.enabled=false;
   		}
		UpdateInGameActive();   	

    }
    
	//aux function
	void UpdateInGameActive()
	{
		// Any one open screen or running sequence is enough to stop in-game play. For example,
		// with help open and everything else closed, the result is false.
		if(Game.SequenceActive ||  Game.PlayerDeadActive || Game.StatsActive || Game.DialogActive || Game.OptionsActive ||
           Game.HelpActive || Game.MenuActive)
        {
          	Game.InGameActive=false;        
        }
        else
        {
          	Game.InGameActive=true;
        }      		
	}
  

  

   /// <summary>
   /// Receives who made contact (Ejecutor) and the touched node's name. It scans the current act's
   /// objectives for that Ejecutor in order and breaks out after advancing a matching Obtener, IrA
   /// or Matar objective or after starting a HablarCon conversation. It returns true when a counter
   /// advanced or an already finished IrA target was reached. CancelCause is cleared on entry and
   /// gets a puzzle message when an earlier objective blocks. ShouldBeRemoved is only written,
   /// never cleared, so callers must initialize it.
   /// </summary>
   public bool ChequearObjetivosDeContacto(string Ejecutor, string NodeName,ref string CancelCause, ref bool ShouldBeRemoved)
   {
		bool Found=false;
		bool ObjectiveFulfilled=false;
		CancelCause=string.Empty;
	 	for (int c=0;c<Acts[NumeroActo].Objetivos.Length;c++)
	 	{
			//this is only fo sucessfull completitions
			if (Acts[NumeroActo].Objetivos[c].Ejecutor==Ejecutor)
			{
				if (Acts[NumeroActo].Objetivos[c].Tipo==TipoDeObjetivo.Obtener)//the player is touching a Objective cosa and hes supposed to
				{
					// Here and in the other branches, the flag is copied before the name test.
					// When nothing matches, it still ends up holding the value of the last
					// objective examined.
					ShouldBeRemoved=Acts[NumeroActo].Objetivos[c].ShouldBeRemoved;
					if (Acts[NumeroActo].Objetivos[c].Cosa==NodeName)
					{
						Acts[NumeroActo].Objetivos[c].Contador++;
						ObjectiveFulfilled=true;

						// Completion needs Contador to equal Cantidad exactly. With Cantidad 3,
						// the third touch sets Cumplido and bumps ObjetivosCumplidos once; later
						// touches keep counting and still return true, but complete nothing.
						if (Acts[NumeroActo].Objetivos[c].Contador==Acts[NumeroActo].Objetivos[c].Cantidad && Acts[NumeroActo].Objetivos[c].Cumplido==false)
						{
							//an objective compleated successfully
							Acts[NumeroActo].Objetivos[c].Cumplido=true;
							Acts[NumeroActo].ObjetivosCumplidos++;
							UpdateMenuInfo();
						}
						break;
					}
				}
				else if (Acts[NumeroActo].Objetivos[c].Tipo==TipoDeObjetivo.IrA)//player must reach a certain location
				{
					// An unfinished IrA target counts up, while a finished one whose Cosa matches
					// only reports success.
					if (Acts[NumeroActo].Objetivos[c].Cumplido==false)
					{
						ShouldBeRemoved=Acts[NumeroActo].Objetivos[c].ShouldBeRemoved;
						if (Acts[NumeroActo].Objetivos[c].Cosa==NodeName)
						{
							//check this, for puzzles
							if (Acts[NumeroActo].Objetivos[c].Puzzle==true)
							{
								Found=false;
								for(int p=0;p<c;p++)
								{
									if (Acts[NumeroActo].Objetivos[p].Ejecutor==Ejecutor && Acts[NumeroActo].Objetivos[p].Cumplido==false)
									{
										Found=true;
										CancelCause=Acts[NumeroActo].Objetivos[c].MensajePuzzleIncompleto;
										break;
									}
								}
							}
							if (!Found)
							{
								// IrA completes once Contador reaches Cantidad or more, unlike the
								// exact test used for Obtener and Matar.
								Acts[NumeroActo].Objetivos[c].Contador++;
								ObjectiveFulfilled=true;
								
								//at least it must reach min
								if (Acts[NumeroActo].Objetivos[c].Contador>=Acts[NumeroActo].Objetivos[c].Cantidad && Acts[NumeroActo].Objetivos[c].Cumplido==false)
								{
									//an objective compleated successfully
									Acts[NumeroActo].Objetivos[c].Cumplido=true;
									Acts[NumeroActo].ObjetivosCumplidos++;
									UpdateMenuInfo();								
								}
								break;
							}
						}
						
					}
					else if (Acts[NumeroActo].Objetivos[c].Cosa==NodeName)
					{
						ObjectiveFulfilled=true;
					}
				}
				else if (Acts[NumeroActo].Objetivos[c].Tipo==TipoDeObjetivo.HablarCon)
				{
					// This branch starts the conversation, but nothing here sets Cumplido or
					// ObjectiveFulfilled for the HablarCon objective.
					if (Acts[NumeroActo].Objetivos[c].Cosa==NodeName)
					{
						if(Acts[NumeroActo].Objetivos[c].Cumplido==false)
						{
							ShouldBeRemoved=Acts[NumeroActo].Objetivos[c].ShouldBeRemoved;
							if (Acts[NumeroActo].Objetivos[c].Puzzle==true)
							{
								Found=false;
								for(int p=0;p<c;p++)
								{
									if (Acts[NumeroActo].Objetivos[p].Ejecutor==Ejecutor && Acts[NumeroActo].Objetivos[p].Cumplido==false)
									{
										Found=true;
										CancelCause=Acts[NumeroActo].Objetivos[c].MensajePuzzleIncompleto;
										break;
									}
								}
							}
							if (!Found)
							{
								Acts[NumeroActo].ObjetivoActual=c;//no es verdad, tiene que ser completado con el texto
								Acts[NumeroActo].Objetivos[c].HablarConData.TextoActual=0;
								// Looks up a scene object by the name in Audio[0] and plays its
								// AudioSource if both exist. It then opens the dialog, which
								// disables the player component.
								GameObject CurrentSound=GameObject.Find(Acts[NumeroActo].Objetivos[c].HablarConData.Audio[0]);
								if (CurrentSound!=null)
								{
									AudioSource Audio=(AudioSource)CurrentSound.GetComponent(typeof(AudioSource));
									if (Audio!=null)
									{
										Audio.Play();
									}
								}
								SetDialogActive(true);
								UpdateMenuInfo();
								break;
							}
						}
					}
				}
				else if (Acts[NumeroActo].Objetivos[c].Tipo==TipoDeObjetivo.Matar)
				{
					ShouldBeRemoved=Acts[NumeroActo].Objetivos[c].ShouldBeRemoved;
					// Matar matches by substring, so a Cosa of "Orc" matches a node named "Orc
					// (2)".
					if (NodeName.Contains(Acts[NumeroActo].Objetivos[c].Cosa))
					{
						Acts[NumeroActo].Objetivos[c].Contador++;
						ObjectiveFulfilled=true;

						if (Acts[NumeroActo].Objetivos[c].Contador==Acts[NumeroActo].Objetivos[c].Cantidad && Acts[NumeroActo].Objetivos[c].Cumplido==false)
						{
							//an objective compleated successfully
							Acts[NumeroActo].Objetivos[c].Cumplido=true;
							Acts[NumeroActo].ObjetivosCumplidos++;
							UpdateMenuInfo();
						}
						break;
					}
				}
			}
	 	}
	 	
	 	//chequear si la cantidad de objetivos actual es del largo array
	 	if (Acts[NumeroActo].ObjetivosCumplidos==Acts[NumeroActo].Objetivos.Length && Acts[NumeroActo].Objetivos.Length>0)
		{	
			// Fires when every objective of the act is done. The test runs on every call, so later
			// calls keep re-entering the sequence while that holds. An act with no objectives
			// never fires it.
			SetSequenceActive(true);
		}
		
		return(ObjectiveFulfilled);
   }   

    /// <summary>
    /// Counterpart to the contact check that looks only at Matar objectives of this Ejecutor. It
    /// matches Cosa as a substring of NodeName and uses the same exact Contador==Cantidad
    /// completion and the same end-of-act test. CancelCause is never written here, and
    /// UpdateMenuInfo is not called.
    /// </summary>
    public bool ChequearObjetivosDeAccion(string Ejecutor, string NodeName, ref string CancelCause, ref bool ShouldBeRemoved)
    {
		bool ObjectiveFulfilled=false;
    	for (int c=0;c<Acts[NumeroActo].Objetivos.Length;c++)
    	{
			if (Acts[NumeroActo].Objetivos[c].Ejecutor==Ejecutor && Acts[NumeroActo].Objetivos[c].Tipo==TipoDeObjetivo.Matar)
			{
				ShouldBeRemoved=Acts[NumeroActo].Objetivos[c].ShouldBeRemoved;
				if (NodeName.Contains(Acts[NumeroActo].Objetivos[c].Cosa))
				{
					Acts[NumeroActo].Objetivos[c].Contador++;
					ObjectiveFulfilled=true;

					if (Acts[NumeroActo].Objetivos[c].Contador==Acts[NumeroActo].Objetivos[c].Cantidad && Acts[NumeroActo].Objetivos[c].Cumplido==false)
					{
						//an objective compleated successfully
						Acts[NumeroActo].Objetivos[c].Cumplido=true;
						Acts[NumeroActo].ObjetivosCumplidos++;
					}
					break;
				}
			}
    	}
		//Si todos los objetivos estan cumplidos, empieza la secuencia
		if (Acts[NumeroActo].ObjetivosCumplidos==Acts[NumeroActo].Objetivos.Length && Acts[NumeroActo].Objetivos.Length>0)
		{	
			SetSequenceActive(true);
		}		

	  	return(ObjectiveFulfilled);
    }
	

	
	
	/// <summary>
	/// Language is the ini section code: "SP" or "EN" from Start, or whatever code is passed to
	/// SetLanguage. The rotation limits are derived from the base speeds in InitPlayer.
	/// </summary>
	public struct Options_t
	{
		public string Language;
		public bool Mute;
		public bool Music;
		public bool fullscreen;
		
		public float PlayerRotateMaxSpeed;
		public float PlayerRotateMinSpeed;
		
		public float PlayerFastRotateMaxSpeed;
		public float PlayerFastRotateMinSpeed;
		
		public float PlayerRotateSpeed;
		public float PlayerFastRotateSpeed;
		
		public float CameraRotateSpeed;		
		public float CameraRotateMaxSpeed;
		public float CameraRotateMinSpeed;		
	};
	
	/// <summary>
	/// Per-act score. SetStatsActive overwrites totalTime, and SaveOldValues and RestoreOldValues
	/// copy all five fields.
	/// </summary>
	[System.Serializable]
	public class PlayerScore_c
	{
		public float totalTime;
		public int totalKills;
		public int totalCollect; 
		public int totalMoney; 
		public bool saved;
	}; 
	
	[System.Serializable]
	public class Objetivo_c
	{		
		[System.Serializable]
		public class ObjetivoLlevar_c
		{
			public string Cosa;
			public string Destino;
		};
		[System.Serializable]
		public class ObjetivoObtener_c
		{
			public bool Todos;
			public string Cosa;
		};
		[System.Serializable]
		public class ObjetivoSostener_c
		{
			public bool Todos;
			public string Cosa;
		};
		[System.Serializable]
		public class ObjetivoDar_c
		{
			public bool Todos;
			public string Cosa;
			public string aQuien;
		};
		[System.Serializable]
		public class ObjetivoBloquear_c
		{
			public string Bloqueado;
			public string Objetivo;
			public string NoLoEntiendo;
		};
		[System.Serializable]
		public class ObjetivoDefender_c
		{
			public bool Todos;
	        public string Cosa;
	 	};
	 	[System.Serializable]
		public class ObjetivoIrA_c
		{
	    	public bool Todos;
			public string Cosa;
		};
		/// <summary>
		/// Texto and Audio run in parallel, pairing line i with the object named in Audio[i].
		/// TextoActual is reset to 0 when a conversation starts.
		/// </summary>
		[System.Serializable]
		public class ObjetivoHablarCon_c
		{
			public string[] Texto;
			public string[] Audio;
			public int TextoActual;
			public string TextoPostMortem;
			public string AudioPostMortem;
			public bool PlayingPostMortem;
			public string InvokeAfter;		
		};
		
		
		//common for all types
		public TipoDeObjetivo Tipo=TipoDeObjetivo.Obtener;
		public string Descripcion;
		public int Icono;
		public string Ejecutor="Player";	
		/// <summary>
		/// Target count compared with Contador. An exact match completes Obtener and Matar, while
		/// equal or greater completes IrA.
		/// </summary>
		public int Cantidad;		
		/// <summary>
		/// The node name is matched exactly for Obtener, IrA and HablarCon, and as a substring of
		/// the touched node's name for Matar.
		/// </summary>
		public string Cosa;
		
		//type-specific data
		public ObjetivoHablarCon_c HablarConData; 
		
		public bool Puzzle;//is this "anti-forward-only"-> meaning cant start it without finishing the preceding ones first
		public string MensajePuzzleIncompleto;
		public bool Cumplido;//is this task completed?
		public int Contador;
		/// <summary>
		/// Passed back to the caller through the ShouldBeRemoved ref argument of both checks.
		/// </summary>
		public bool ShouldBeRemoved;
	};
	
	/// <summary>
	/// One act of the adventure. When ObjetivosCumplidos reaches Objetivos.Length, the closing
	/// sequence starts. ObjetivoActual is set to a HablarCon objective's index when its
	/// conversation begins.
	/// </summary>
	[System.Serializable]
	public class Acto_c
	{
		public int Ordinal;
		public string Denominacion;
		public string Descripcion;
		public Objetivo_c[] Objetivos;
		public int ObjetivosCumplidos;//number of finished tasks
		public int ObjetivoActual;
		
		public PlayerScore_c PlayerScore;
	};

}
