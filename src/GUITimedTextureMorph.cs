/*
 * Plays a timed sequence of scale keyframes on a GUI texture, with an optional animated icon and
 * label following it. Reset lays the keyframes end to end on the clock. OnUpdate advances the
 * current keyframe and moves on when its end time passes. Draw asks that keyframe for its scale.
 */
using System;
using UnityEngine;

[Serializable]
public class GUITimedTextureMorphKeyFrame
{
	public enum MorphTypeEnum { MorphScale }
	
	public MorphTypeEnum MorphType = MorphTypeEnum.MorphScale;

	public float FadeInDuration;
	public float StandDuration;
	public float FadeOutDuration = 0;
	
	public Vector2 StartValue;
	public Vector2 EndValue;

	Vector2 CurrentValue;
	int CurrentStep=0;
	[HideInInspector] public float Timer = 0;
	[HideInInspector] public float StartTime = 0;
	[HideInInspector] public float EndTime = 0;

	/// <summary>
	/// Three-phase state machine driven by Timer: phase 0 interpolates StartValue to EndValue,
	/// phase 1 holds EndValue, and phase 2 interpolates back. Timer restarts at each phase change.
	/// Phase 2 has no exit and Lerp clamps, so it ends holding StartValue.
	/// </summary>
	public Vector2 GetValue()
	{
		switch (CurrentStep)
		{
			case 0:
				Vector2 vStart=StartValue;
				Vector2 vEnd = EndValue;
				if (vStart == vEnd)
				{
					CurrentValue = vStart;
				}
				else
				{
						CurrentValue = Vector2.Lerp(vStart, vEnd, Timer / FadeInDuration);
				}

				if (Timer>FadeInDuration)
				{
					Timer = 0;
					if (StandDuration == 0)
						CurrentStep=2;
					else
						CurrentStep=1;
				}
			break;
			case 1:

				CurrentValue =EndValue;

				if (Timer>StandDuration)
				{
					Timer = 0;
					// With no fade-out the hold loops back into fade-in, unless fade-in is also
					// zero, in which case the hold simply continues.
					if (FadeOutDuration==0)
					{
						if (FadeInDuration!=0)
							CurrentStep = 0;
					}
					else
					{
						CurrentStep=2;
					}
				}
				
				break;
			case 2:
				Vector2 vStart3=EndValue;
				Vector2 vEnd3=StartValue;
				if (vStart3 == vEnd3)
				{
					CurrentValue = vStart3;
				}
				else
				{
					CurrentValue = Vector2.Lerp(vStart3, vEnd3, Timer / FadeOutDuration);
				}
				break;

		}
		return CurrentValue;
	}
	
	public void Reset()
	{
		Timer = 0;
		CurrentStep=0;
	}
}


[AddComponentMenu("Mibelio/G/GUI Timed Texture Morph")]
public class GUITimedTextureMorph : MonoBehaviour 
{
	public Texture2D SourceTexture;
	public GUIAnimatedItem Icono;
	public Rect DrawPosition;
	public GUITimedTextureMorphKeyFrame[] Keyframes;
	public string Text = string.Empty;
	int CurrentKeyFrame = 0;

	private void Start() 
	{
		Reset();
	}
	
	public void OnUpdate()
	{
		if (Keyframes.Length>0)
		{
			if (Utilidades.GetAvailTime() > Keyframes[CurrentKeyFrame].EndTime)
			{
				Keyframes[CurrentKeyFrame].Reset();
				Icono.texture.Init(0);
				CurrentKeyFrame++;
				if (CurrentKeyFrame > Keyframes.Length - 1)
				{
					CurrentKeyFrame = 0;
					Reset();
				}
			}
			else
			{
				// Timer advances one fixed step per call, while the switch to the next keyframe is
				// decided by the clock against EndTime.
				Keyframes[CurrentKeyFrame].Timer += Time.fixedDeltaTime;
			}
		}
	}

	public void Draw()
	{
		if (Keyframes.Length>0)
		{
			switch(Keyframes[CurrentKeyFrame].MorphType)
			{
				case GUITimedTextureMorphKeyFrame.MorphTypeEnum.MorphScale:
					Vector2 vCurrent = Keyframes[CurrentKeyFrame].GetValue();
					// Scaling keeps the top-left corner fixed: DrawPosition (100,50,200,100) at
					// (0.5,0.5) draws (100,50,100,50), and the 58-pixel icon goes to x 121, y 55.
					Rect rSourcePosition = new Rect(DrawPosition.xMin, DrawPosition.yMin, DrawPosition.width * vCurrent.x, DrawPosition.height * vCurrent.y);
					GUI.DrawTexture(rSourcePosition, SourceTexture);
					if (Icono != null)
					{						
						Icono.animationPosition = new Rect(rSourcePosition.xMax - rSourcePosition.width/2-29, rSourcePosition.yMin + (10 * vCurrent.y), 58, 58);
						GUIAnimated.DrawTexture(Icono);
					}
					if (Text != string.Empty)
						GUI.Label(new Rect(rSourcePosition.xMax - rSourcePosition.width / 2-29, rSourcePosition.yMax - 30 * vCurrent.y, 58, 20), Text, GUI.skin.GetStyle("RedNumbers"));
					break;
			}
		}
	}

	public void Reset()
	{
		float t = Utilidades.GetAvailTime();
		foreach(GUITimedTextureMorphKeyFrame k in Keyframes)
		{
			k.Reset();
			k.StartTime = t;
			// Keyframes are laid back to back: starting at time 10, durations 1+2+0.5 end the
			// first keyframe at 13.5, where the next one starts.
			t += k.FadeInDuration;
			t += k.StandDuration;
			t += k.FadeOutDuration;
			k.EndTime = t;
		}
	}
}
