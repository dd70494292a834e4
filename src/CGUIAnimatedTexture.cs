using System;
using UnityEngine;

[Serializable]
public class CGUIAnimatedTexture {
	public Texture2D texture;
	public bool Autoreverse=true;
	public bool AutoPlay=true;
	
	public Vector2  firstFrameOffset = Vector2.zero;
	/// <summary>
	/// The number of frames in this clip
	/// </summary>
	public int frames;
	
	/// <summary>
	/// Used to get the frame duration in seconds. Used internally by the script
	/// </summary>
	public float frameDuration{ get
		{
			// A negative cache means not yet computed; the first read stores duration/frames, e.g.
			// 2 s over 8 frames gives 0.25 s, and later edits to either are not picked up.
			return (p_frameDuration<0)?p_frameDuration=duration/frames:p_frameDuration; 
		}
	}
	
	/// <summary>
	/// The number of frames per row, in this texture
	/// </summary>
	public int frames_per_row;
	
	/// <summary>
	/// The duration, in seconds, that this clip should play
	/// </summary>
	public float duration;
	
	public bool Initialized=false;
	
	/// <summary>
	/// private frame duration, just to save some calculations
	/// </summary>
	float p_frameDuration= -1.0f;

	int p_curFrame=0;
	float p_curFrameTime=0;

	/// <summary>
	/// Returns the frame number to display
	/// </summary>
	public int curFrame { 
		
		get 
		{
			// At most one frame advances per read; stepping the stored time by one frame rather
			// than resetting it lets later reads catch up.
			if (( GetAvailTime() - p_curFrameTime) > frameDuration)
			{
				p_curFrameTime +=frameDuration;
				p_curFrame++;	
				// With Autoreverse the clip restarts at frame 0; otherwise it holds the last
				// frame.
				if (p_curFrame >=frames)
					p_curFrame = Autoreverse? 0:(frames-1) ;
				
			}
			return p_curFrame; 
		}
	}
	
	public void Init(int CurrentFrame)
	{
		p_curFrameTime=GetAvailTime();
		p_curFrame=Mathf.Clamp(CurrentFrame,0,frames-1);
		Initialized=true;
		
	}
	
	float GetAvailTime()
	{
		return Time.timeScale <= 0 ? Time.realtimeSinceStartup : Time.time;
	}
}
