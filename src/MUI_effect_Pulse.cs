using UnityEngine;

/// <summary>
/// Scales the object along a curve in repeating cycles, and can blink its own and its children's
/// renderers, forever or for a set time.
/// </summary>
public class MUI_effect_Pulse : MonoBehaviour
{
    public float time = 3; // The time of each pulse cycle in seconds.
    public bool startPulsing = true;
    public AnimationCurve scale; // The animation curve that controls the scaling over the pulse cycle.
    public float blinkFrequency = 0.5f;
    private float currentTime = 0; // The current time of the pulse cycle.
    private bool pulse; // Whether pulsing is active.
    private Vector3 localScale; // The original local scale of the object.
    private bool initialized; // Whether the object has been initialized.
    private bool blink;
    private float blinkTime;
    private float blinkCurrTime = 0;
	
	private bool isRendererEnabled = true;

	// Start is called once on execution.
    void Start()
    {
        localScale = transform.localScale;
        initialized = true;
        pulse = startPulsing;
	}

    void StopPulse()
    {
        pulse = false;
        currentTime = 0;
        // Before Start the stored scale is still zero, so it is not restored.
        if (initialized)
        {
            transform.localScale = localScale;
        }
    }

    void StartPulse()
    {
        pulse = true;
    }

	// Update is called once per frame.
    void Update()
    {
        if (pulse)
        {
            // The curve is sampled from 0 to 1 over each cycle and multiplies the scale captured
            // in Start.
            transform.localScale = localScale * scale.Evaluate(currentTime / time);
            if (Time.timeScale > 0)
            {
                // Dividing by timeScale keeps real-time speed under slow motion; when paused,
                // timeScale is 0 and the step is skipped.
                currentTime += Time.deltaTime / Time.timeScale;
            }
            if (currentTime > time)
            {
                // Subtracting keeps the overshoot: with time 3, 3.02 becomes 0.02.
                currentTime -= time;
            }
        }

        if (blink)
        {
            if (Time.timeScale > 0)
            {
                blinkCurrTime += Time.deltaTime / Time.timeScale;
            }

            // blinkFrequency is the time between toggles, so 0.5 gives 0.5 s on and 0.5 s off.
            if (blinkCurrTime >= blinkFrequency)
            {
                blinkCurrTime -= blinkFrequency;

                SetRendererEnabled(!isRendererEnabled);
            }

            // A blinkTime of 0 blinks until StopBlink; this countdown uses scaled time, so it
            // halts while paused.
            if (blinkTime > 0)
            {
                blinkTime -= Time.deltaTime;

                if (blinkTime <= 0)
                {
                    StopBlink();
                }
            }
        }
	}

    void StartBlink()
    {
        blink = true;
        blinkTime = 0;
        blinkCurrTime = 0;
    }

    void StopBlink()
    {
        blink = false;
        blinkTime = 0;
        blinkCurrTime = 0;

        SetRendererEnabled(true);
    }

    void StartBlinkTime(float time)
    {
        blink = true;
        blinkTime = time;
        blinkCurrTime = 0;
    }

    void SetRendererEnabled(bool set)
    {
		isRendererEnabled = set;

	    Renderer[] components = GetComponents<Renderer>();

	    foreach (Renderer r in components)
        {
            r.enabled = isRendererEnabled;
        }

	    // This includes inactive children and the object itself.
	    components = GetComponentsInChildren<Renderer>(true);

	    foreach (Renderer r in components)
        {
            r.enabled = isRendererEnabled;
        }
    }
}
