/*
 * Shows an animated input hint, with optional text read by language, anchored to a screen corner
 * or edge, and dismisses it when the expected key, mouse button or mouse movement occurs. OnGUI
 * draws only while Show is true and the game's in-game flag is set. FixedUpdate watches input.
 * LaunchTriggers hides this hint and those in HintsMutuamenteExcluyentes, fires the object's
 * AfterHitTrigger components and destroys the object.
 */
using UnityEngine;
[AddComponentMenu("Mibelio/H/Hint")]
public class Hint : MonoBehaviour 
{
	public bool Show;
	public int TextIndex;
	public GUIAnimatedItem Tex;
	public GUISkin guiSkin;
	public Rect ScreenPosition;
	public enum CornersEnum{TopLeft=0,TopRight,CenterLeft,CenterRight,TopCenter,BottomCenter,BottomLeft, BottomRight, CenterCenter}
	public CornersEnum PositionRelativeTo = CornersEnum.BottomCenter;
	public enum HintTypeEnum{Keyboard,Mouse}
	public HintTypeEnum HintType;
	public KeyCode[] KeyboardKeysExpected;
	public enum MouseButton{Left=0,Middle=1,Right=2, Wheel=3, MoveLR=4}
	public MouseButton[] MouseButtonExpected;
	public Hint[] HintsMutuamenteExcluyentes;
	private CAventura Aventura;
	Vector3 LastMousePosition = Vector3.zero;
	int MouseMoveCount = 0;
	int MinMouseMoveCount = 3;
	/*-----------------------------------------------------------------------------------*/
	private void Start()
	{
		Aventura = Utilidades.GetAventura();
	}


	/*-----------------------------------------------------------------------------------*/
	void OnGUI()
	{
		if(Show)
		{
			if (Aventura.Game.InGameActive==false)
				return;

			if(guiSkin!=null)
				GUI.skin = guiSkin;

			// This is the anchor point, and ScreenPosition is an offset from it: BottomCenter on
			// an 800x600 screen anchors at (400,600), so offset (-50,-120) with size 100 puts the
			// hint at (350,480).
			Rect CornerScreenPosition = new Rect();
			switch(PositionRelativeTo)
			{
				case CornersEnum.TopLeft:
					CornerScreenPosition.x = 0;
					CornerScreenPosition.y = 0;
				break;
				case CornersEnum.TopRight:
					CornerScreenPosition.x = Screen.width;
					CornerScreenPosition.y = 0;
				break;				
				case CornersEnum.BottomLeft:
					CornerScreenPosition.x = 0;
					CornerScreenPosition.y = Screen.height;
				break;
				case CornersEnum.BottomRight:
					CornerScreenPosition.x = Screen.width;
					CornerScreenPosition.y = Screen.height;
				break;				
				case CornersEnum.CenterLeft:
					CornerScreenPosition.x = 0;
					CornerScreenPosition.y = Screen.height / 2;
					break;		
				case CornersEnum.CenterRight:
					CornerScreenPosition.x = Screen.width;
					CornerScreenPosition.y = Screen.height / 2;
					break;
				case CornersEnum.TopCenter:
					CornerScreenPosition.x = Screen.width / 2;
					CornerScreenPosition.y = 0;
					break;
				case CornersEnum.BottomCenter:
					CornerScreenPosition.x = Screen.width / 2;
					CornerScreenPosition.y = Screen.height;
					break;
				case CornersEnum.CenterCenter:
					CornerScreenPosition.x = Screen.width / 2;
					CornerScreenPosition.y = Screen.height/2;
					break;
			}

			Tex.animationPosition = new Rect(ScreenPosition.x+CornerScreenPosition.x,
										  ScreenPosition.y+CornerScreenPosition.y,
										  ScreenPosition.width,
										  ScreenPosition.height);
			GUIAnimated.DrawTexture(Tex);
			// Text is looked up by key T plus TextIndex in the current language and posted on
			// every GUI pass while shown; 0 or less means no text.
			if(TextIndex>0)
				Utilidades.PostFadeingText(Aventura.ReadIni(Aventura.Game.Options.Language, "T"+TextIndex));
		}
	}
	
	/*-----------------------------------------------------------------------------------*/
	void FixedUpdate()
	{
		if(Show)
		{
			switch(HintType)
			{
				case HintTypeEnum.Mouse:
					foreach(MouseButton ctrli in MouseButtonExpected)
					{
						int MouseNumber=0;
						// The enum's numbering differs from Input's button numbers, where 1 is
						// right and 2 is middle, so it is remapped; MoveLR becomes -1 to mean
						// movement.
						switch(ctrli)
						{
							case MouseButton.Left: MouseNumber = 0; break;
							case MouseButton.Right: MouseNumber = 1; break;
							case MouseButton.Middle: MouseNumber = 2; break;
							case MouseButton.Wheel: MouseNumber = 3; break;
							case MouseButton.MoveLR:MouseNumber =-1; break;
						}
						
						if(MouseNumber ==-1)
						{
							// LastMousePosition is stored only while the mouse is still, so moves
							// are compared to that resting point, and nothing counts until one is
							// stored. Movement over 0.9 pixels fires on the fifth qualifying step:
							// the count goes 0 to 4, then exceeds 3.
							if(Mathf.Abs(Input.mousePosition.x-LastMousePosition.x)>0.9f && LastMousePosition != Vector3.zero)
							{
								if (MouseMoveCount > MinMouseMoveCount)
									LaunchTriggers();
								else
									MouseMoveCount++;
							}
							else
							{
								LastMousePosition = Input.mousePosition;
							}
						}
						else
						{
							if(Input.GetMouseButtonDown(MouseNumber))
							{
								LaunchTriggers();
							}
						}
					}
				break;
				case HintTypeEnum.Keyboard:
					foreach(KeyCode ctrli in KeyboardKeysExpected)
					{
						if(Input.GetKeyDown(ctrli))
						{
							LaunchTriggers();
						}
						
					}
				break;
			}

		}
	}

	/*-----------------------------------------------------------------------------------*/
	void LaunchTriggers()
	{
		Show = false;
		// Disabling stops FixedUpdate and OnGUI for this hint and the excluded ones; those stay
		// disabled until OnExternalTrigger enables them.
		enabled=false;
		foreach(Hint hint in HintsMutuamenteExcluyentes)
		{
			
			hint.Show = false;
			hint.enabled=false;
		}
		
		Component[] Triggers = gameObject.GetComponents(typeof(AfterHitTrigger));
		
		if(Triggers!=null)
		{
			foreach (AfterHitTrigger aht in Triggers)
			{
				aht.Fire(gameObject);
			}
		}
		// The whole object is destroyed after firing, so each hint dismisses once.
		DestroyObject(gameObject);
	}
	
	
	/*-----------------------------------------------------------------------------------*/
	public void OnExternalTrigger(BlancoTriggerExternoInfo info)
	{
		Show = true;
		enabled=true;
	}
}
