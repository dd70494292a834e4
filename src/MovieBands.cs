/*
 * Runs the intro sequence. Start marks the CAventura sequence as active, resets the time scale and
 * plays the camera clip. OnGUI draws black bands, the full-screen image of the attached GUITexture
 * and, once enabled, a flickering caption. The steps are chosen by OnCameraClipEnd from a string.
 * Apart from Update, which sends "LoadMenu" on a skip key, nothing here calls it, so the other
 * values must arrive by name, as Unity animation events deliver them. Scene objects are looked up
 * by name with suffixes 1 to 3.
 */
using UnityEngine;

/// <summary>
/// Intro campaign image sequence
/// </summary>
[AddComponentMenu("Studio/M/Movie Bands C#")]
public class MovieBands :  MonoBehaviour 
{

	/// <summary>
	/// Must hold the styles BlackBackground and MainLogoFont used by ShowSequenceGUI.
	/// </summary>
	public GUISkin mainmenuSkin;
    public Material CorpseMaterial;
    /// <summary>
    /// Scratch references reused by the OnCameraClipEnd steps; each loop pass overwrites them.
    /// </summary>
    private GameObject corpse;
    private GameObject corpseMesh;
    private SkinnedMeshRenderer smr;
    private GameObject energy;
	private GameObject bossBullet;
    private GameObject Flame;
    private GameObject SparksDone;
    private GameObject Smoke;
    private ParticleRenderer pr;
    private ParticleEmitter FlamePE;
    private ParticleEmitter SparksDonePE;
    private ParticleEmitter SmokePE;
	/// <summary>
	/// Set only by the ShowName step and never cleared in this class.
	/// </summary>
	private bool ShowCaption = false;

    private GameObject BackMusic;
    private GameObject BackChoir;
    private CAventura Aventura;

    // Use this for initialization
	void Start () 
    {
        BackMusic = GameObject.Find("BackgroundMusic");
        BackChoir = GameObject.Find("BackgroundChoir");

        Aventura = FindObjectOfType(typeof(CAventura)) as CAventura;
        if (Aventura != null)
        {
            Aventura.SetSequenceActive(true);
        }

        // Restores normal speed whatever value it held before, so the camera clip and the physics
        // steps run.
        Time.timeScale = 1;
        // The clip name must exist on the camera's Animation component.
        camera.animation.Play("CameraIntroNivel1");
	}

    void OnGUI()
    {
        ShowSequenceGUI();
    }

    /// <summary>
    /// Skip to the game when a control key is pressed
    /// </summary>
    void Update()
    {
        // GetKey is true on every frame the key is held, so LoadMenu can run several times before
        // the new scene loads.
        if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Space))
        {
            OnCameraClipEnd("LoadMenu");
        }
    }

    /// <summary>
    /// Draw intro image sequence
    /// </summary>
	private void ShowSequenceGUI()
	{
		GUI.skin = mainmenuSkin;

        // Draw black bands
        GUI.Box(
            new Rect(0, 0, Screen.width*2, 60),
            string.Empty,
            GUI.skin.GetStyle("BlackBackground"));
        // The bottom band starts 60 pixels above the lower edge and its extra height lies off
        // screen, so on a 600 pixel screen it covers rows 540 to 600.
        GUI.Box(
            new Rect(0, Screen.height - 60, Screen.width * 2, Screen.height),
            string.Empty,
            GUI.skin.GetStyle("BlackBackground"));

        // Draw image sequence
        GUI.color = guiTexture.color;
        // Uses the GUITexture's colour as the tint for the stretched full-screen image.
        GUI.DrawTexture(
            new Rect(0, 0, Screen.width, Screen.height),
            guiTexture.texture,
            ScaleMode.StretchToFill, false, 1f);

        if (ShowCaption)
        {
            GUIStyle gLogoTemp = new GUIStyle(GUI.skin.GetStyle("MainLogoFont"));
            // Alpha is drawn from 0.75 to 1.75 on each OnGUI call, which makes the caption
            // flicker.
            gLogoTemp.normal.textColor = new Color(1f, 0, 0, Random.value + 0.75f);
            GUI.color = Color.white;
            GUI.Label(
                new Rect(0, 80, Screen.width, 200),
                "Wizzard 7",
                gLogoTemp);
        }
	}

    /// <summary>
    /// Callback for timed image sequence disappear effect
    /// </summary>
    /// <param name="someValue">Miscellaneous value passed to event system</param>
    void OnCameraClipEnd(string someValue)
    {
        // Strings not listed are ignored.
        switch (someValue)
        {
            case "PlayPiano":
                {
                    BackMusic.audio.Play();
                }
                break;
            case "StartCorpse":
                {
                    BackChoir.audio.Play();

                    // Handles the three numbered puppets, suffixes 1 to 3.
                    for (int i = 1; i < 4; i++)
                    {
                        bossBullet = GameObject.Find("FireLineBullet" + i.ToString());
                        // Separamos el cuerpo
                        corpse = GameObject.Find("Corpse" + i.ToString());
                        // Clearing isKinematic hands the body to physics; the force pushes it
                        // opposite to where the matching bullet faces.
                        corpse.rigidbody.isKinematic = false;
                        corpse.rigidbody.AddForce(bossBullet.transform.forward * -15000);
                        // The head is only released, with no force applied.
                        corpse = GameObject.Find("CorpseHead" + i.ToString());
                        corpse.rigidbody.isKinematic = false;

                        // Cambiamos la textura y transparencia de la marioneta
                        corpseMesh = GameObject.Find("CorpseMesh" + i.ToString());
                        smr = corpseMesh.GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
                        smr.material = CorpseMaterial;
                    }
                }
                break;
            case "SpawnEnergy":
                {
                    // Spawn energy ball
                    for (int w = 1; w < 4;w++ )
                    {
                        bossBullet = GameObject.Find("FireLineBullet" + w.ToString());
                        Flame = GameObject.Find("Flame" + w.ToString());
                        SparksDone = GameObject.Find("SparksDone" + w.ToString());
                        Smoke = GameObject.Find("Smoke" + w.ToString());
                        FlamePE = Flame.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
                        SparksDonePE = SparksDone.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
                        SmokePE = Smoke.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
                        // Zeroing emission, energy and size stops the three emitters from
                        // producing visible new particles.
                        FlamePE.maxEmission = 0f;
                        FlamePE.maxEnergy = 0f;
                        FlamePE.maxSize = 0f;
                        SparksDonePE.maxEmission = 0f;
                        SparksDonePE.maxEnergy = 0f;
                        SparksDonePE.maxSize = 0f;
                        SmokePE.maxEmission = 0f;
                        SmokePE.maxEnergy = 0f;
                        SmokePE.maxSize = 0f;
                    }
                }
                break;
            case "RemoveShoot":
                {
                    // Spawn energy ball
                    for (int w = 1; w < 4; w++)
                    {
                        bossBullet = GameObject.Find("FireLineBullet" + w.ToString());
                        Flame = GameObject.Find("Flame" + w.ToString());
                        SparksDone = GameObject.Find("SparksDone" + w.ToString());
                        Smoke = GameObject.Find("Smoke" + w.ToString());
                        // Hides the three effect renderers and shows the particles under the
                        // matching Energia object instead.
                        pr = Flame.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer;
                        pr.enabled = false;
                        pr = SparksDone.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer;
                        pr.enabled = false;
                        pr = Smoke.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer;
                        pr.enabled = false;
                        energy = GameObject.Find("Energia" + w.ToString());
                        pr = energy.GetComponentInChildren(typeof(ParticleRenderer)) as ParticleRenderer;
                        pr.enabled = true;
                    }
                }
                break;
            case "DeleteBossBullets":
                {
                    for (int w = 1; w < 4;w++ )
                    {
                        bossBullet = GameObject.Find("FireLineBullet" + w.ToString());
                        // StartCorpse reads these bullets' transforms by name, so it must run
                        // before this step.
                        DestroyObject(bossBullet);
                    }
                }
                break;
		case "ShowName":
			{
				// The corpse field is reused here for the boss light.
				corpse = GameObject.Find("BossLight");
				corpse.light.enabled = true;
				ShowCaption = true;
			}
			break;
            case "LoadMenu":
            {
                // Quit intro and go to main menu
                Application.LoadLevel("GameStartup");

                if (Aventura != null)
                {
                    Aventura.SetMenuActive(true);
                    Aventura.SetSequenceActive(false);
                }
            }
            break;
        }
    }
}
