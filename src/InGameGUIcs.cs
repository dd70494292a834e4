/*
 * Draws the game's immediate-mode GUI on every OnGUI call and sends the player's choices back to
 * the shared CAventura object. OnGUI picks one screen from the game's state flags in a fixed
 * priority: sequence, death, stats, dialog, options, help, then either the in-game HUD or the main
 * menu. Each screen's buttons call setters on that object. Start must run before the first OnGUI
 * call, because every screen reads Aventura. Focusable controls are named through AddControl into
 * GuiControlList, which is rebuilt on each call, and FixedUpdate carries out the pause request
 * that OnGUI raises.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Lists the component under this path in the editor's Add Component menu.
/// </summary>
[AddComponentMenu("Alex/I/In Game GUI C#")]

// Componente C# que dibuja los mens en pantalla:

public class InGameGUIcs : MonoBehaviour
{
	// Skin a utilizar:

	public GUISkin mainmenuSkin;

	// Texturas:

	public Texture2D imgMetersBack;
	/// <summary>
	/// The border and background textures are drawn over or under the animated bars in
	/// ShowInGameGUI. The three inactive weapon textures cover the two weapon slots that are not
	/// selected.
	/// </summary>
	public Texture2D imgMetersEnergyBorder;
	public Texture2D imgMetersMagicBorder;
	public Texture2D imgMoneyBack;
	public Texture2D imgObjectiveBack;
	public Texture2D imgObjectiveGotoArrow;
	public Texture2D imgObjectiveTalkTo;
	public Texture2D imgBossEnergyBackBack;
	public Texture2D imgBossEnergyBack;
	public Texture2D imgBackground;
	public Texture2D imgWeapon1Back;
	public Texture2D imgWeapon2Back;
	public Texture2D imgWeapon3Back;
	public Texture2D imgInactiveWeapon1;
	public Texture2D imgInactiveWeapon2;
	public Texture2D imgInactiveWeapon3;
	public Texture2D imgBossEnergyBorder;
	public Texture2D imgStatsItemBack;
	
	// Texturas animadas:

	public GUIAnimatedItem imgMetersEnergyHighlight;
	/// <summary>
	/// Each highlight is a GUIAnimatedItem. ShowInGameGUI sets its animationPosition width from the
	/// current fraction and restarts its animation with texture.Init(0) whenever the value it shows
	/// changes.
	/// </summary>
	public GUIAnimatedItem imgMetersMagicHighlight;
	public GUIAnimatedItem imgMetersMoneyHighlight;
	public GUIAnimatedItem imgBossEnergy;

	/// <summary>
	/// These are the four panels of the stats screen. Update advances them through OnUpdate while
	/// StatsActive is set, and ShowStatsGUI places, labels and draws them on each call.
	/// </summary>
	public GUITimedTextureMorph imgStats1;
	public GUITimedTextureMorph imgStats2;
	public GUITimedTextureMorph imgStats3;
	public GUITimedTextureMorph imgStats4;

	// Repositorios:

	public GUIAnimatedItem[] iconRepository;
	/// <summary>
	/// DrawFadeingText indexes the icon repository with FadeingText.IconIndex, so any index set
	/// there must be below the repository's length.
	/// </summary>
	public AudioClip[] soundRepository;

	// Cruz mira:

	public Texture2D imgCrossHair;

	// Propiedades:
	
	public float RadarScale = 0.1f;
	/// <summary>
	/// drawBlip multiplies world distance by RadarScale to get radar pixels and skips objects
	/// farther than RadarMaxDist. At the defaults, an object at the 500-unit limit lands 50 pixels
	/// from the player dot, which is half the 100-pixel radar box.
	/// </summary>
	public float RadarMaxDist = 500f;

	// Coleccin que almacena los controles:
	
	private ArrayList GuiControlList = new ArrayList();
		
	/// <summary>
	/// Refers to one of the three weapon icons held by Aventura. It is reassigned only when the
	/// weapon or the screen size changes, so it keeps its last position between calls.
	/// </summary>
	private GUIAnimatedItem imgCurrentWeapon;

	/// <summary>
	/// DrawRadar fills these from the current skin at the start of each call, and drawBlip uses the
	/// item style for every blip.
	/// </summary>
	private GUIStyle RadarItemStyle, RadarBackStyle;

	/// <summary>
	/// Throttles joystick navigation. HandleGuiWithJoystick adds time to InputQueueTimer and moves
	/// focus only once the timer passes InputQueueTimeout, then resets it. With the 0.25 default, a
	/// held stick steps about four times a second.
	/// </summary>
	private float InputQueueTimer;
	private float InputQueueTimeout = 0.25f;
	
	// Personaje jugador:

	public TPSPlayerCharacterCS PlayerInstance;
	
	// Instancia del juego:

	private CAventura Aventura;
	
	// Si tengo que esperar hasta que el nivel termine de cargar:
	
	private bool LevelNotLoadedYet;
	
	// Pgina del Teclado virtual para los puntos de la partida actual:

	private int VirtualKeyboardPage; // 0 = Qwerty, 1 = 123, 2 = #+=
	
	/// <summary>
	/// Holds the tab index already used before the first virtual key. ShowVirtualKeyboard stores it
	/// so HandleGuiWithJoystick can turn a kb control number into a position inside the key grid.
	/// </summary>
	private int VirtualKeyboardStart;
	
	/// <summary>
	/// Chooses between the upper-case and lower-case letter layouts on page 0. The shift key on
	/// each layout flips it.
	/// </summary>
	private bool VirtualKeyboardCaps = true;
	
	/// <summary>
	/// Set from OnGUI by the Pause input or the pause button, and consumed in FixedUpdate, which
	/// opens the menu. While it is set, no second request is taken. The act check on both paths
	/// means the last act never raises it.
	/// </summary>
	private bool ToggleMenu;
	
	// Proporciones de la pantalla original:
	
	public float OriginalScreenWidth = 600f;
	public float OriginalScreenHeight = 450f;
	
	/// <summary>
	/// These hold the last values the HUD drew. Each is compared with the live value on every call,
	/// so a highlight animation restarts only on a change. oldWeapon starts at -1, so the first
	/// in-game call picks and places the weapon icon.
	/// </summary>
	private int oldWeapon = -1;
	private float oldEnergy;
	private float oldCharge;
	private float oldMoney;
	private float oldBossEnergy;
	
	/// <summary>
	/// AdaptToScreenResolution raises this at the start of an OnGUI call and OnGUI clears it at the
	/// end, so only that one call sees it. ShowInGameGUI uses it to move the selected weapon icon
	/// without restarting its animation. oldScreenSize starts at zero, so the first call counts as
	/// a change.
	/// </summary>
	private bool ScreenResolutionChanged;
	private Vector2 oldScreenSize = Vector2.zero;

	/// <summary>
	/// Control names are a prefix plus the running number from AddControl, such as btn1 or kb12.
	/// HandleGuiWithJoystick strips the prefix with Replace and parses the rest, so what remains of
	/// each name must be an integer.
	/// </summary>
	private const string kbPrefix = "kb";
	private const string btnPrefix = "btn";
	
	// Inicializacin:
	
	void Start()
	{
		// Aventura must be set before the first OnGUI call, because every screen and InitGuiRects
		// read it.
		Aventura = Utilidades.GetAventura();
		// Registers the clickable HUD rectangles with Utilidades at start-up.
		// AdaptToScreenResolution repeats this on the first OnGUI call and on every later change
		// of screen size.
		InitGuiRects();
	}

	// Interfaz grfica:

	void OnGUI()
	{		
		// Runs first so the GUI rectangles and ScreenResolutionChanged are current before anything
		// is laid out in this call.
		AdaptToScreenResolution();

		// The skin is applied on every call. Every style name passed to GetStyle below must exist
		// in mainmenuSkin.
		GUI.skin = mainmenuSkin;

		// Para el control del tab:
			
		GuiControlList = new ArrayList();
		
		// Inicio de seqencia:
		
		if (Aventura.Game.SequenceActive)
		{
			// Draws only the two black bars at the top and bottom, with no text or controls.
			ShowSequenceGUI();
		}
		else
		
		// Si el jugador est muerto:
		
		if (Aventura.Game.PlayerDeadActive) 
		{
			ShowPlayerDeadGUI();
		}
		else

		// Puntaje:

		if (Aventura.Game.StatsActive) 
		{
			ShowStatsGUI();
		}
		else
		
		// Si estamos hablando con alguien:
		
		if (Aventura.Game.DialogActive) 
		{
			ShowDialogGUI();
		}
		else
		
		// Si estamos en los Options:
		
		if (Aventura.Game.OptionsActive) 
		{
			ShowOptionsGUI();
		}
		else
		
		// Si estamos en Help:
		
		if (Aventura.Game.HelpActive) 
		{
			ShowHelpGUI();
		}
		else
		
		// Si estamos jugando:
		
		if (!Aventura.Game.MenuActive) 
		{
			// The Pause button is polled here, inside the HUD branch, so it counts only while
			// playing. The request is carried out later in FixedUpdate.
			if (Input.GetButton("Pause") && !ToggleMenu && !LevelNotLoadedYet && Aventura.NumeroActo < Aventura.TotalActos - 1)
			{
				ToggleMenu = true;			
			}				

			// While a switch to the menu after loading is pending, only the loading caption is
			// drawn in place of the HUD.
			if (Utilidades.SetMenuActiveWhenLoadEndsPosted)
			{
				ShowLoadingGUI();
			}
			else
			{
				ShowInGameGUI();

				// The inventory and skills panels are drawn over the HUD only when both the
				// enabled flag and the active flag are set.
				if (Aventura.Game.InventoryEnabled && Aventura.Game.InventoryActive)
				{
					ShowInventoryGUI();
				}

				if (Aventura.Game.SkillsEnabled && Aventura.Game.SkillsActive)
				{
					ShowSkillsGUI();
				}
			}
		}
		else 
		{
			ShowMenuGUI();
		}
		
		// Called on every OnGUI call, whichever screen was drawn.
		Utilidades.ShouldSetMenuOff();
		
		// Clearing the flag at the end limits it to this OnGUI call. Any later call, including
		// another event within the same frame, sees false.
		if (ScreenResolutionChanged)
		{
			ScreenResolutionChanged = false;
		}
	}
	
	/// <summary>
	/// Draws the shared fading caption from Utilidades while it is active, its alpha is
	/// non-negative and its caption is not empty; FixedUpdate lowers the alpha. With movement, the
	/// caption is stamped four times, offset 3 pixels each way, as an outline, then once in the
	/// centre in the inverse colour. Every copy is raised by alpha pixels, so the text drifts down
	/// as it fades. Without movement, it is a single black label near the bottom left.
	/// </summary>
	void DrawFadeingText()
	{
		if (Utilidades.FadeingText.active && Utilidades.FadeingText.alpha >= 0f && Utilidades.FadeingText.Caption != string.Empty)
		{
			if (Utilidades.FadeingText.WithMovement)
			{
				GUIStyle style = new GUIStyle(GUI.skin.GetStyle("RedTitle1"));
				
				float x = Screen.width * 0.5f - 150f;
				float y = Screen.height * 0.5f;
	
				// The outline's grey level and opacity both equal alpha. At alpha 0.5 the outline
				// is mid grey at half opacity.
				style.normal.textColor = new Color(Utilidades.FadeingText.alpha, Utilidades.FadeingText.alpha, Utilidades.FadeingText.alpha, Utilidades.FadeingText.alpha);
					
				GUI.Label(new Rect(x, y + 3f - Utilidades.FadeingText.alpha, 300f, 25f), Utilidades.FadeingText.Caption, style);
				GUI.Label(new Rect(x, y - 3f - Utilidades.FadeingText.alpha, 300f, 25f), Utilidades.FadeingText.Caption, style);
				GUI.Label(new Rect(x - 3f, y - Utilidades.FadeingText.alpha, 300f, 25f), Utilidades.FadeingText.Caption, style);
				GUI.Label(new Rect(x + 3f, y - Utilidades.FadeingText.alpha, 300f, 25f), Utilidades.FadeingText.Caption, style);
				// The centre copy uses the inverse grey at twice the opacity. At alpha 0.5 it is
				// mid grey and fully opaque; at alpha 0.2 it is light grey (0.8) at 0.4 opacity.
				style.normal.textColor = new Color(1 - Utilidades.FadeingText.alpha, 1 - Utilidades.FadeingText.alpha, 1 - Utilidades.FadeingText.alpha, Utilidades.FadeingText.alpha * 2);
				GUI.Label(new Rect(x, y - Utilidades.FadeingText.alpha, 300f, 25f), Utilidades.FadeingText.Caption, style);

				// An IconIndex of -1 means no icon. Otherwise the icon is centred horizontally 35
				// pixels below the caption line, which clears the 25-pixel label plus a 10-pixel
				// gap.
				if (Utilidades.FadeingText.IconIndex > -1)
				{
					iconRepository[Utilidades.FadeingText.IconIndex].animationPosition = new Rect(Screen.width / 2f - iconRepository[Utilidades.FadeingText.IconIndex].animationPosition.width / 2, y + 25f + 10f, iconRepository[Utilidades.FadeingText.IconIndex].animationPosition.width, iconRepository[Utilidades.FadeingText.IconIndex].animationPosition.height);
					GUIAnimated.DrawTexture(iconRepository[Utilidades.FadeingText.IconIndex]);
				}
			}
			else
			{
				// Mostrar el caption:

				GUIStyle style = new GUIStyle(GUI.skin.GetStyle("FadeingText"));
				
				style.normal.textColor = new Color(0f, 0f, 0f, Utilidades.FadeingText.alpha);
				
				GUI.Label(new Rect(106f, Screen.height - 57f, Screen.width - 300f, 25f), Utilidades.FadeingText.Caption, style);
			}
		}
	}
	
	/// <summary>
	/// Draws the high-score caption in white, using the shared FadeingScore alpha, near the bottom
	/// of the screen.
	/// </summary>
	void DrawFadeingScores()
	{
		// Mostrar en pantalla el hiscore:
		
		if (Aventura.highScores.FadeingScore.active && Aventura.highScores.FadeingScore.alpha >= 0f)
		{
			// Mostrar el caption:

			GUIStyle style = new GUIStyle(GUI.skin.GetStyle("FadeingText"));
			
			style.normal.textColor = new Color(1f, 1f, 1f, Aventura.highScores.FadeingScore.alpha);
			
			GUI.Label(new Rect(150f, Screen.height - 30f, Screen.width - 300f, 25), Aventura.highScores.FadeingScore.Caption, style);
		}		
	}
	
	/// <summary>
	/// Ages the fading text at the fixed physics rate; inside FixedUpdate, Time.deltaTime returns
	/// the fixed step. The timer falls by deltaTime times Speed, and alpha falls by the remaining
	/// fraction of DeathTime times Speed. The fade is therefore fastest at the start and slows as
	/// the timer runs down.
	/// </summary>
	void FixedUpdate()
	{
		// Control del fadeing text:

		if (Utilidades.FadeingText.active)
		{
			Utilidades.FadeingText.timer -= Time.deltaTime * Utilidades.FadeingText.Speed;		
			// Example: with DeathTime 5, timer 5 and Speed 0.1, the first step removes about 0.1
			// of alpha. When the timer is halfway down, each step removes about 0.05.
			Utilidades.FadeingText.alpha -= (Utilidades.FadeingText.timer / Utilidades.FadeingText.DeathTime) * Utilidades.FadeingText.Speed;
			
			// Once alpha reaches zero it is clamped and the text is switched off, which also stops
			// DrawFadeingText from drawing it.
			if (Utilidades.FadeingText.alpha <= 0f)
			{
				Utilidades.FadeingText.alpha = 0f;
				Utilidades.FadeingText.active = false;
			}
		}	

		// The pause request is carried out here, outside OnGUI, and cleared at once so it acts a
		// single time. The MenuActive check avoids reopening a menu that is already open.
		if (ToggleMenu)
		{
			ToggleMenu = false;

			if (!Aventura.Game.MenuActive)
			{
				Aventura.SetMenuActive(true);
			}
		}
	}
	
	/// <summary>
	/// Shows the current line of the current act's talk-to objective between two black bars, with a
	/// play button that advances the dialog. Each press moves TextoActual forward. After the last
	/// line it wraps to zero, counts one conversation toward the objective and marks the objective
	/// done when Contador reaches Cantidad. It then invokes an optional named callback and closes
	/// the dialog. On any other press, it stops the previous line's audio and plays the audio for
	/// the new line.
	/// </summary>
	void ShowDialogGUI()
	{
		// Fondo del texto:

		GUI.Box(new Rect(0, 0, Screen.width, 60), string.Empty, GUI.skin.GetStyle("BlackBackground"));
		GUI.Box(new Rect(0, Screen.height - 60, Screen.width, Screen.height), string.Empty, GUI.skin.GetStyle("BlackBackground"));

		// Mostrar mensaje del objetivo actual del acto

		string strObjetivo = "-" + Aventura.Acts[Aventura.NumeroActo].Objetivos[Aventura.Acts[Aventura.NumeroActo].ObjetivoActual].Cosa + ":";
		GUI.Label(new Rect(30, Screen.height - 50, 500, 25),strObjetivo, GUI.skin.GetStyle("NormalText"));

		// Assumes the current objective has HablarConData with at least one line and that
		// TextoActual is inside Texto. The handler below keeps it in range by wrapping it to zero.
		string strMensaje = Aventura.Acts[Aventura.NumeroActo].Objetivos[Aventura.Acts[Aventura.NumeroActo].ObjetivoActual].HablarConData.Texto[Aventura.Acts[Aventura.NumeroActo].Objetivos[Aventura.Acts[Aventura.NumeroActo].ObjetivoActual].HablarConData.TextoActual];
		GUI.Label(new Rect(30, Screen.height - 30, Screen.width - 40, 25), strMensaje, GUI.skin.GetStyle("NormalText"));

		int intTabIndex = 0;
		
		// Registers the play button as btn1 so joystick navigation can focus it.
		AddControl(ref intTabIndex, btnPrefix);
			
		if (GUI.Button(new Rect(Screen.width - 130, Screen.height - 75, 126, 75), string.Empty, GUI.skin.GetStyle("ButtonPlay"))) 
		{	
			// Clears the input axes so other input code does not read this same press again in
			// this frame.
			Input.ResetInputAxes();
			
			int iAct = Aventura.NumeroActo;
			int iObj = Aventura.Acts[iAct].ObjetivoActual;

			// Avanzar a la siguiente leyenda:	
			
			if (!Aventura.Acts[iAct].Objetivos[iObj].Cumplido)
			{
				Aventura.Acts[iAct].Objetivos[iObj].HablarConData.TextoActual++;
				
				// Si leimos todo salir:
				
				if (Aventura.Acts[iAct].Objetivos[iObj].HablarConData.TextoActual == Aventura.Acts[iAct].Objetivos[iObj].HablarConData.Texto.Length)
				{
					// Example with three lines: presses take TextoActual from 0 to 1, 2 and then
					// 3. At 3 it equals Length, so it resets to 0 and the conversation is counted.
					Aventura.Acts[iAct].Objetivos[iObj].HablarConData.TextoActual = 0;
	
					// Contar elemento:
					
					Aventura.Acts[iAct].Objetivos[iObj].Contador ++;
					
					// Verificar si se cumpli el objetivo:
					
					if (Aventura.Acts[iAct].Objetivos[iObj].Contador >= Aventura.Acts[iAct].Objetivos[iObj].Cantidad)
					{
						// ObjetivosCumplidos rises only when the objective first becomes
						// fulfilled, because fulfilled objectives take the else branch below.
						Aventura.Acts[iAct].Objetivos[iObj].Cumplido = true;
						Aventura.Acts[iAct].ObjetivosCumplidos ++;
					}
					
					// Si se llam al script de acto invocar a la funcin apropiada para lo que est hablando:
					
					if (Aventura.Acts[iAct].Objetivos[iObj].HablarConData.InvokeAfter != string.Empty)
					{
						// Invoke calls the named method, with no delay, on the first
						// CustomizableItemsCallbacks found in the scene. If no such component
						// exists, the callback is skipped.
						CustomizableItemsCallbacks script = FindObjectOfType(typeof(CustomizableItemsCallbacks)) as CustomizableItemsCallbacks; 
						if (script != null)
						{
							script.Invoke(Aventura.Acts[iAct].Objetivos[iObj].HablarConData.InvokeAfter, 0.0f);
						}
					}
					
					// Dejar de hablar:
					
					Aventura.SetDialogActive(false);
				}
				else
				{
					// Si lo que todava tengo que leer tiene un audio defino, tocarlo:
					
					int intLeyendaActual = Aventura.Acts[iAct].Objetivos[iObj].HablarConData.TextoActual;
					
					// Me fijo si habia audio en la leyenda anterior y lo paro:
					if (intLeyendaActual > 0 && Aventura.Acts[iAct].Objetivos[iObj].HablarConData.Audio[intLeyendaActual - 1] != string.Empty)
					{
						// Audio holds one GameObject name per line, parallel to Texto, and an
						// empty entry means that line has no audio. The named object is expected
						// to exist in the scene with an AudioSource.
						GameObject goAudio = GameObject.Find(Aventura.Acts[iAct].Objetivos[iObj].HablarConData.Audio[intLeyendaActual - 1]);
						AudioSource source = goAudio.GetComponent(typeof(AudioSource)) as AudioSource; 

						if (source != null)
						{
							source.Stop();
						}	
						
					}
					// The new line's clip starts only after the previous line's clip has been
					// stopped, so two lines do not overlap through this path.
					if (Aventura.Acts[iAct].Objetivos[iObj].HablarConData.Audio[intLeyendaActual] != string.Empty)
					{
						GameObject goAudio = GameObject.Find(Aventura.Acts[iAct].Objetivos[iObj].HablarConData.Audio[intLeyendaActual]);
						AudioSource source = goAudio.GetComponent(typeof(AudioSource)) as AudioSource; 

						if (source != null)
						{
							source.Play();
						}	
					}
				}
			}
			else
			{
				// A dialog whose objective is already fulfilled just closes, and its line index
				// and counter are left as they are.
				Aventura.SetDialogActive(false);
			}
		}
	}
	
	/// <summary>
	/// Draws the same pair of black bars as the dialog and death screens, with nothing else.
	/// </summary>
	void ShowSequenceGUI()
	{
		// Fondo del texto:

		GUI.Box(new Rect(0, 0, Screen.width, 60), string.Empty, GUI.skin.GetStyle("BlackBackground"));
		GUI.Box(new Rect(0, Screen.height - 60, Screen.width, Screen.height), string.Empty, GUI.skin.GetStyle("BlackBackground"));
	}
	
	/// <summary>
	/// Shows two lines of localised text, read by key from the language file, between black bars.
	/// Its play button clears PlayerDeadActive so the next OnGUI call falls through to the next
	/// screen.
	/// </summary>
	void ShowPlayerDeadGUI()
	{
		// Fondo del texto:

		GUI.Box(new Rect(0, 0, Screen.width, 60), string.Empty, GUI.skin.GetStyle("BlackBackground"));
		GUI.Box(new Rect(0, Screen.height - 60, Screen.width, Screen.height), string.Empty, GUI.skin.GetStyle("BlackBackground"));

		// Mostrar mensaje del objetivo actual del acto

		string strObjetivo = Aventura.ReadIni(Aventura.Game.Options.Language, "T42") + "\n" + Aventura.ReadIni(Aventura.Game.Options.Language, "T43");
		// The two lines are joined with a newline, so the label is 100 pixels high to fit both.
		GUI.Label(new Rect(30, 10, 500, 100),strObjetivo, GUI.skin.GetStyle("NormalText"));

		int intTabIndex = 0;
		
		AddControl(ref intTabIndex, btnPrefix);
			
		if (GUI.Button(new Rect(Screen.width - 130, Screen.height - 75, 126, 75), string.Empty, GUI.skin.GetStyle("ButtonPlay"))) 
		{	
			Aventura.SetPlayerDeadActive(false);
		}
	}
	
	/// <summary>
	/// Advances the four stat panels only while the stats screen is up. It fetches the game through
	/// Utilidades instead of the Aventura field.
	/// </summary>
	void Update()
	{	
		if (Utilidades.GetAventura().Game.StatsActive)
		{
			imgStats1.OnUpdate();
			imgStats2.OnUpdate();
			imgStats3.OnUpdate();
			imgStats4.OnUpdate();
		}
	}
	
	/// <summary>
	/// Stats screen for the score act. It shows the logo, the act's name and four panels: elapsed
	/// time, kills, collected items and money. The panels are placed 120 pixels apart from the
	/// screen centre on every call. The play button hides the stats and the menu, then starts the
	/// scene named Nivel plus the current act number.
	/// </summary>
	void ShowStatsGUI()
	{	
		GUI.Box(new Rect(Screen.width / 2f - 208, 12, 416, 97), string.Empty, GUI.skin.GetStyle("MainLogo"));
		GUI.Label(new Rect(Screen.width / 2f - 208, 100, 416, 50), Aventura.Acts[Aventura.ScoreAct].Denominacion, GUI.skin.GetStyle("RedTitle1"));

		imgStats1.DrawPosition = new Rect(Screen.width / 2f - 240, 151, 106, 106);
		imgStats2.DrawPosition = new Rect(Screen.width / 2f - 120, 151, 106, 106);
		imgStats3.DrawPosition = new Rect(Screen.width / 2f, 151, 106, 106);
		imgStats4.DrawPosition = new Rect(Screen.width / 2f + 120, 151, 106, 106);
		
		// Elapsed time is formatted by adding the seconds to DateTime's first day and reading
		// Minute and Second. For 125.7 seconds this gives 2:05. Hours are not shown, so 3725
		// seconds also gives 2:05.
		System.DateTime date = new System.DateTime(1, 1, 1, 0, 0, 0);
		
		date = date.AddSeconds(Time.timeSinceLevelLoad);
		
		string strTiempo = date.Minute + ":" + string.Format("{0:00}", date.Second);
		
		imgStats1.Text = strTiempo;
		imgStats2.Text = Aventura.GlobalScore.totalKills.ToString();
		imgStats3.Text = Aventura.GlobalScore.totalCollect.ToString();
		imgStats4.Text = Aventura.GlobalScore.totalMoney.ToString();
	
		// Dibujar las cuentas:
		
		imgStats1.Draw();
		imgStats2.Draw();
		imgStats3.Draw();
		imgStats4.Draw();

		int intTabIndex = 0;
		
		AddControl(ref intTabIndex, btnPrefix);	

		// Centres the button: x is half the screen width minus half of its 126-pixel width.
		if (GUI.Button(new Rect(Screen.width / 2f - 63, Screen.height - 175, 126, 75), string.Empty, GUI.skin.GetStyle("ButtonPlay")))
		{	
			// Ocultar los stats:

			Aventura.SetStatsActive(false);
			Aventura.SetMenuActive(false);

			// Iniciar nivel actual:

			string strLevel = "Nivel" + Aventura.NumeroActo.ToString();

			// The scene name comes from NumeroActo; act 2 gives Nivel2.
			Utilidades.StartMission(strLevel);
		}
	}
	
	/// <summary>
	/// Draws the playing HUD. It shows a row for each unfinished objective down the top left, the
	/// energy and weapon-charge meters at the bottom right, money at the bottom left, and the three
	/// weapon buttons at the top centre. It adds the boss bar while a boss has energy, the pause
	/// and inventory buttons, the fading caption and a crosshair at the mouse. Clicking a weapon
	/// button sets CurrentWeapon directly. Nothing is drawn unless InGameActive is set.
	/// </summary>
	void ShowInGameGUI()
	{
		// No mostrar el userinterface si el juego no est activo:

		if (!Aventura.Game.InGameActive) 
		{
			return;
		}
		
		//////////////////////////////////// Objetivos actuales:
	
		// El contador de objetivos mostrados:
		
		int iContObjetivos = 0;
		
		// Objective counters use RedNumbers recoloured black. A copy is made so the shared skin
		// style keeps its own colour.
		GUIStyle redStyle = new GUIStyle(GUI.skin.GetStyle("RedNumbers"));
		redStyle.normal.textColor = new Color(0f, 0f, 0f, 1f);

		// Position stays an empty rectangle unless a kill or collect objective is shown while the
		// boss has energy. The boss bar is then drawn beside that objective's row; with several
		// such rows, the last one wins.
		Rect Position;
		Position = new Rect();

		// Recorrer los objetivos del acto actual:
		
		for (int i = 0; i < Aventura.Acts[Aventura.NumeroActo].Objetivos.Length; i++)
		{			
			// Only unfinished objectives get a row, and rows are packed together: the n-th row
			// shown starts at y = 2 + 46n, so the third row (n = 2) is at 94.
			if (!Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Cumplido)
			{
				// Fondo:

				GUI.DrawTexture(new Rect(2, 2 + (46 * iContObjetivos), 107, 46), imgObjectiveBack);

				// Mostrar el icono que corresponda si tiene:

				if (Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Icono >= 0)
				{
					// Icono indexes Aventura.TexRepository, and a negative value means the
					// objective has no icon.
					GUI.DrawTexture(new Rect(10, 9 + (46 * iContObjetivos), 32, 32), Aventura.TexRepository[Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Icono]);
				}

				// Mostrar un cono indicando el caso:
	
				if (Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Tipo == CAventura.TipoDeObjetivo.IrA)
				{
					// A:
					
					GUI.DrawTexture(new Rect(60, 15 + (46 * iContObjetivos), 31, 21), imgObjectiveGotoArrow);
				}
				else if (Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Tipo == CAventura.TipoDeObjetivo.HablarCon)
				{
					// Speak:
					
					GUI.DrawTexture(new Rect(60, 15 + (46 * iContObjetivos), 31, 21), imgObjectiveTalkTo);
				}
				else if (Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Tipo == CAventura.TipoDeObjetivo.Obtener
					  || Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Tipo == CAventura.TipoDeObjetivo.Matar)
				{
					// Mostrar el nmero:

					GUI.Label(new Rect(54, 20 + (46 * iContObjetivos), 43, 19), Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Contador + "/" + Aventura.Acts[Aventura.NumeroActo].Objetivos[i].Cantidad, redStyle);
										
					// Si es el objetivo del boss lo octupo todo:
					
					if (Aventura.BossEnergy.Energy > 0.0f)
					{
						// La barra de energa del boss:

						Position = new Rect(94, 2 + (46 * iContObjetivos), 184, 49);
					}
				}

				// Contar:
				
				iContObjetivos ++;
			}
		}

		// Colocar los meters de energa y magia:			

		float fEnergy = Mathf.Clamp(Aventura.PlayerCharacter.Energy / Aventura.PlayerCharacter.TotalEnergy, 0.0f, 1.0f);
		// Both meters are fractions clamped to 0..1. For example, energy 30 out of 120 gives 0.25,
		// so the energy bar is 131 × 0.25, about 33 pixels wide. The magic bar scales 162 pixels
		// the same way.
		float fMagic = Mathf.Clamp(Aventura.PlayerCharacter.GetWeaponCharge(Aventura.PlayerCharacter.CurrentWeapon) / Aventura.PlayerCharacter.GetWeaponMaxCharge(Aventura.PlayerCharacter.CurrentWeapon), 0.0f, 1.0f);
	
		// Background meters:

		GUI.DrawTexture(new Rect(Screen.width - 246, Screen.height - 92, 249, 91), imgMetersBack);

		// Imagen del player:

		GUI.DrawTexture(new Rect(Screen.width - 79, Screen.height - 78, 69, 68), PlayerInstance.Icon);
				
		// Barra de energa:

		imgMetersEnergyHighlight.animationPosition = new Rect(Screen.width - 211, Screen.height - 52, 131 * fEnergy, 17);

		// The energy highlight restarts from frame 0 whenever energy differs from the previous
		// call, so each hit or heal triggers it once.
		if (oldEnergy != Aventura.PlayerCharacter.Energy)
		{
			imgMetersEnergyHighlight.texture.Init(0);
			oldEnergy = Aventura.PlayerCharacter.Energy;
		}
		
		GUIAnimated.DrawTexture(imgMetersEnergyHighlight);
		// The border is drawn after the bar so it frames the bar; the bar starts 4 pixels inside
		// the border.
		GUI.DrawTexture(new Rect(Screen.width - 215, Screen.height - 52, 135, 21), imgMetersEnergyBorder);
		
		// Barra de energa mgica:

		imgMetersMagicHighlight.animationPosition = new Rect(Screen.width - 207, Screen.height - 29, 162 * fMagic, 21);

		// The charge highlight follows the same rule for the current weapon's charge, so switching
		// to a weapon with a different charge also restarts it.
		if (oldCharge != Aventura.PlayerCharacter.GetWeaponCharge(Aventura.PlayerCharacter.CurrentWeapon))
		{
			imgMetersMagicHighlight.texture.Init(0);
			oldCharge = Aventura.PlayerCharacter.GetWeaponCharge(Aventura.PlayerCharacter.CurrentWeapon);
		}

		GUIAnimated.DrawTexture(imgMetersMagicHighlight);
		GUI.DrawTexture(new Rect(Screen.width - 207, Screen.height - 28, 162, 21), imgMetersMagicBorder);
		
		// Mostrar el dinero:

		GUI.DrawTexture(new Rect(2, Screen.height - 54, 107, 50), imgMoneyBack);
		
		imgMetersMoneyHighlight.animationPosition = new Rect(14, Screen.height - 50, 34, 38);
		
		if (oldMoney != Aventura.GlobalScore.totalMoney)
		{
			imgMetersMoneyHighlight.texture.Init(0);
			oldMoney = Aventura.GlobalScore.totalMoney;
		}
		
		GUIAnimated.DrawTexture(imgMetersMoneyHighlight);
		
		GUIStyle moneyStyle = new GUIStyle(GUI.skin.GetStyle("RedNumbers"));
		
		// The money text darkens as the coin animation plays. At frame 0 it is white; at frame 10
		// it is grey 0.5 with blue 0.25; at frame 20 it is black.
		float grayLevel = 1 - (imgMetersMoneyHighlight.texture.curFrame / 20f);
		
		moneyStyle.normal.textColor = new Color(grayLevel, grayLevel, grayLevel / 2, 1f);
		
		GUI.Label(new Rect(0, Screen.height - 35, 160f, 19), Aventura.GlobalScore.totalMoney.ToString(), moneyStyle);
		
		// Si el jefe de la planta tambin est vivo recorrer la izquierda para que no se aplaste
		
		float fAddWeapons = 0.0f;
		
		// When a boss is alive and the screen is exactly 600 wide, the weapon row shifts 84 pixels
		// right. InitGuiRects applies the same shift so the click rectangles match the drawn
		// buttons.
		if (Aventura.BossEnergy.Energy > 0.0f && Screen.width == 600f)
		{
			fAddWeapons = 84;
		}
		
		// Imagen de las armas con sus botones:

		float btnSize = 58;
		// middle is the left edge of the centre button, and the buttons sit at middle - 60, middle
		// and middle + 60, each 58 wide with 2-pixel gaps. On a 600-wide screen without the boss
		// shift, middle is 271.
		float middle = fAddWeapons + Screen.width / 2f - btnSize / 2;

		if (GUI.Button(new Rect(middle - 60, 2, btnSize, btnSize), string.Empty, GUI.skin.GetStyle("ButtonWeapon1")))
		{
			Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Viento;
		}

		if (GUI.Button(new Rect(middle, 2, btnSize, btnSize), string.Empty, GUI.skin.GetStyle("ButtonWeapon2")))
		{
			Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Fuego;
		}

		if (GUI.Button(new Rect(middle + 60, 2, btnSize, btnSize), string.Empty, GUI.skin.GetStyle("ButtonWeapon3")))
		{
			Aventura.PlayerCharacter.CurrentWeapon = (int)WeaponEnum.Trueno;
		}
		
		// The selected-weapon icon is chosen and placed only when the weapon changes or the screen
		// size changed in this call. On a resize alone the icon is moved, but oldWeapon is kept
		// and the animation is not restarted.
		if (oldWeapon != Aventura.PlayerCharacter.CurrentWeapon || ScreenResolutionChanged)
		{
			switch ((WeaponEnum)Aventura.PlayerCharacter.CurrentWeapon)
			{
				case WeaponEnum.Viento:
					imgCurrentWeapon = Aventura.VientoIcon;
					imgCurrentWeapon.animationPosition = new Rect(middle - 60, 2, btnSize, btnSize);
				break;
				case WeaponEnum.Fuego:
					imgCurrentWeapon = Aventura.FuegoIcon;
					imgCurrentWeapon.animationPosition = new Rect(middle, 2, btnSize, btnSize);
				break;
				case WeaponEnum.Trueno:
					imgCurrentWeapon = Aventura.TruenoIcon;
					imgCurrentWeapon.animationPosition = new Rect(middle + 60, 2, btnSize, btnSize);
				break;
				default:
				break;
			}
			
			if (!ScreenResolutionChanged)
			{
				// The animation restarts and the weapon is recorded only for a real weapon change,
				// not for a resize.
				imgCurrentWeapon.texture.Init(0);
				oldWeapon = Aventura.PlayerCharacter.CurrentWeapon;
			}
		}

		// The two unselected weapon slots are covered with their inactive textures, and the
		// selected slot gets the animated icon drawn next.
		switch ((WeaponEnum)Aventura.PlayerCharacter.CurrentWeapon)
		{
			case WeaponEnum.Viento:
				GUI.DrawTexture(new Rect(middle, 2, btnSize, btnSize), imgInactiveWeapon2);
				GUI.DrawTexture(new Rect(middle + 60, 2, btnSize, btnSize), imgInactiveWeapon3);
			break;
			case WeaponEnum.Fuego:
				GUI.DrawTexture(new Rect(middle - 60, 2, btnSize, btnSize), imgInactiveWeapon1);
				GUI.DrawTexture(new Rect(middle + 60, 2, btnSize, btnSize), imgInactiveWeapon3);
			break;
			case WeaponEnum.Trueno:
				GUI.DrawTexture(new Rect(middle - 60, 2, btnSize, btnSize), imgInactiveWeapon1);
				GUI.DrawTexture(new Rect(middle, 2, btnSize, btnSize), imgInactiveWeapon2);
			break;
			default:
				break;
		}
				
		// Asignar posicin a la imagen animada del arma seleccionada con su border:
		
		GUIAnimated.DrawTexture(imgCurrentWeapon);
		
		///////////////////////// La barra de energa del boss final:

		if (Aventura.BossEnergy.Energy > 0.0f)
		{
			// The bar width is 147 pixels times this fraction, without clamping; 600 energy out of
			// 1000 gives about 88 pixels.
			float fBossEnergy = Aventura.BossEnergy.Energy / Aventura.BossEnergy.TotalEnergy;

			// The boss bar is built in layers: back plate, animated fill, front plate and then the
			// border, with each later layer drawn on top.
			GUI.DrawTexture(Position, imgBossEnergyBackBack);

			imgBossEnergy.animationPosition = new Rect(Position.xMin + 19, Position.yMin + 14, 147 * fBossEnergy, 24);

			if (oldBossEnergy != Aventura.BossEnergy.Energy)
			{
				imgBossEnergy.texture.Init(0);
				oldBossEnergy = Aventura.BossEnergy.Energy;
			}

			// Dibujar la energia y luego su borde

			GUIAnimated.DrawTexture(imgBossEnergy);

			GUI.DrawTexture(Position, imgBossEnergyBack);
			GUI.DrawTexture(new Rect(Position.xMin + 13, Position.yMin + 10, 158, 30), imgBossEnergyBorder);			
		}

		// Botn de pausa:

		Rect recPauseButton = new Rect(Screen.width - 60, 110, 58, 58);

		// Follows the same rules as the Pause input in OnGUI: the click is ignored while a request
		// is pending, while the level is still loading and in the last act.
		if (GUI.Button(recPauseButton, string.Empty, GUI.skin.GetStyle("ButtonPause")) && 
		    !ToggleMenu && !LevelNotLoadedYet && Aventura.NumeroActo < Aventura.TotalActos - 1)   
		{
			ToggleMenu = true;			
		}
				
		if (Aventura.Game.InventoryEnabled)
		{
			// Botn de inventario:

			recPauseButton = new Rect(Screen.width - 60, 174, 58, 58);

			if (GUI.Button(recPauseButton, string.Empty, GUI.skin.GetStyle("ButtonInventory")))   
			{
			}	
		}
		
		// Mostrar el texto de transicin:
		
		DrawFadeingText();

		// Cruz mira:

		GUI.DrawTexture(new Rect(Input.mousePosition.x - 7f, Screen.height - Input.mousePosition.y - 8f, 16f, 16f), imgCrossHair);
	}
	
	/// <summary>
	/// Options screen built with GUILayout: a language toolbar, mute and music toggles, and sliders
	/// for player and camera rotation speed, followed by a play button. Each control is registered
	/// with AddControl so it can take focus. While a control has focus, the horizontal axis changes
	/// its value, so a joystick can edit every option. New values are written to Aventura only when
	/// they differ from the stored ones.
	/// </summary>
	void ShowOptionsGUI()
	{
		// Focus is read once at the start, so every row compares against the same control name
		// during this call.
		string focusedName = GUI.GetNameOfFocusedControl();

		// El contador de tabindex:
		
		int intTabIndex = 0;
		
		GUILayout.BeginArea(new Rect(20, 20, Screen.width - 40, Screen.height - 50));
			
		// Usar cualquier otro eje para el control del focus

		float fAxisX = Input.GetAxis("Horizontal");

		// Opciones:
		
		GUILayout.Label(Aventura.TEXT_OPCIONES, GUI.skin.GetStyle("RedTitle1"));

			// Lenguaje:
		
			GUILayout.BeginHorizontal();

				// Ttulo:
			
				int iSelectedLanguage = Aventura.Game.Options.Language == "SP" ? 1 : 0;
			
				string[] LanguageOpt = new string[]{ "English", "Spanish" };
			
				// The label is highlighted when the next control to be registered has focus, that
				// is btn plus intTabIndex + 1. With intTabIndex at 0, that is btn1, the language
				// toolbar.
				GUILayout.Label("     " + Aventura.TEXT_LANGUAGE, GUI.skin.GetStyle(focusedName == btnPrefix + (intTabIndex + 1).ToString() ? "SelectedToolbar" : "UnselectedLabel"));

				AddControl(ref intTabIndex, btnPrefix);
			
				iSelectedLanguage = GUILayout.Toolbar(iSelectedLanguage, LanguageOpt, GUI.skin.GetStyle("Toggle"));
			
				// Si es el control con foco:
			
				if (focusedName == btnPrefix + intTabIndex.ToString() && fAxisX != 0.0f)
				{
					// Bajar:
					
					if (fAxisX < 0.0f)
					{
						// Left selects English (0) and right selects Spanish (1), matching the
						// order of LanguageOpt.
						iSelectedLanguage = 0;
					}
					else if (fAxisX > 0.0f)
					{
						iSelectedLanguage = 1;
					}
					
					// Resetting the axes stops the same stick push from changing this or another
					// option again in this frame.
					Input.ResetInputAxes();
				}
			
				// The language codes are EN and SP, and SetLanguage is called only for a real
				// change.
				if (iSelectedLanguage == 0 && Aventura.Game.Options.Language == "SP")
				{
					Aventura.SetLanguage("EN");
				}
			
				else if (iSelectedLanguage == 1 && Aventura.Game.Options.Language == "EN")
				{
					Aventura.SetLanguage("SP");
				}
		
			GUILayout.EndHorizontal();
		
			// Sonido:

			GUILayout.BeginHorizontal();
		
				AddControl(ref intTabIndex, btnPrefix);
		
				bool bMute = GUILayout.Toggle(Aventura.Game.Options.Mute, Aventura.TEXT_MUTE);
				
				// Si es el control con foco:
				
				if (focusedName == btnPrefix + intTabIndex.ToString() && fAxisX != 0.0f)
				{
					Input.ResetInputAxes();

					// Any sideways push on a focused toggle flips it once. The axis reset keeps
					// the same push from being read again in this frame.
					bMute = !bMute;
				}
				
				if (bMute != Aventura.Game.Options.Mute)
				{
					Aventura.SetOptions_Mute(bMute);
				}

				// Msica:

				AddControl(ref intTabIndex, btnPrefix);

				bool bMusic = GUILayout.Toggle(Aventura.Game.Options.Music, Aventura.TEXT_MUSIC);
			
				// Si es el control con foco:
			
				if (focusedName == btnPrefix + intTabIndex.ToString() && fAxisX != 0.0f)
				{
					Input.ResetInputAxes();

					bMusic = !bMusic;
				}
				
				if (bMusic != Aventura.Game.Options.Music)
				{
					Aventura.SetOptions_Music(bMusic);
				}

			GUILayout.EndHorizontal();
			
			// Velocidad:

			GUILayout.BeginHorizontal();
		
				GUILayout.Label("     " + Aventura.TEXT_SENSITIVITY, GUI.skin.GetStyle(focusedName == btnPrefix + (intTabIndex + 1).ToString() ? "SelectedToolbar" : "UnselectedLabel"));

				GUIStyle sliderStyle = new GUIStyle(GUI.skin.GetStyle("horizontalslider"));

				GUIStyle thumbStyle = new GUIStyle(GUI.skin.GetStyle("horizontalsliderthumb"));

				thumbStyle.stretchWidth = true;

				AddControl(ref intTabIndex, btnPrefix);
				
				float fSensitivity = GUILayout.HorizontalSlider(Aventura.Game.Options.PlayerRotateSpeed, Aventura.Game.Options.PlayerRotateMinSpeed, Aventura.Game.Options.PlayerRotateMaxSpeed, sliderStyle, thumbStyle);

				// Si es el control con foco:
			
				if (focusedName == btnPrefix + intTabIndex.ToString() && fAxisX != 0.0f)
				{
					// Bajar:
					
					if (fAxisX < 0.0f)
					{
						// The stick steps player speed by 1 and clamps it to the option's minimum
						// and maximum; the slider itself already keeps mouse changes in range.
						fSensitivity -= 1;
					}
					else if (fAxisX > 0.0f)
					{
						fSensitivity += 1;
					}

					if (fSensitivity < Aventura.Game.Options.PlayerRotateMinSpeed)
					{
						fSensitivity = Aventura.Game.Options.PlayerRotateMinSpeed;
					}
					
					if (fSensitivity > Aventura.Game.Options.PlayerRotateMaxSpeed)
					{
						fSensitivity = Aventura.Game.Options.PlayerRotateMaxSpeed;
					}
					
					Input.ResetInputAxes();
				}
	
				if (fSensitivity != Aventura.Game.Options.PlayerRotateSpeed)
				{
					Aventura.Game.Options.PlayerRotateSpeed = fSensitivity;
					// Fast rotation is kept at eight times the normal speed, so a speed of 3 gives
					// 24.
					Aventura.Game.Options.PlayerFastRotateSpeed = Aventura.Game.Options.PlayerRotateSpeed * 8;
				}

			GUILayout.EndHorizontal();	

			// Sensibilidad de la vista:
		
			GUILayout.BeginHorizontal();
		
				GUILayout.Label("     " + Aventura.TEXT_CAMERA_SENSITIVITY, GUI.skin.GetStyle(focusedName == btnPrefix + (intTabIndex + 1).ToString() ? "SelectedToolbar" : "UnselectedLabel"));

				GUIStyle cameraSliderStyle = new GUIStyle(GUI.skin.GetStyle("horizontalslider"));

				GUIStyle cameraThumbStyle = new GUIStyle(GUI.skin.GetStyle("horizontalsliderthumb"));

				cameraThumbStyle.stretchWidth = true;

				AddControl(ref intTabIndex, btnPrefix);
			
				float fCameraSensitivity = GUILayout.HorizontalSlider(Aventura.Game.Options.CameraRotateSpeed, Aventura.Game.Options.CameraRotateMinSpeed, Aventura.Game.Options.CameraRotateMaxSpeed, cameraSliderStyle, cameraThumbStyle);
			
				// Si es el control con foco:
			
				if (focusedName == btnPrefix + intTabIndex.ToString() && fAxisX != 0.0f)
				{
					// Bajar:
					
					if (fAxisX < 0.0f)
					{
						// Camera speed uses a finer step of 0.1, with the same clamping.
						fCameraSensitivity -= 0.1f;
					}
					else if (fAxisX > 0.0f)
					{
						fCameraSensitivity += 0.1f;
					}
					
					if (fCameraSensitivity < Aventura.Game.Options.CameraRotateMinSpeed)
					{
						fCameraSensitivity = Aventura.Game.Options.CameraRotateMinSpeed;
					}
					
					if (fCameraSensitivity > Aventura.Game.Options.CameraRotateMaxSpeed)
					{
						fCameraSensitivity = Aventura.Game.Options.CameraRotateMaxSpeed;
					}
					
					Input.ResetInputAxes();
				}
				
				if (fCameraSensitivity != Aventura.Game.Options.CameraRotateSpeed)
				{
					Aventura.Game.Options.CameraRotateSpeed = fCameraSensitivity;
				}

			GUILayout.EndHorizontal();

		//////////////////////////////////

		GUILayout.EndArea();

		// Botn de play:
		
		AddControl(ref intTabIndex, btnPrefix);

		float btnPlayX = Screen.width - 130;
		float btnPlayY = Screen.height - 75;
			
		// The play button also fires while it merely has focus, so moving focus onto it closes the
		// options screen in that same call.
		if (GUI.Button(new Rect(btnPlayX, btnPlayY, 126, 75), string.Empty, GUI.skin.GetStyle("ButtonPlay")) || focusedName == btnPrefix + intTabIndex.ToString()) 
		{
			// Remitir a los otros casos de uso:
		
			Aventura.SetOptionsActive(false);
		}
	}
	
	/// <summary>
	/// Shows only the loading caption, in a strip at the bottom of the screen.
	/// </summary>
	void ShowLoadingGUI()
	{
		GUILayout.BeginArea(new Rect(20, Screen.height - 100, Screen.width - 40, 100));

		GUILayout.Label(Aventura.TEXT_CARGANDO, GUI.skin.GetStyle("WhiteTitle"));

		GUILayout.EndArea();	
	}
	
	/// <summary>
	/// Help screen: joins eight localised lines under the help title and shows a play button that
	/// clears HelpActive.
	/// </summary>
	void ShowHelpGUI()
	{		
		string strHelp = string.Empty;

		// The loop reads keys T50 through T57 in order and puts each entry on its own line.
		for (int i = 50; i < 58; i ++)
		{
			strHelp += Aventura.ReadIni(Aventura.Game.Options.Language, "T" + i.ToString()) + "\n";
		}

		GUILayout.BeginArea(new Rect(20, 20, Screen.width - 40, Screen.height - 50));
			
		GUILayout.Label(Aventura.TEXT_AYUDA, GUI.skin.GetStyle("RedTitle1"));

		GUILayout.Label(strHelp, GUI.skin.GetStyle("NormalText"));
	
		GUILayout.EndArea();
				
		// El contador de tabindex:
		
		int intTabIndex = 0;
		
		// The play button is registered as btn1, the only focusable control on this screen.
		AddControl(ref intTabIndex, btnPrefix);
		
		float btnPlayX = Screen.width - 130;
		float btnPlayY = Screen.height - 75;
		
		if (GUI.Button(new Rect(btnPlayX, btnPlayY, 126, 75), string.Empty, GUI.skin.GetStyle("ButtonPlay"))) 
		{
			// Ocultar help:
			
			Aventura.SetHelpActive(false);
		}		
	}
	
	/// <summary>
	/// Main menu: the logo, a rotating high-score table and the version label. Before the last act
	/// it adds play, options and help buttons; in the last act it shows the final score summary,
	/// name entry and a virtual keyboard instead. The method also runs the high-score fade itself,
	/// so the table cycles through time, kills, collect and money. Starting a new game is deferred
	/// until all layout areas are closed.
	/// </summary>
	void ShowMenuGUI()
	{
		bool bStartNewGame = false;

		// El contador de tabindex:

		int intTabIndex = 0;

		// Controles del banner:
	
		GUI.Box(new Rect(0, 0, 416, 97), string.Empty, GUI.skin.GetStyle("MainLogo"));
	
		// Hi Score:
	
		GUI.Box(new Rect(5, 71, 286, 358), string.Empty, GUI.skin.GetStyle("HighScoresBackground"));

		// Dibujar la etiqueta de la versin:
		
		GUI.Label(new Rect(10, Screen.height - 30, 120, 20), "Version " + Aventura.Game.Version, GUI.skin.GetStyle("NormalText"));
		
		// Dibujar las etiquetas de los puntajes:
					
		GUILayout.BeginArea(new Rect(47, 108, 200, 270));

		// HighScoreString holds one entry per line, separated by newlines, each with three
		// tab-separated fields. Lines without exactly three fields are skipped.
		if (Aventura.highScores.HighScoreString != string.Empty)
		{	
			string[] strTrozos = Aventura.highScores.HighScoreString.Split(new char[]{"\n"[0]});
				
			// The table is drawn only while the fade alpha is non-negative, in black text at that
			// alpha.
			if (strTrozos.Length > 0 && Aventura.highScores.FadeingScore.alpha >= 0)
			{
				GUIStyle styleTransLeft = new GUIStyle(GUI.skin.GetStyle("TransSmallTextLeft"));
				GUIStyle styleTransRight = new GUIStyle(GUI.skin.GetStyle("TransSmallTextRight"));
					
				styleTransLeft.normal.textColor = new Color(0.0f, 0.0f, 0.0f, Aventura.highScores.FadeingScore.alpha);
				styleTransRight.normal.textColor = new Color(0.0f, 0.0f, 0.0f, Aventura.highScores.FadeingScore.alpha);
				
				styleTransLeft.alignment = TextAnchor.MiddleLeft;
				
				// If parsing fails, for example on a non-numeric time field, the rest of the table
				// is not drawn in this call. The layout area is still closed after the try block.
				try
				{					
					GUILayout.Label("\n" + Aventura.TEXT_HIGH_SCORES + ":   " + Aventura.highScores.FadeingScore.Caption, styleTransLeft);
					
					for (int i = 0; i < strTrozos.Length; i ++)
					{
						string[] strAux = strTrozos[i].Split(new char[]{"\t"[0]});
			
						if (strAux.Length == 3)	
						{
							GUILayout.BeginHorizontal();
							
							GUILayout.Label(strAux[0] + "  " + strAux[1], styleTransLeft);
			
							if (Aventura.highScores.guiScoreType == HighScores.ScoreType.stTime)
							{
								System.DateTime date = new System.DateTime(1, 1, 1, 0, 0, 0);
								// For time scores the third field is whole seconds, shown as
								// minutes and two-digit seconds; 95 becomes 1:35.
								date = date.AddSeconds(int.Parse(strAux[2]));
						
								GUILayout.Label(date.Minute + ":" + string.Format("{0:00}", date.Second), styleTransRight);
							}
							else
							{
								GUILayout.Label(strAux[2], styleTransRight);
							}

							GUILayout.EndHorizontal();
						}
					}
				}
				catch
				{
				}	
			}
		}
		
		GUILayout.EndArea();

		// Cambiar el modo en que se muestran los puntajes al jugador

		Aventura.highScores.FadeingScore.Speed = 0.005f;
			
		// Control del fadeing text:
			
		Aventura.highScores.FadeingScore.timer -= Time.deltaTime * Aventura.highScores.FadeingScore.Speed;		
		// Uses the same fade formula as FixedUpdate, but with a fixed speed of 0.005 and applied
		// on every OnGUI call, which can happen more than once per frame.
		Aventura.highScores.FadeingScore.alpha -= (Aventura.highScores.FadeingScore.timer / Aventura.highScores.FadeingScore.DeathTime) * Aventura.highScores.FadeingScore.Speed;
			
		if (Aventura.highScores.FadeingScore.alpha <= 0f)
		{
			// When the fade ends, alpha restarts at 3. Colour alpha above 1 draws fully opaque, so
			// the table stays solid for a while before it visibly fades. The timer and DeathTime
			// restart at 5000.
			Aventura.highScores.FadeingScore.alpha = 3f;
			
			float fInitialTime = 5000f;
			
			Aventura.highScores.FadeingScore.timer = fInitialTime;
			Aventura.highScores.FadeingScore.DeathTime = fInitialTime;
		
			// Pasar al prximo modo:
			
			switch (Aventura.highScores.guiScoreType)
			{
				// The table cycles time, kills, collect, money and back to time. Each step swaps
				// the table text and its lower-case caption together.
				case HighScores.ScoreType.stTime:
					Aventura.highScores.guiScoreType = HighScores.ScoreType.stKills;
					Aventura.highScores.HighScoreString = Aventura.highScores.KillsHighScore;
					Aventura.highScores.FadeingScore.Caption = Aventura.TEXT_KILL_SCORE.ToLower();
				break;
				case HighScores.ScoreType.stKills:
					Aventura.highScores.guiScoreType = HighScores.ScoreType.stCollect;
					Aventura.highScores.HighScoreString = Aventura.highScores.CollectHighScore;
					Aventura.highScores.FadeingScore.Caption = Aventura.TEXT_COLL_SCORE.ToLower();
				break;
				case HighScores.ScoreType.stCollect:
					Aventura.highScores.guiScoreType = HighScores.ScoreType.stMoney;
					Aventura.highScores.HighScoreString = Aventura.highScores.MoneyHighScore;
					Aventura.highScores.FadeingScore.Caption = Aventura.TEXT_MONEY_SCORE.ToLower();
				break;
				case HighScores.ScoreType.stMoney:
					Aventura.highScores.guiScoreType = HighScores.ScoreType.stTime;
					Aventura.highScores.HighScoreString = Aventura.highScores.TimeHighScore;
					Aventura.highScores.FadeingScore.Caption = Aventura.TEXT_TIME_SCORE.ToLower();
				break;
			}
		}
			
		// Botones de comenzar / continuar y opciones:

		// Nombre del nivel actual
		
		string strLevel = "Nivel" + Aventura.NumeroActo.ToString();

		// Si hay ms de un acto tambin poder continuar:
		
		Rect recPos = new Rect(285, 139, 126, 75);
				
		// Before the last act the menu offers play, options and help buttons; the last act shows
		// the score summary in their place.
		if (Aventura.NumeroActo < Aventura.TotalActos - 1)
		{
			// Botn para jugar directamente:

			if (GameObject.Find(strLevel))
			{
				// Ya se carg:
				
				LevelNotLoadedYet = false;

				// A scene object named after the level means it is loaded. Play then resumes the
				// running level, and the column starts 35 pixels higher. Otherwise play starts
				// loading the level.
				AddControl(ref intTabIndex, btnPrefix);

				recPos.y -= 35;
								
				if (GUI.Button(recPos, string.Empty, GUI.skin.GetStyle("ButtonPlay"))) 
				{
					// Reanudar nivel actual:
					
					Aventura.SetMenuActive(false);
					
					// Resuming restores normal time flow with a timeScale of 1.
					Time.timeScale = 1;				
				}
			}
			else
			{
				// Seguir cargando:

				LevelNotLoadedYet = true;
				
				AddControl(ref intTabIndex, btnPrefix);

				// The start is only flagged here; it runs at the end of the method, after every
				// open layout area is closed.
				if (GUI.Button(recPos, string.Empty, GUI.skin.GetStyle("ButtonPlay"))) 
				{
					bStartNewGame = true;
				}
			}

			// Botn de Options:
						
			AddControl(ref intTabIndex, btnPrefix);

			// Each following button sits 75 pixels lower, the height of one button.
			recPos.y += 75;
			
			if (GUI.Button(recPos, string.Empty, GUI.skin.GetStyle("ButtonOptions"))) 
			{
				Aventura.SetOptionsActive(true);
			}			

			// Mostrar ayuda:
			
			AddControl(ref intTabIndex, btnPrefix);

			recPos.y += 75;
			
			if (GUI.Button(recPos, string.Empty, GUI.skin.GetStyle("ButtonHelp"))) 
			{
				Aventura.SetHelpActive(true);
			}
		}
		else
		{
			// Etiquetas de stats:

			GUILayout.BeginArea(new Rect(290, 71, 300, 200));

			GUILayout.Label(Aventura.TEXT_SCORES, GUI.skin.GetStyle("RedTitle1"));

			GUILayout.BeginHorizontal();

			GUILayout.Label(Aventura.TEXT_TIME_SCORE, GUI.skin.GetStyle("SmallTextLeft"));
			
			System.DateTime myDateTime = new System.DateTime(1, 1, 1, 0, 0, 0);
			
			// The time shown is the stored total plus the time spent in the current level,
			// formatted as minutes and seconds like the stats screen.
			myDateTime = myDateTime.AddSeconds(Time.timeSinceLevelLoad + Aventura.GlobalScore.totalTime);
			
			string strTiempo = myDateTime.Minute + ":" + string.Format("{0:00}", myDateTime.Second);
			
			GUILayout.Label(strTiempo, GUI.skin.GetStyle("SmallTextRight"));

			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();

			GUILayout.Label(Aventura.TEXT_KILL_SCORE, GUI.skin.GetStyle("SmallTextLeft"));
			GUILayout.Label(Aventura.GlobalScore.totalKills.ToString(), GUI.skin.GetStyle("SmallTextRight"));

			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();

			GUILayout.Label(Aventura.TEXT_COLL_SCORE, GUI.skin.GetStyle("SmallTextLeft"));
			GUILayout.Label(Aventura.GlobalScore.totalCollect.ToString(), GUI.skin.GetStyle("SmallTextRight"));

			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();

			GUILayout.Label(Aventura.TEXT_MONEY, GUI.skin.GetStyle("SmallTextLeft"));
			GUILayout.Label(Aventura.GlobalScore.totalMoney.ToString(), GUI.skin.GetStyle("SmallTextRight"));

			GUILayout.EndHorizontal();

			GUILayout.EndArea();
		}
		
		if (!Application.isPlaying)
		{
			// Botn de salida:

			AddControl(ref intTabIndex, btnPrefix);

			recPos.y += 75;

			if (GUI.Button(recPos, Aventura.TEXT_SALIR))
			{
				Application.Quit();
			}
		}

		// Label y textbox para el nombre del jugador:

		GUILayout.BeginArea(new Rect(290, 230, 300, 200));
		
		// Name entry appears only in the last act and only until the score is saved.
		// GuardarPuntaje sets saved, which hides the text field and the keyboard.
		if (Aventura.NumeroActo == Aventura.TotalActos - 1)
		{
			// Mostrar el teclado virtual slo cuando an no se salv la partida:

			if (!Aventura.GlobalScore.saved)
			{
				GUILayout.BeginHorizontal();
	
				GUILayout.Label(Aventura.TEXT_PLAYER_NAME + ":", GUI.skin.GetStyle("SmallTextLeft"));
		
				AddControl(ref intTabIndex, btnPrefix);
		
				// TextField limits typed input to 50 characters, the same limit
				// ShowVirtualKeyboard applies after key presses.
				Aventura.PlayerName = GUILayout.TextField(Aventura.PlayerName, 50, GUI.skin.GetStyle("NormalText"));
		
				GUILayout.EndHorizontal();
		
				// Teclado virtual:
		
				ShowVirtualKeyboard(ref intTabIndex);
			}

			GUILayout.Label(Aventura.TEXT_CONTINUARA, GUI.skin.GetStyle("SmallTextLeft"));
		}

		GUILayout.EndArea();
		
		// Runs last so StartMission is called only after every GUILayout area of this call has
		// been closed.
		if (bStartNewGame)
		{
			Utilidades.StartMission(strLevel);
		}
	}
	
	/// <summary>
	/// When the trimmed name is not empty, posts the player's totals to the high-score table and
	/// marks the score saved, which hides the keyboard. In every case, the four totals are then
	/// passed to a function on the hosting web page through Application.ExternalCall, even when the
	/// name is blank.
	/// </summary>
	void GuardarPuntaje()
	{
		// Nombre del player:
	
		if (Aventura.PlayerName.Trim() != string.Empty)
		{
			// The second argument is passed as 0, and total time is cut to whole seconds.
			Aventura.highScores.postScore(Aventura.PlayerName, 0, (int)Aventura.GlobalScore.totalTime, Aventura.GlobalScore.totalKills, Aventura.GlobalScore.totalCollect, Aventura.GlobalScore.totalMoney);
			
			// Ahora no permitir pasar al men sin guardar el puntaje:
			
			Aventura.GlobalScore.saved = true;
		}

		// Informar los stats a Kongregate:
		
		Application.ExternalCall("kongregate.stats.submit", "Time", (int)Aventura.GlobalScore.totalTime);
		Application.ExternalCall("kongregate.stats.submit", "Kills", Aventura.GlobalScore.totalKills);
		Application.ExternalCall("kongregate.stats.submit", "Collect", Aventura.GlobalScore.totalCollect);
		Application.ExternalCall("kongregate.stats.submit", "Money", Aventura.GlobalScore.totalMoney);
	}
	
	/// <summary>
	/// Draws a 100-pixel radar box at the top right with a white player dot at its centre, then a
	/// blip for each tagged object. Sacerdote objects are green, Enemigo objects and the boss are
	/// red, and the door is yellow. GUI.color is saved first and restored at the end, so later
	/// controls keep their tint.
	/// </summary>
	void DrawRadar()
	{
		RadarItemStyle = GUI.skin.GetStyle("EnergyMax");
		RadarBackStyle = GUI.skin.GetStyle("Box");

		Color txColor = GUI.color;

		// Fondo del radar:

		GUI.Box(new Rect(Screen.width - 120, 20, 100, 100), string.Empty, RadarBackStyle);

		// Player:
		
		GUI.color = Color.white;
		GUI.Box(new Rect(Screen.width - 72, 68, 4, 4), string.Empty, RadarItemStyle);
		
		// Enemigos:
		
		GameObject[] goSacerdotes;
		
		goSacerdotes = GameObject.FindGameObjectsWithTag("Sacerdote");
		
		GUI.color = Color.green;
			
		foreach (GameObject go in goSacerdotes)
		{
			drawBlip(go);
		}
		
		// Enemigos:
		
		GameObject[] goEnemigos;
		
		goEnemigos = GameObject.FindGameObjectsWithTag("Enemigo");
		
		GUI.color = Color.red;
			
		foreach (GameObject go in goEnemigos)
		{
			drawBlip(go);
		}

		// Jefe:

		GameObject goBoss;

		// FindGameObjectWithTag returns a single object or null, so at most one boss and one door
		// are shown.
		goBoss = GameObject.FindGameObjectWithTag("Boss");

		if (goBoss != null)
		{
			GUI.color = Color.red;			
			drawBlip(goBoss);
		}

		// Puertas:

		GameObject goDoor;

		goDoor = GameObject.FindGameObjectWithTag("Door");

		if (goDoor != null)
		{
			GUI.color = Color.yellow;			
			drawBlip(goDoor);
		}
				
		GUI.color = txColor;
	}

	/// <summary>
	/// Places a 4-pixel blip for go relative to the player dot. The angle is taken with Atan2 on
	/// the x-z plane and turned by the player's yaw, so the radar turns with the player. The world
	/// distance is scaled by RadarScale, and objects beyond RadarMaxDist are not drawn.
	/// </summary>
	void drawBlip(GameObject go) 
	{	
		Vector3 PlayerVector = PlayerInstance.transform.position;

		Vector3 EnemyVector = go.transform.position;

		Vector2 RadarVector = new Vector2(Screen.width - 72, 68);

		// Calculate range.
		float range = Vector3.Distance (PlayerVector, EnemyVector);
		
		// Calculate angle.
		float dx = PlayerVector.x - EnemyVector.x;
		float dy = PlayerVector.z - EnemyVector.z;
		// Atan2 takes (dx, dz), so the angle is measured from the z axis.
		float angle = Mathf.Atan2 (dx, dy) * Mathf.Rad2Deg;
		
		// Adjust angle with player's direction.
		angle = angle - 90 - 180 - PlayerInstance.transform.eulerAngles.y;
		
		// Calculate positions from angle.
		float x = range * Mathf.Cos (angle * Mathf.Deg2Rad);
		// Example: an object 200 units away with RadarScale 0.1 lands 20 pixels from the dot's
		// corner, in the direction given by the adjusted angle.
		float y = range * Mathf.Sin (angle * Mathf.Deg2Rad);
		
		// Adjust position for radar scale.
		x *= RadarScale;
		y *= RadarScale;
			
		// Print out blip.
		if (range <= RadarMaxDist)
			GUI.Box (new Rect(RadarVector.x + x, RadarVector.y + y, 4, 4), string.Empty, RadarItemStyle);
	}
	
	/// <summary>
	/// Moves keyboard focus through the controls named in this call's GuiControlList, using the
	/// Vertical and Horizontal axes and throttled by InputQueueTimer. For btn controls, up and down
	/// step through the list and wrap around. For kb controls, up and down jump between keyboard
	/// rows using a table for each page, and left and right step one key. With no vertical input
	/// and nothing focused, it focuses the first control.
	/// </summary>
	void HandleGuiWithJoystick(int MaxTabIndex)
	{		
		// Time is added as fixedDeltaTime on every call, so the 0.25 timeout is reached after as
		// many calls as fit into 0.25 s of fixed steps; at the usual 0.02 step that is about 13.
		InputQueueTimer += Time.fixedDeltaTime;

		float fAxisY = Input.GetAxis("Vertical");
		float fAxisX = Input.GetAxis("Horizontal");
		
		string focusedName = string.Empty;
		int focected = 0;
		int offsetPos = 0;

		// The focused name is read only when an axis is pushed, and stays empty otherwise.
		if (fAxisY != 0.0f || fAxisX != 0.0f)
		{
			focusedName = GUI.GetNameOfFocusedControl();			
		}

		// Botones verticales:

		if (fAxisY != 0.0f)
		{
			if (InputQueueTimer > InputQueueTimeout)
			{
				InputQueueTimer = 0f;

				if (focusedName.StartsWith(btnPrefix))
				{	
					focected = int.Parse(focusedName.Replace(btnPrefix, string.Empty));
					
					// A downward push (negative Vertical) moves to the next control, and an upward
					// push moves to the previous one.
					if (fAxisY < 0.0f)
					{
						focected ++;
					}
					else
					{
						focected --;
					}
					
					// Wraps around: past MaxTabIndex goes to 1, and 0 goes to MaxTabIndex. With
					// MaxTabIndex 4, moving down from btn4 lands on btn1.
					if (focected > MaxTabIndex)
					{
						focected = 1;
					}
					else if (focected == 0)
					{
						focected = MaxTabIndex;
					}
					
					// GuiControlList[k - 1] is the control numbered k, because AddControl appends
					// names in the order it numbers them and the list starts empty on each OnGUI
					// call. This holds only when every control in the call shares one counter
					// starting at 0.
					GUI.FocusControl((string)GuiControlList[focected - 1]);
				}
				else if (focusedName.StartsWith(kbPrefix))
				{					
					focected = int.Parse(focusedName.Replace(kbPrefix, string.Empty));
					
					// intStart counts the controls before the first key, so key numbers are
					// offsets from it. With intStart 1, the first key is kb2.
					int intStart = VirtualKeyboardStart;
					
					// El resultado de esto es que siempre se mueve de ac a all dentro de la grilla con ciertas fallas en los extremos
					// pero en realidad cuando tengo que llegar a otra 'columna' lo hace pero falla por un casillero
					
					switch (VirtualKeyboardPage)
					{
						case 0:
						{
							offsetPos = 31 + intStart;

							// Page 0 keys are numbered from intStart + 1 in four rows: 1-10,
							// 11-19, 20-28 and the wide keys 29-31. Moving down from Q (intStart +
							// 1) adds 10 and lands on A (intStart + 11).
							if (fAxisY < 0.0f)
							{
								if (focected >= 0 + intStart && focected <= 8 + intStart)
								{
									focected = focected + 10;
								}
								else if (focected >= 9 + intStart && focected <= 19 + intStart)
								{
									focected = focected + 9;
								}
								else if (focected >= 20 + intStart && focected <= 21 + intStart)
								{
									focected = 29 + intStart;
								}
								else if (focected >= 22 + intStart && focected <= 24 + intStart)
								{
									focected = 30 + intStart;
								}
								else if (focected >= 25 + intStart && focected <= 27 + intStart)
								{
									focected = 31 + intStart;
								}
								else if (focected >= 28 + intStart && focected <= 31 + intStart)
								{
									focected = focected + 3;
								}
							}
							else
							{
								// Moving up from A (intStart + 11) subtracts 10 and lands on Q
								// (intStart + 1).
								if (focected >= 0 + intStart && focected <= 10 + intStart)
								{
									focected = focected - 11;
								}
								else if (focected >= 11 + intStart && focected <= 17 + intStart)
								{
									focected = focected - 10;
								}
								else if (focected >= 18 + intStart && focected <= 29 + intStart)
								{
									focected = focected - 9;
								}
								else if (focected == 30 + intStart)
								{
									focected = focected - 8;
								}
								else if (focected == 31 + intStart)
								{
									focected = focected - 3;
								}
							}
							break;
						}
						case 1:
						{
							// Pages 1 and 2 have rows of 10, 10, 7 and 3 keys, so their last key
							// is 30 + intStart, which is offsetPos.
							offsetPos = 30 + intStart;

							// Moving down from 1 (intStart + 1) adds 10 and lands on the first key
							// of the second row. A focused number beyond the page's last key, such
							// as one left over from the 31-key page 0, sends focus to btn1 and
							// returns.
							if (fAxisY < 0.0f)
							{
								if (focected >= 0 + intStart && focected < 11 + intStart)
								{
									focected = focected + 10;
								}
								else if (focected == 11 + intStart || focected == 12 + intStart)
								{
									focected = 21 + intStart;
								}
								else if (focected == 13 + intStart)
								{
									focected = 22 + intStart;
								}
								else if (focected == 14 + intStart || focected == 15 + intStart)
								{
									focected = 23 + intStart;
								}
								else if (focected >= 15 + intStart && focected <= 18 + intStart)
								{
									focected = focected + 8;
								}
								else if (focected == 19 + intStart || focected == 20 + intStart)
								{
									focected = 27 + intStart;
								}
								else if (focected == 21 + intStart)
								{
									focected = 28 + intStart;
								}
								else if (focected >= 22 + intStart && focected <= 24 + intStart)
								{
									focected = 29 + intStart;
								}
								else if (focected >= 25 + intStart && focected <= 27 + intStart)
								{
									focected = 30 + intStart;
								}
								else if (focected >= 28 + intStart && focected <= 30 + intStart)
								{
									focected = focected + 3;
								}
								else if (focected > offsetPos)
								{
									// Asignaste el foco a un control mas abajo del que no existe, ahora tienes que mandarle el focus al ABC (btn1)
									GUI.FocusControl("btn1");
									Input.ResetInputAxes();
									return;
								}
							}
							else
							{
								if (focected >= 0 + intStart && focected <= 10 + intStart)
								{
									focected = focected - 11;
								}
								
								if (focected >= 11 + intStart && focected <= 21 + intStart)
								{
									focected = focected - 10;
								}
								else if (focected >= 22 + intStart && focected <= 23 + intStart)
								{
									focected = focected - 9;
								}
								else if (focected >= 23 + intStart && focected <= 26 + intStart)
								{
									focected = focected - 8;
								}
								else if (focected == 27 + intStart)
								{
									focected = focected - 7;
								}
								else if (focected == 28 + intStart)
								{
									focected = focected - 7;
								}
								else if (focected == 29 + intStart)
								{
									focected = focected - 7;
								}
								else if (focected == 30 + intStart)
								{
									focected = focected - 3;
								}
								else if (focected == 31 + intStart)
								{
									focected = focected - 3;
								}
							}
							break;
						}
						// Page 2 uses the same tables as page 1, because its rows have the same
						// lengths.
						case 2:
						{	
							offsetPos = 30 + intStart;
						
							if (fAxisY < 0.0f)
							{
								if (focected >= 0 + intStart && focected < 11 + intStart)
								{
									focected = focected + 10;
								}
								else if (focected == 11 + intStart || focected == 12 + intStart)
								{
									focected = 21 + intStart;
								}
								else if (focected == 13 + intStart)
								{
									focected = 22 + intStart;
								}
								else if (focected == 14 + intStart || focected == 15 + intStart)
								{
									focected = 23 + intStart;
								}
								else if (focected >= 15 + intStart && focected <= 18 + intStart)
								{
									focected = focected + 8;
								}
								else if (focected == 19 + intStart || focected == 20 + intStart)
								{
									focected = 27 + intStart;
								}
								else if (focected == 21 + intStart)
								{
									focected = 28 + intStart;
								}
								else if (focected >= 22 + intStart && focected <= 24 + intStart)
								{
									focected = 29 + intStart;
								}
								else if (focected >= 25 + intStart && focected <= 27 + intStart)
								{
									focected = 30 + intStart;
								}
								else if (focected >= 28 + intStart && focected <= 30 + intStart)
								{
									focected = focected + 3;
								}
							}
							else
							{
								if (focected >= 0 + intStart && focected <= 10 + intStart)
								{
									focected = focected - 11;
								}
								
								if (focected >= 11 + intStart && focected <= 21 + intStart)
								{
									focected = focected - 10;
								}
								else if (focected >= 22 + intStart && focected <= 23 + intStart)
								{
									focected = focected - 9;
								}
								else if (focected >= 23 + intStart && focected <= 26 + intStart)
								{
									focected = focected - 8;
								}
								else if (focected == 27 + intStart)
								{
									focected = focected - 7;
								}
								else if (focected == 28 + intStart)
								{
									focected = focected - 7;
								}
								else if (focected == 29 + intStart)
								{
									focected = focected - 7;
								}
								else if (focected == 30 + intStart)
								{
									focected = focected - 3;
								}
								else if (focected == 31 + intStart)
								{
									focected = focected - 3;
								}
							}
							break;
						}
						default:
							break;
					}

					// Results are clamped into 1..MaxTabIndex. With intStart 1, moving up from the
					// first key gives 2 - 11 = -9, which ends at 1, the first control of the call.
					if (focected > MaxTabIndex)
					{
						focected = MaxTabIndex;
					}

					if (focected > MaxTabIndex)
					{
						focected = 1;
					}
					else if (focected <= 0)
					{
						focected = 1;
					}

					GUI.FocusControl((string)GuiControlList[focected - 1]);
				}
				else
				{
					// A focused control that is neither btn nor kb, or no focus at all, sends
					// focus to the first control.
					GUI.FocusControl((string)GuiControlList[0]);
				}
				

				Input.ResetInputAxes();
			}
		}
		else
		{
			// Without vertical input, empty focus is filled with the first control; this needs at
			// least one entry in GuiControlList.
			if (GUI.GetNameOfFocusedControl() == string.Empty)
			{
				GUI.FocusControl((string)GuiControlList[0]);
			}			
		}

		// Botones horizontales:

		if (fAxisX != 0.0f)
		{
			// Para el virtual keyboard:
			if (focusedName.StartsWith(kbPrefix) && InputQueueTimer > InputQueueTimeout)
			{
				// Left and right act only on keyboard keys and step one key number, clamped to the
				// ends rather than wrapped. The same timer throttles both axes.
				InputQueueTimer = 0f;

				focected = int.Parse(focusedName.Replace(kbPrefix, string.Empty));
				
				if (fAxisX > 0.0f)
				{
					focected ++;
				}
				else
				{
					focected --;
				}
				
				if (focected > MaxTabIndex)
				{
					focected = MaxTabIndex;
				}
				else if (focected <= 0)
				{
					focected = 1;
				}
				
				GUI.FocusControl((string)GuiControlList[focected - 1]);
				
				Input.ResetInputAxes();
			}
		}
	}
	
	// Mostrar el teclado virtual dependiendo de cul de sus pginas est activo:
	
	void ShowVirtualKeyboard(ref int intTabIndex)
	{
		// Records where key numbering starts, then draws the active page: 0 is letters in either
		// case, 1 is digits and punctuation, 2 is symbols. Every key is registered with AddControl
		// under the kb prefix, in row order, which is the numbering the joystick tables in
		// HandleGuiWithJoystick rely on. Adding or moving a key means changing those tables too.
		// Keys append to Aventura.PlayerName, backspace removes the last character, and the bottom
		// row switches page or saves the score.
		VirtualKeyboardStart = intTabIndex;
		
		// The styles are read straight from the skin without copying, because they are not changed
		// here.
		GUIStyle SquareButton = GUI.skin.GetStyle("SquareButton");
		GUIStyle RectButton = GUI.skin.GetStyle("RectButton");
		
		// Empezar con el pop-up de letras:
		
		switch (VirtualKeyboardPage)
		{
			case 0:
			{
				// Palabras de la forma (Qwerty)
			
				if (VirtualKeyboardCaps)
				{	
					GUILayout.BeginHorizontal();
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("Q", SquareButton))
						{
							Aventura.PlayerName += "Q";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("W", SquareButton))
						{
							Aventura.PlayerName += "W";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("E", SquareButton))
						{
							Aventura.PlayerName += "E";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("R", SquareButton))
						{
							Aventura.PlayerName += "R";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("T", SquareButton))
						{
							Aventura.PlayerName += "T";
						}	
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("Y", SquareButton))
						{
							Aventura.PlayerName += "Y";
						}

						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("U", SquareButton))
						{
							Aventura.PlayerName += "U";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("I", SquareButton))
						{
							Aventura.PlayerName += "I";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("O", SquareButton))
						{
							Aventura.PlayerName += "O";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("P", SquareButton))
						{
							Aventura.PlayerName += "P";
						}
						
					GUILayout.EndHorizontal();
							
					GUILayout.BeginHorizontal();
					
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("A", SquareButton))
						{
							Aventura.PlayerName += "A";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("S", SquareButton))
						{
							Aventura.PlayerName += "S";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("D", SquareButton))
						{
							Aventura.PlayerName += "D";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("F", SquareButton))
						{
							Aventura.PlayerName += "F";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("G", SquareButton))
						{
							Aventura.PlayerName += "G";
						}	
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("H", SquareButton))
						{
							Aventura.PlayerName += "H";
						}
	
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("J", SquareButton))
						{
							Aventura.PlayerName += "J";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("K", SquareButton))
						{
							Aventura.PlayerName += "K";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("L", SquareButton))
						{
							Aventura.PlayerName += "L";
						}			
			
					GUILayout.EndHorizontal();
							
					GUILayout.BeginHorizontal();				
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("/\\", SquareButton))
						{
							// Shift only switches case: it types no character, and the page stays
							// 0.
							VirtualKeyboardCaps = false;
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("Z", SquareButton))
						{
							Aventura.PlayerName += "Z";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("X", SquareButton))
						{
							Aventura.PlayerName += "X";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("C", SquareButton))
						{
							Aventura.PlayerName += "C";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("V", SquareButton))
						{
							Aventura.PlayerName += "V";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("B", SquareButton))
						{
							Aventura.PlayerName += "B";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("N", SquareButton))
						{
							Aventura.PlayerName += "N";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("M", SquareButton))
						{
							Aventura.PlayerName += "M";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("<=", SquareButton))
						{
							// Backspace on an empty name leaves it empty instead of calling Remove
							// with -1.
							Aventura.PlayerName = Aventura.PlayerName.Length > 0 ? Aventura.PlayerName.Remove(Aventura.PlayerName.Length - 1) : string.Empty;
						}
					
					GUILayout.EndHorizontal();
					
					GUILayout.BeginHorizontal();
						
						AddControl(ref intTabIndex, kbPrefix);
						
						// The page switch takes effect on the next OnGUI call; this call's control
						// list still holds the letter keys.
						if (GUILayout.Button(".?123", RectButton))
						{
							VirtualKeyboardPage = 1;
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("space", RectButton))
						{
							Aventura.PlayerName += " ";
						}

						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button(Aventura.TEXT_SAVE_SCORE, RectButton))
						{
							// Saving works the same way from all three pages.
							GuardarPuntaje();
						}
					
					GUILayout.EndHorizontal();
				}
				else
				{
					// The lower-case layout has the same keys in the same order as the upper-case
					// one, so the page 0 joystick table serves both.
					GUILayout.BeginHorizontal();
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("q", SquareButton))
						{
							Aventura.PlayerName += "q";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("w", SquareButton))
						{
							Aventura.PlayerName += "w";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("e", SquareButton))
						{
							Aventura.PlayerName += "e";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("r", SquareButton))
						{
							Aventura.PlayerName += "r";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("t", SquareButton))
						{
							Aventura.PlayerName += "t";
						}	
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("y", SquareButton))
						{
							Aventura.PlayerName += "y";
						}

						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("u", SquareButton))
						{
							Aventura.PlayerName += "u";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("i", SquareButton))
						{
							Aventura.PlayerName += "i";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("o", SquareButton))
						{
							Aventura.PlayerName += "o";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("p", SquareButton))
						{
							Aventura.PlayerName += "p";
						}
						
					GUILayout.EndHorizontal();
							
					GUILayout.BeginHorizontal();
				
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("a", SquareButton))
						{
							Aventura.PlayerName += "a";
						}
					
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("s", SquareButton))
						{
							Aventura.PlayerName += "s";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("d", SquareButton))
						{
							Aventura.PlayerName += "d";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("f", SquareButton))
						{
							Aventura.PlayerName += "f";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("g", SquareButton))
						{
							Aventura.PlayerName += "g";
						}	
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("h", SquareButton))
						{
							Aventura.PlayerName += "h";
						}
	
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("j", SquareButton))
						{
							Aventura.PlayerName += "j";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("k", SquareButton))
						{
							Aventura.PlayerName += "k";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("l", SquareButton))
						{
							Aventura.PlayerName += "l";
						}
		
					GUILayout.EndHorizontal();

					GUILayout.BeginHorizontal();
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("/\\", SquareButton))
						{
							VirtualKeyboardCaps = true;
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("z", SquareButton))
						{
							Aventura.PlayerName += "z";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("x", SquareButton))
						{
							Aventura.PlayerName += "x";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("c", SquareButton))
						{
							Aventura.PlayerName += "c";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("v", SquareButton))
						{
							Aventura.PlayerName += "v";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("b", SquareButton))
						{
							Aventura.PlayerName += "b";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("n", SquareButton))
						{
							Aventura.PlayerName += "n";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("m", SquareButton))
						{
							Aventura.PlayerName += "m";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("<=", SquareButton))
						{
							Aventura.PlayerName = Aventura.PlayerName.Length > 0 ? Aventura.PlayerName.Remove(Aventura.PlayerName.Length - 1) : string.Empty;
						}
					
					GUILayout.EndHorizontal();
					
					GUILayout.BeginHorizontal();
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button(".?123", RectButton))
						{
							VirtualKeyboardPage = 1;
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button("space", RectButton))
						{
							Aventura.PlayerName += " ";
						}
						
						AddControl(ref intTabIndex, kbPrefix);
						
						if (GUILayout.Button(Aventura.TEXT_SAVE_SCORE, RectButton))
						{
							GuardarPuntaje();
						}
					
					GUILayout.EndHorizontal();
				}
			}
			break;
			
			// Page 1 has 30 keys, one fewer than page 0, which is why its joystick table differs
			// from page 0's.
			case 1:
			{	
				// Nmeros (123):
				
				GUILayout.BeginHorizontal();
		
					AddControl(ref intTabIndex, kbPrefix);
				
					if (GUILayout.Button("1", SquareButton))
					{
						Aventura.PlayerName += "1";
					}
	
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("2", SquareButton))
					{
						Aventura.PlayerName += "2";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("3", SquareButton))
					{
						Aventura.PlayerName += "3";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("4", SquareButton))
					{
						Aventura.PlayerName += "4";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("5", SquareButton))
					{
						Aventura.PlayerName += "5";
					}	
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("6", SquareButton))
					{
						Aventura.PlayerName += "6";
					}

					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("7", SquareButton))
					{
						Aventura.PlayerName += "7";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("8", SquareButton))
					{
						Aventura.PlayerName += "8";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("9", SquareButton))
					{
						Aventura.PlayerName += "9";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("0", SquareButton))
					{
						Aventura.PlayerName += "0";
					}
					
				GUILayout.EndHorizontal();
						
				GUILayout.BeginHorizontal();
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("-", SquareButton))
					{
						Aventura.PlayerName += "-";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("/", SquareButton))
					{
						Aventura.PlayerName += "/";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(":", SquareButton))
					{
						Aventura.PlayerName += ":";
					}

					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(";", SquareButton))
					{
						Aventura.PlayerName += ";";
					}	
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("(", SquareButton))
					{
						Aventura.PlayerName += "(";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(")", SquareButton))
					{
						Aventura.PlayerName += ")";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("$", SquareButton))
					{
						Aventura.PlayerName += "$";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("&", SquareButton))
					{
						Aventura.PlayerName += "&";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("@", SquareButton))
					{
						Aventura.PlayerName += "@";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("\"", SquareButton))
					{
						Aventura.PlayerName += "\"";
					}
					
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
					
					AddControl(ref intTabIndex, kbPrefix);
					
					// #+= moves to page 2, whose rows match this page's lengths.
					if (GUILayout.Button("#+=", SquareButton))
					{
						VirtualKeyboardPage = 2;
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(".", SquareButton))
					{
						Aventura.PlayerName += ".";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(",", SquareButton))
					{
						Aventura.PlayerName += ",";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("?", SquareButton))
					{
						Aventura.PlayerName += "?";
					}	
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("!", SquareButton))
					{
						Aventura.PlayerName += "!";
					}

					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("'", SquareButton))
					{
						Aventura.PlayerName += "'";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("<=", SquareButton))
					{
						Aventura.PlayerName = Aventura.PlayerName.Length > 0 ? Aventura.PlayerName.Remove(Aventura.PlayerName.Length - 1) : string.Empty;
					}
				
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("ABC", RectButton))
					{
						VirtualKeyboardPage = 0;
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("space", RectButton))
					{
						Aventura.PlayerName += " ";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(Aventura.TEXT_SAVE_SCORE, RectButton))
					{
						GuardarPuntaje();
					}
				
				GUILayout.EndHorizontal();
			}
			break;
			
			// Page 2 swaps the first two rows for symbols and keeps the same third and fourth rows
			// as page 1, apart from the page key.
			case 2:
			{
				// Nmeros y Smbolos (#+=)
				
				GUILayout.BeginHorizontal();
		
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("[", SquareButton))
					{
						Aventura.PlayerName += "[";
					}
	
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("]", SquareButton))
					{
						Aventura.PlayerName += "]";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("{", SquareButton))
					{
						Aventura.PlayerName += "{";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("}", SquareButton))
					{
						Aventura.PlayerName += "}";
					}	
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("#", SquareButton))
					{
						Aventura.PlayerName += "#";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("%", SquareButton))
					{
						Aventura.PlayerName += "%";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("^", SquareButton))
					{
						Aventura.PlayerName += "^";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("*", SquareButton))
					{
						Aventura.PlayerName += "*";
					}

					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("+", SquareButton))
					{
						Aventura.PlayerName += "+";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("=", SquareButton))
					{
						Aventura.PlayerName += "=";
					}
					
				GUILayout.EndHorizontal();
						
				GUILayout.BeginHorizontal();
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("_", SquareButton))
					{
						Aventura.PlayerName += "_";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("\\", SquareButton))
					{
						Aventura.PlayerName += "\\";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("|", SquareButton))
					{
						Aventura.PlayerName += "|";
					}

					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("~", SquareButton))
					{
						Aventura.PlayerName += "~";
					}	
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("<", SquareButton))
					{
						Aventura.PlayerName += "<";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(">", SquareButton))
					{
						Aventura.PlayerName += ">";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("€", SquareButton))
					{
						Aventura.PlayerName += "€";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("£", SquareButton))
					{
						Aventura.PlayerName += "£";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("¥", SquareButton))
					{
						Aventura.PlayerName += "¥";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("¤", SquareButton))
					{
						Aventura.PlayerName += "¤";
					}
					
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("123", SquareButton))
					{
						VirtualKeyboardPage = 1;
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(".", SquareButton))
					{
						Aventura.PlayerName += ".";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(",", SquareButton))
					{
						Aventura.PlayerName += ",";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("?", SquareButton))
					{
						Aventura.PlayerName += "?";
					}	
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("!", SquareButton))
					{
						Aventura.PlayerName += "!";
					}

					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("'", SquareButton))
					{
						Aventura.PlayerName += "'";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("<=", SquareButton))
					{
						Aventura.PlayerName = Aventura.PlayerName.Length > 0 ? Aventura.PlayerName.Remove(Aventura.PlayerName.Length - 1) : string.Empty;
					}
					
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("ABC", RectButton))
					{
						VirtualKeyboardPage = 0;
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button("space", RectButton))
					{
						Aventura.PlayerName += " ";
					}
					
					AddControl(ref intTabIndex, kbPrefix);
					
					if (GUILayout.Button(Aventura.TEXT_SAVE_SCORE, RectButton))
					{
						GuardarPuntaje();
					}
				
				GUILayout.EndHorizontal();
			}
			break;
		}
		
		// El lmite del nombre del jugador es de 50 chars, hacer el corte:
		
		if (Aventura.PlayerName.Length > 50)
		{
			// Key presses can push the name past 50 characters, so it is cut back after drawing;
			// Remove(50) keeps the first 50 characters.
			Aventura.PlayerName = Aventura.PlayerName.Remove(50);
		}
	}
	
	/// <summary>
	/// Gives the next GUI control a name and records it. The counter is raised first, so numbering
	/// starts at 1; the first call on a screen with intTabIndex 0 gives btn1. SetNextControlName
	/// names only the control created right after it, so each call must sit directly above its
	/// control.
	/// </summary>
	void AddControl(ref int intTabIndex, string prefix)
	{
		intTabIndex ++;
		
		GUI.SetNextControlName(prefix + intTabIndex.ToString());
		
		// GuiControlList is replaced at the start of every OnGUI call, so it lists only this
		// call's controls, in the order they were drawn.
		GuiControlList.Add(prefix + intTabIndex.ToString());
	}

	// Habilitar estas propiedades segn la resolucin de la pantalla:

	public void InitGuiRects()
	{
		// Rebuilds the screen rectangles held by Utilidades for the three weapon buttons, the
		// pause button and, if enabled, the inventory button. They use the same coordinates
		// ShowInGameGUI draws at, so both must change together. Without the boss shift, on a
		// 600-wide screen the weapon rectangles start at x 211, 271 and 331.
		Utilidades.ClearGUIRects();

		float fAddWeapons = 0;
		
		
		// Calcular un offset si tambin estamos usando las armas de un boss:

		if (Aventura.BossEnergy.Energy > 0.0f && Screen.width == 600f)
		{
			fAddWeapons = 84;
		}

		// Agregar el botn de cada arma:
		
		float btnSize = 58;
		
		Utilidades.AddGuiRect(new Rect(fAddWeapons + Screen.width / 2f - btnSize / 2 - 60, 2, btnSize, btnSize));
		Utilidades.AddGuiRect(new Rect(fAddWeapons + Screen.width / 2f - btnSize / 2, 2, btnSize, btnSize));
		Utilidades.AddGuiRect(new Rect(fAddWeapons + Screen.width / 2f - btnSize / 2 + 60, 2, btnSize, btnSize));
		
		Utilidades.AddGuiRect(new Rect(Screen.width - 60, 110, 58, 58));
		
		if (Aventura.Game.InventoryEnabled)
		{
			Utilidades.AddGuiRect(new Rect(Screen.width - 60, 174, 58, 58));
		}
	}
	
	private void AdaptToScreenResolution()
	{
		// Compares the screen with the last size seen. On the first call the stored size is zero,
		// so this branch runs and InitGuiRects runs again.
		if (oldScreenSize.x != Screen.width || oldScreenSize.y != Screen.height)
		{
			InitGuiRects();
			oldScreenSize.x = Screen.width;
			oldScreenSize.y = Screen.height;
			ScreenResolutionChanged = true;
		}
	}

	public void ShowInventoryGUI()
	{
	}
		
	public void ShowSkillsGUI()
	{
	}
}
