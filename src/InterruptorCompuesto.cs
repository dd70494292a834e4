using UnityEngine;

/// <summary>
/// A switch with more logic than common
/// </summary>
[AddComponentMenu("Studio/I/Interruptor Compuesto")]
public class InterruptorCompuesto : MonoBehaviour
{
    /// <summary>
    /// Target hit count to turn 1st visual element (light) ON
    /// </summary>
    public int Target1 = 1;

    /// <summary>
    /// Target hit count to turn 2nd visual element (light) ON
    /// </summary>
    public int Target2 = 2;

    /// <summary>
    /// Delay to automatically turn OFF after hit
    /// </summary>
    public float DestroyDelay = 10f;

    /// <summary>
    /// 1st visual element (light, special effect)
    /// </summary>
    public LuzTestigo LuzTestigo1;

    /// <summary>
    /// 2nd visual element (light, special effect)
    /// </summary>
    public LuzTestigo LuzTestigo2;

    /// <summary>
    /// A door/portal/arch to open when the switch has reached the necesary hit count
    /// </summary>
    public GameObject Puerta;

    /// <summary>
    /// Hit counter
    /// </summary>
    public TargetCounter HitCounter;

    /// <summary>
    /// GUI item to display an countdown amount of time to being switched OFF
    /// </summary>
    public GUIAnimatedItem imgTimeout;

    /// <summary>
    /// Flag to avoid re-initializing GUI animation
    /// </summary>
    private bool InitTexAnimationFlag;

    /// <summary>
    /// Called by message from a target; each call counts one hit. The door opens when the count
    /// equals TargetQuantity exactly.
    /// </summary>
    public void OnExternalTrigger(BlancoTriggerExternoInfo info)
    {
        bool DoOpenDoor = false;

        // Check hit counter
        if (HitCounter != null)
        {
            // Increase hit counter
            HitCounter.CurrentQuantity++;

            // Reached needed hit count to open the door?
            if (HitCounter.CurrentQuantity == HitCounter.TargetQuantity)
            {
                // Equality, not >=, so a count reset by the timeout must climb back up to
                // TargetQuantity.
                DoOpenDoor = true;
            }

            // 1st target hit?
                if (HitCounter.CurrentQuantity == Target1)
            {
                // Turn 1st visual element (light) ON
                LuzTestigo1.ChangeState(true);

                // Set up automatic timeout function
                Invoke("OnReachTimeout", DestroyDelay);
            }
            else if (HitCounter.CurrentQuantity == Target2)
            {
                // Turn 2nd visual element (light) ON
                LuzTestigo2.ChangeState(true);
            }
        }
        else
        {
            // With no counter assigned, the first trigger opens the door at once.
            DoOpenDoor = true;
        }

        // Need to open the door/portal/arch
        if (DoOpenDoor && Puerta != null)
        {
            // Send to the door an external trigger declaration
            // passing this script as a parameter to the door
            Puerta.SendMessage("OnExternalTrigger",
                new BlancoTriggerExternoInfo(gameObject),
                SendMessageOptions.DontRequireReceiver);

            // Destroy this script to avoid raising hit counts again
            DestroyObject(GetComponent(typeof(InterruptorCompuesto)));
        }
    }

    /// <summary>
    /// GUI automatically timed out, reset everything
    /// </summary>
    public void OnReachTimeout()
    {
        // Turn OFF 1st visual element (light)
        LuzTestigo1.ChangeState(false);

        // Turn OFF 2nd visual element (light)
        LuzTestigo2.ChangeState(false);

        // Allow GUI to be re-initialized
        InitTexAnimationFlag = false;

        // Reset hit counter
        HitCounter.CurrentQuantity = 0;
    }

    /// <summary>
    /// Display an countdown amount of time to being switched OFF (automatically)
    /// </summary>
    public void OnGUI()
    {
        // The countdown is drawn only while the count sits exactly at Target1; reaching Target2
        // hides it.
        if (HitCounter != null && HitCounter.CurrentQuantity == Target1)
        {
            // Drawn only while in-game, so menus hide the timer, though the Invoke keeps running.
            if (Utilidades.GetAventura().Game.InGameActive)
            {
                // Position GUI item in screen
                imgTimeout.animationPosition = new Rect(
                    Screen.width / 2f - 29f, Screen.height - 68f,
                    58f, 58f);

                // Then Initialize it
                if (!InitTexAnimationFlag)
                {
                    // The animation lasts DestroyDelay seconds, in step with the Invoke that
                    // resets the switch.
                    imgTimeout.texture.duration = DestroyDelay;
                    imgTimeout.texture.Init(0);
                    // Setting the flag keeps later OnGUI passes from restarting the animation;
                    // OnReachTimeout clears it.
                    InitTexAnimationFlag = true;
                }

                // And draw it and wait for automatic timeout
                GUIAnimated.DrawTexture(imgTimeout);
            }
        }
    }

}
