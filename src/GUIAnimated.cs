/*
 * Draws frames of a sprite-sheet texture through the immediate-mode GUI, optionally under a blank
 * button; the item calls start the clip lazily and pass its current frame to the core DrawTexture.
 */
using UnityEngine;

[System.Serializable]
public class GUIAnimatedItem
{
	public CGUIAnimatedTexture texture;
	public Rect animationPosition;
	public RectOffset padding;
	
	public Rect big
	{
		get
		{
			return padding.Add(animationPosition);
		}
	}
}
public static class GUIAnimated
{
	public static void DrawTexture(GUIAnimatedItem item)
	{	
	 	if (!item.texture.Initialized)
		{
			// AutoPlay starts at frame 0; otherwise Init(frames) is clamped to frames-1, so the
			// clip starts on its last frame.
			if (item.texture.AutoPlay)
				item.texture.Init(0);
			else
				item.texture.Init(item.texture.frames);
		}
		 
		DrawTexture(item.animationPosition, item.texture.texture, item.texture.curFrame, item.texture.frames, item.texture.frames_per_row, item.texture.firstFrameOffset);
	}
	
	public static bool Button(GUIAnimatedItem item)
	{
		bool bPressed=GUI.Button(item.big,string.Empty);
		DrawTexture(item);
		return bPressed;
	}
	
	//Core function
	public static void DrawTexture(Rect position, Texture2D image, int frame, int total_frames, int frames_per_row, Vector2 first_frame_offset)
	{
	    // here's the root container for the animation
	    // it's x,y will set the TOP LEFT of the animation
		GUI.BeginGroup(position);
	 	
		// A frame cell has the on-screen rect's size in sheet pixels. The sheet is drawn at native
		// size and shifted up and left so the chosen cell lands at the group origin: frame 5 with
		// 4 per row in a 64x64 rect shifts by (-64,-64).
		float frameWidth = position.width;
		float frameHeight  = position.height;
		// A Rect to describe a source viewing rectangle
		Rect rect = new Rect(
		    -(first_frame_offset.x + frame % frames_per_row * frameWidth),
			-(first_frame_offset.y + frame / frames_per_row * frameHeight) ,
			image.width,
			image.height
			);
		 
		GUI.DrawTexture(rect, image);
		GUI.EndGroup();
	}
}
