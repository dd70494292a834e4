/*
 * On each GUI pass, applies the optional skin, then draws one animated item and one animated
 * button, ignoring the button's result.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/G/GUI Generic Animated Texture")]
public class GUIAnimatedTexture : MonoBehaviour 
{
	public GUISkin guiSkin;
    public GUIAnimatedItem tex;
	public GUIAnimatedItem button;
	
	private void OnGUI() 
	{
		if(guiSkin!=null)
			GUI.skin = guiSkin;
		
		GUIAnimated.DrawTexture(tex);
		GUIAnimated.Button(button);
	}	
}
