/*
 * Models the player's oil lamp. Fill, capped at 100 by pickups, burns down each frame at the
 * current preset's burnfactor. Q and E step between the LOW, NORMAL and HIGH presets, which set
 * light range, colour, flicker bounds and which particle systems emit, and two UI bars show the
 * fill. When fill drops below zero, the lights and fires fade and the player is flagged dead,
 * unless the Endzone intercepts and switches the lamp off. Start builds the preset table that
 * every other method indexes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Lamp : MonoBehaviour
{    
    public enum Intensity {LOW, NORMAL, HIGH};
    /// <summary>
    /// The enum order LOW &lt; NORMAL &lt; HIGH is relied on when stepping by ±1 and in the flicker
    /// formulas that use (int)current.
    /// </summary>
    public Intensity current = Intensity.NORMAL, changingTo;
    
    [System.Serializable]
    public struct LampPreset
    {
        public float range; //radius
        public Color lightColor;
        public float intensity;
        public List<ParticleSystem> ps;
        public float burnfactor;
    }
    
    /// <summary>
    /// Filled in Start from the three presets; indexing it before Start throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<Intensity, LampPreset> table = new Dictionary<Intensity, LampPreset>();
    public LampPreset presetLOW, presetDEFAULT, presetHIGH;

    public Light lampLight;
    public firelight lampLightflicker;
    public Material lampMaterial;
    
    public TextMeshProUGUI   lampLightDisplay,lampRangeDisplay,modeDisplay;

    public float maxRad = 30, minRad = 5, currentRadius = 15;
    
    public float baseBurnSpeedMod = 1;

    public List<firelight> firelights = new List<firelight>();
    public List<ParticleSystem> fires  = new List<ParticleSystem>();

    public Light ambientLight;

    public float startLevel, maxLevel, currentLevel;

    public Color maxColor, minColor;

    private float maxAmbient;
    public bool paused = false;

    public Transform FillLow;
    /// <summary>
    /// Full X scales of the two fill bars, captured in Start; SetFillDisplay scales the bars
    /// against these.
    /// </summary>
    private float highmaxX;
    public Transform FillHigh;
    private float lowmaxX;
    /// <summary>
    /// Fuel amount: 0 to 50 drives the low bar and 50 to 100 the high bar, and a value below 0
    /// means the lamp has run dry.
    /// </summary>
    public float fill;

    public firelight lamponlyflicker;
    // Start is called before the first frame update
    private bool firstTime = true;
    void Start()
    {
        currentLevel = startLevel;
        maxAmbient = ambientLight.intensity;

        table.Add(Intensity.LOW, presetLOW);
        table.Add(Intensity.NORMAL, presetDEFAULT);
        table.Add(Intensity.HIGH, presetHIGH);
        highmaxX = FillHigh.localScale.x;
        lowmaxX = FillLow.localScale.x;

        lampLight.range = table[current].range;
        lampLight.color = table[current].lightColor;
        // The flicker floor is always derived from the LOW preset, 0.3 below its intensity and
        // clamped at 0; only the ceiling follows the current preset.
        lampLightflicker.minIntensity = Mathf.Max(table[Intensity.LOW].intensity - 0.3f, 0); 
        lampLightflicker.maxIntensity = table[current].intensity;
        
        // Only the current preset's particle systems emit, and all others are switched off.
        foreach (var i in table)
        {
            foreach (ParticleSystem p in i.Value.ps)
            {
                p.enableEmission = (i.Key == current);
            }
        }

        // Lamp-only flicker scales with the enum index: LOW (0) gives 0.2 to 0.6, NORMAL (1) gives
        // 0.4 to 0.9 and HIGH (2) gives 0.6 to 1.2.
        lamponlyflicker.minIntensity = ((int)current + 1) * 0.2f;
        lamponlyflicker.maxIntensity = ((int)current + 1) * 0.3f + 0.3f;
    }

    // Update is called once per frame
    void Update()
    {
        // The intensity changes first, so this frame's burn uses the new burnfactor, and the
        // display then reflects the updated fill.
        ModulateRange();
        BurnDown();
        SetFillDisplay();
    }

    /// <summary>
    /// Example: a fill of 25 sets the low bar to half its width with the high bar hidden, and a
    /// fill of 75 shows a full low bar with a half-width high bar.
    /// </summary>
    void SetFillDisplay()
    {
        if (fill < 50 && fill > 0)
        {
            FillHigh.gameObject.SetActive(false);
            FillLow.localScale = new Vector3(lowmaxX * fill / 50, FillLow.localScale.y, FillLow.localScale.z);
        }

        if (fill >= 50)
        {
            FillHigh.gameObject.SetActive(true);
            FillLow.localScale = new Vector3(lowmaxX, FillLow.localScale.y, FillLow.localScale.z);
            FillHigh.localScale = new Vector3(highmaxX * (fill - 50) / 50, FillHigh.localScale.y, FillHigh.localScale.z);
        }

        // The first branch excludes 0, so this branch alone handles a fill of exactly zero.
        if (fill <= 0)
        {
            FillHigh.gameObject.SetActive(false);
            FillLow.gameObject.SetActive(false);
        }
    }
    void ModulateRange()
    {
        if(itIsOff) return;
        
        // Low fuel forces LOW regardless of input; at a fill of 5 or less, E is also refused by
        // the fill > 5 check further down.
        if(fill <= 5 && current > Intensity.LOW)
        {
            current = Intensity.LOW;
            lampLight.range = table[Intensity.LOW].range;
            lampLight.color = table[Intensity.LOW].lightColor;
            lampLightflicker.minIntensity = Mathf.Max(table[Intensity.LOW].intensity - 0.3f, 0); 
            lampLightflicker.maxIntensity = table[Intensity.LOW].intensity;

            foreach (var i in table)
            {
                foreach (ParticleSystem p in i.Value.ps)
                {
                    p.enableEmission = (i.Key == current);
                }
            }
            lamponlyflicker.minIntensity = ((int)current + 1) * 0.2f;
            lamponlyflicker.maxIntensity = ((int)current + 1) * 0.3f + 0.3f;
        }

        else if (Input.GetKeyDown(KeyCode.Q) && fill > 0)
        {
            // Stepping below LOW yields an out-of-range enum value, which the next line clamps
            // back.
            current = current - 1;

            if(current < Intensity.LOW) current = Intensity.LOW;

            lampLight.range = table[current].range;
             lampLight.color = table[current].lightColor;
            lampLightflicker.minIntensity = Mathf.Max(table[Intensity.LOW].intensity - 0.3f, 0); 
             lampLightflicker.maxIntensity = table[current].intensity;

            foreach (var i in table)
            {
                foreach (ParticleSystem p in i.Value.ps)
                {
                    p.enableEmission = (i.Key == current);
                }
            }

            lamponlyflicker.minIntensity = ((int)current + 1) * 0.2f;
            lamponlyflicker.maxIntensity = ((int)current + 1) * 0.3f + 0.3f;
        }
        else if (Input.GetKeyDown(KeyCode.E) && fill > 5)
        {
            // As with Q, stepping past HIGH is clamped back on the next line.
            current = current + 1;

            if(current > Intensity.HIGH) current = Intensity.HIGH;

            lampLight.range = table[current].range;
             lampLight.color = table[current].lightColor;
            lampLightflicker.minIntensity = Mathf.Max(table[Intensity.LOW].intensity - 0.3f, 0); 
            lampLightflicker.maxIntensity = table[current].intensity;

            foreach (var i in table)
            {
                foreach (ParticleSystem p in i.Value.ps)
                {
                    p.enableEmission = (i.Key == current);
                }
            }

            lamponlyflicker.minIntensity = ((int)current + 1) * 0.2f;
            lamponlyflicker.maxIntensity = ((int)current + 1) * 0.3f + 0.3f;
        }
    }

    void BurnDown()
    {
        if(itIsOff)  return;
        if (!paused && !Pausemenu.instance.active) {
            // Burning stops while a cutscene pauses the lamp or the pause menu is open. Example: a
            // burnfactor of 2 removes 2 fill per second, so 100 fill lasts 50 seconds.
            fill -= Time.deltaTime *  table[current].burnfactor;
        }

        if (fill < 0)
        {
            // Inside the end zone, running dry switches the lamp off through the Endzone instead
            // of killing the player.
            if(Endzone.instance.inside)
            {
                Endzone.instance.TurnOfLamp();
                return;
            }
            // While that delayed switch-off is pending, the death sequence below is skipped.
            if(Endzone.instance.IsInvoking("DoTurenOffLamp")) return;
            
            // Each frame below zero, every flicker bound drops by deltaTime, clamped at 0, so the
            // lights fade at one unit of intensity per second.
            lampLightflicker.minIntensity = Mathf.Max(0, lampLightflicker.minIntensity - Time.deltaTime); 
            lampLightflicker.maxIntensity = Mathf.Max(0, lampLightflicker.maxIntensity - Time.deltaTime);
            lamponlyflicker.minIntensity = Mathf.Max(0, lamponlyflicker.minIntensity - Time.deltaTime);
            lamponlyflicker.maxIntensity = Mathf.Max(0, lamponlyflicker.maxIntensity - Time.deltaTime);

            foreach (firelight f in firelights)
            {
                f.maxIntensity = Mathf.Max(0, f.maxIntensity - Time.deltaTime);
                f.minIntensity = Mathf.Max(0, f.minIntensity - Time.deltaTime);
            }

            foreach (ParticleSystem p in fires)
            {
                p.enableEmission = false;
            }

            foreach (var ps in table[Intensity.LOW].ps)
            {
                ps.enableEmission = false;
            }

            ambientLight.intensity = Mathf.Max(ambientLight.intensity - Time.deltaTime, 0);
            // Set every frame while empty; Pausemenu polls this flag to run the game-over fade.
            PlayerController.thePlayer.dead = true;
        }
    }

    bool itIsOff = false;

    public void TurnOffLamp()
    {
        // Stops ModulateRange and BurnDown from doing anything further; only the emissions and the
        // lamp flickers are zeroed here, while the fires list and the ambient light are left as
        // they are.
        this.itIsOff = true;
        foreach (var i in table)
        {
            foreach (ParticleSystem p in i.Value.ps)
            {
                p.enableEmission = false;
            }
        }
        lampLightflicker.minIntensity = 0; 
        lampLightflicker.maxIntensity = 0;
        lamponlyflicker.minIntensity = 0;
        lamponlyflicker.maxIntensity = 0;
    }

    public void PickupFuel(float amount)
    {
        // A run-dry lamp (negative fill) is not refilled, though the sound still plays. Example: a
        // fill of 90 plus 25 gives 100, not 115.
        if(fill >= 0)
        {
            fill = Mathf.Min(fill + amount, 100);
        }
        GetComponent<AudioSource>().Play();
        // The tutorial hint is queued only on the first pickup.
        if(firstTime)
        {
            firstTime = false;
            Tutorial.instance.EnqueueMessage("Picking up cans of oil refilles some of your lamps fuel.");
        }
    }
}
