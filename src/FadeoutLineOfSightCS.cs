/*
 * Makes renderers that block the view from this object to a target semi-transparent, and restores
 * them once they stop blocking it. Each LateUpdate casts five parallel rays toward the target,
 * swaps the materials of any newly hit renderer for alpha copies, and records it in
 * fadedOutObjects. The same pass lowers alpha on recorded renderers still hit and raises it on the
 * rest, restoring the original materials when they are opaque again. ForceDetection feeds a single
 * hit into the same list.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/F/Fadeout Line of Sight (for Third Person Camera)")]
public class FadeoutLineOfSightCS : MonoBehaviour
{
    public Transform target;
	public LayerMask layerMask = 1 << 1;
    public float fadeSpeed = 1.0f;
    public float occlusionRadiusX = 5.0f;
	public float occlusionRadiusY = 10.0f;
    public float fadedOutAlpha = 0.75f;
	/// <summary>
	/// Per-renderer record: the materials to restore, the alpha copies currently shown, and whether
	/// any ray hit it this frame.
	/// </summary>
	class FadeoutLOSInfo
	{
		public Renderer renderer;
		public Material[] originalMaterials;
		public Material[] alphaMaterials;
		public bool needFadeOut = true;
	};
	System.Collections.ArrayList fadedOutObjects =
		new System.Collections.ArrayList();

    // Use this for initialization
    public void Start()
    {
		// Without an assigned target, the object tagged OcclusionAttach is used; if no such object
		// exists, reading its transform throws here.
		if(target==null)
        {
	        target = GameObject.FindGameObjectWithTag("OcclusionAttach").transform;
       	}
        
    }

	FadeoutLOSInfo FindLosInfo(Renderer r)
	{
		foreach(FadeoutLOSInfo info in fadedOutObjects)
		{
			if(r==info.renderer)
				return info;	
		}
		return null;
	}
	
	public void ForceDetection(RaycastHit hit)
	{
		Renderer r=hit.collider.renderer;

        // Skips missing or disabled renderers, renderers whose first material uses the additive
        // particle shader, and objects tagged DoNotFadeout.
        if (r==null || 
            r.enabled == false || 
            r.sharedMaterial.shader.name=="Particles/Additive" || 
            r.gameObject.tag == "DoNotFadeout")
            return;

        FadeoutLOSInfo info = FindLosInfo(r);
		if(info==null)
		{
			info = new FadeoutLOSInfo();
			info.originalMaterials = r.sharedMaterials;
			info.alphaMaterials = new Material[info.originalMaterials.Length];
			info.renderer = r;
			
			for(int i=0;i<info.originalMaterials.Length;i++)
			{
				// Each copy uses the alpha shader with the original texture and colour, but alpha
				// is forced to 1 so fading starts from opaque; materials without _Color get white.
				Material m = new Material(Shader.Find("Alpha/Diffuse"));                
				m.mainTexture = info.originalMaterials[i].mainTexture;
                
                try
                {
				    if(info.originalMaterials[i].HasProperty("_Color"))
                    {
					    m.color = info.originalMaterials[i].color;
                        m.color = new Color(m.color.r, m.color.g, m.color.b, 1);
				    }
				    else
                    {
					    m.color = new Color( 1, 1, 1, 1);
                    }
                }
                catch
                {
                }
                info.alphaMaterials[i]=m;
			}
				
			r.sharedMaterials=info.alphaMaterials;
			fadedOutObjects.Add(info);
		}
		else
		{
			info.needFadeOut = true;
		}
    }
	
	// Update is called once per frame
	private void LateUpdate()
	{   
		Vector3 ourPos = transform.position;
		Vector3 targetPos = target.position;
		float distTRToTarget = Vector3.Distance(targetPos, ourPos);

		// needFadeOut is rebuilt every frame: all flags are cleared here and only this frame's ray
		// hits set them again, so a ForceDetection mark lasts until the next LateUpdate.
		foreach(FadeoutLOSInfo info in fadedOutObjects)
			info.needFadeOut = false;
		
		// Ray origins are this object's position plus offsets up, down, right and left in local
		// axes; with radii 5 and 10, origins sit 10 units above and below and 5 to each side.
		Vector3[] directions =
		{
			new Vector3(0, 0, 0),
			new Vector3(0, occlusionRadiusY, 0),
			new Vector3(0, -occlusionRadiusY, 0),
			new Vector3(occlusionRadiusX, 0, 0),
			new Vector3(-occlusionRadiusX, 0, 0)
		};

		foreach(Vector3 d in directions)
		{
			Vector3 v = transform.TransformDirection(d);
	     	// Each ray points along the object-to-target direction and is as long as that
	     	// distance; RaycastAll returns every hit, not just the first.
	     	RaycastHit[] r=Physics.RaycastAll(ourPos + v, targetPos - ourPos , distTRToTarget, layerMask.value);
	        
            foreach(RaycastHit hit in r)
			{
		        Renderer m = hit.collider.renderer;
                
                if (m==null || 
                    m.enabled == false || 
                    m.sharedMaterial.shader.name=="Particles/Additive" || 
                    m.gameObject.tag == "DoNotFadeout")
                    continue;

                // Same material swap as ForceDetection, applied to each ray hit.
                FadeoutLOSInfo info = FindLosInfo(m);
				if(info==null)
				{
					info = new FadeoutLOSInfo();
					info.originalMaterials = m.sharedMaterials;
					info.alphaMaterials = new Material[info.originalMaterials.Length];
					info.renderer = m;
					
					for(int i=0;i<info.originalMaterials.Length;i++)
					{
						Material m2 = new Material(Shader.Find("Alpha/Diffuse"));
						m2.mainTexture = info.originalMaterials[i].mainTexture;                        
					    
                        try
                        {
					        if(info.originalMaterials[i].HasProperty("_Color"))
                            {
						        m2.color = info.originalMaterials[i].color;
                                m2.color = new Color(m2.color.r, m2.color.g, m2.color.b, 1);
					        }
					        else
                            {
						        m2.color = new Color(1, 1, 1, 1);
                            }
                        }
                        catch
                        {
                        }

                        info.alphaMaterials[i] = m2;
					}
						
					m.sharedMaterials = info.alphaMaterials;
					fadedOutObjects.Add(info);
				}
				else
				{
					info.needFadeOut = true;
				}
			}
		}
		
		float finalAlpha;

		// With fadeSpeed 1 and a 0.02 s frame, alpha changes by 0.02 per frame, so a material
		// falls from 1 to the default floor 0.75 in about 13 frames.
		float vanishSpeed = fadeSpeed * Time.deltaTime;

		for(int i=0;i<fadedOutObjects.Count;i++)
		{
            finalAlpha = 0;

			FadeoutLOSInfo info =
				fadedOutObjects[i] as FadeoutLOSInfo;
			
			if(info.needFadeOut)
			{
				foreach(Material m in info.alphaMaterials )
				{
					finalAlpha = m.color.a;
					finalAlpha -= vanishSpeed;
					finalAlpha = Mathf.Max(finalAlpha, fadedOutAlpha);

					m.color = new Color(  
                        m.color.r, 
                        m.color.g, 
                        m.color.b,
                        finalAlpha
						);
				}
			}
			else
			{
				int fadedInCount = 0;
				foreach(Material m in info.alphaMaterials )
				{
					finalAlpha = m.color.a;
					finalAlpha += vanishSpeed;
					finalAlpha = Mathf.Min(finalAlpha, 1.0f);
					
					m.color = new Color(  
                        m.color.r,
						m.color.g, 
                        m.color.b,
						finalAlpha
						);
					// A material counts as restored at alpha 0.99; the renderer gets its originals
					// back only when every one of its materials has reached that.
					if(finalAlpha >= 0.99)
						fadedInCount++;
				}	
				if(fadedInCount==info.alphaMaterials.Length)
				{
                    if (info.renderer)
                    {
                        info.renderer.sharedMaterials = info.originalMaterials;
                    }
					// restore to the original materials
					
					foreach(Material m in info.alphaMaterials )
					{
						Destroy(m);
					}
					fadedOutObjects.RemoveAt(i);
					// Step back after removal so the entry that shifted into slot i is not
					// skipped.
					i--;
				}
				
			}
		}
	}
}
