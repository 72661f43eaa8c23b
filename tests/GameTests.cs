/*
 * One test for each thing a player does, then the rules it rests on, grouped with it. Each test
 * builds its scene with the start's own builders and types the commands a user types.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Clears every object an earlier test left and resets the static time scale and quit flag,
    /// which the pause and Quit tests change, before loading the scene and typing the commands.
    /// </summary>
    static void Open(int scene, params string[] commands)
    {
        foreach (GameObject g in Engine.objects.ToList()) { UnityEngine.Object.Destroy(g); }
        Engine.Frame();
        Time.timeScale = 1;
        Engine.quit = false;
        Scenes.Register();
        Program.Load(scene);
        Do(commands);
    }

    /// <summary>
    /// Only the last command's status is returned; with no commands the result is null.
    /// </summary>
    static string Do(params string[] commands)
    {
        string status = null;
        foreach (string command in commands) { status = Program.Run(command); }
        return status;
    }
    /// <summary>
    /// Gives null when no object has the name, so Assert.Null on it checks that an object was
    /// destroyed, as with the oil can and the key.
    /// </summary>
    static GameObject Obj(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    static T Get<T>(string name) => Obj(name).GetComponent<T>();
    static Lamp lamp => PlayerController.thePlayer.GetComponentInChildren<Lamp>();
    static Vector3 PlayerAt => PlayerController.thePlayer.transform.position;
    static bool Playing(string name) => Get<AudioSource>(name).isPlaying;
    static bool Active(string name) => Obj(name).activeInHierarchy;
    /// <summary>
    /// Null while the Prompt object is inactive, so Assert.Null means the prompt is hidden, not
    /// just that its text is empty.
    /// </summary>
    static string Prompt => Active("Prompt") ? Get<TextMeshProUGUI>("Prompt text").text : null;

    /// <summary>
    /// A body with a Rigidbody and a box but none of the player's parts; the stub's CheckTriggers
    /// tests only colliders whose object has a Rigidbody, so without it no trigger would notice the
    /// crate at all.
    /// </summary>
    static GameObject Intruder(Vector3 at)
    {
        GameObject crate = new GameObject("Crate");
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<Collider>();
        crate.transform.position = at;
        return crate;
    }

    [Fact]
    public void Play_and_Level_buttons_load_the_level()
    {
        Open(0, "click Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Open(0, "click Level");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Quit_button_ends_the_program()
    {
        Open(0, "click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Menu_sliders_mute_and_options_hold_the_settings()
    {
        Open(0, "slide Volume 0.4", "slide Horizontal 2", "slide Vertical 3", "click Mute");
        Assert.Equal((0.4f, 2f, 3f, true), (SettingsData.instance.masterVolume, SettingsData.instance.horizontalSensivity, SettingsData.instance.verticalSensivity, SettingsData.instance.muteMusic));
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.True(Active("Check mark"));
        Assert.False(Playing("Menu music"));
        Get<Slider>("Volume").value = 0;
        Do("click Options");
        // The slider was set to 0 by hand, so reading 0.4 again after Options shows that Options
        // refills the sliders from SettingsData.
        Assert.Equal(0.4f, Get<Slider>("Volume").value);
        // A second Mute click turns the setting back off, and the menu music starts again.
        Do("click Mute");
        Assert.True(Playing("Menu music"));
    }

    [Fact]
    public void Menu_buttons_answer_the_pointer()
    {
        Open(0);
        string status = Do("hover Play");
        OwnButton play = Get<OwnButton>("Play");
        Assert.Equal(play.description, Get<TextMeshProUGUI>("Description").text);
        Assert.Equal(play.hovercolor, Get<Image>("Play image").color);
        Assert.Equal(play.hovercolor, Get<Camera>("Studio camera").backgroundColor);
        Assert.Contains("Play sound, hover click", status);
        Do("leave Play");
        Assert.Equal("", Get<TextMeshProUGUI>("Description").text);
        Assert.Equal(Color.white, Get<Image>("Play image").color);
        // The stub OpenURL only writes "open " and the URL to standard output, so swapping
        // Console.Out captures it; the writer is restored before the assert reads it.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        Do("click Website");
        Console.SetOut(console);
        Assert.Contains("open " + Get<OwnButton>("Website").url, printed.ToString());
    }

    [Fact]
    public void Settings_survive_the_load_and_apply_to_the_new_scene()
    {
        Open(0, "slide Volume 0.3", "click Mute");
        // Resetting the listener here means the 0.3 checked after loading can only come from
        // settings applied in the new scene.
        AudioListener.volume = 1;
        Do("click Play");
        // Exactly one SettingsData object must exist after the load, so the carried settings are
        // not duplicated by the new scene's own.
        Assert.Single(Engine.objects, g => g.GetComponent<SettingsData>() != null);
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.False(Playing("Music source"));
    }

    [Fact]
    public void Keys_walk_and_the_mouse_turns_by_the_sensitivities()
    {
        Open(1);
        SettingsData.instance.horizontalSensivity = 2;
        // Mouse X of 45 times sensitivity 2 turns the player 90°, so holding W for 1 s walks about
        // 6 units along +x while z stays near 0; mouse Y 10 tilts the camera up.
        Do("mouse 45 10", "hold W 1");
        Assert.InRange(PlayerAt.x, 5.5f, 6.5f);
        Assert.InRange(PlayerAt.z, -0.1f, 0.1f);
        Assert.True(Camera.main.transform.forward.y > 0.1f);
        Assert.True(Playing("Player"));
    }

    [Fact]
    public void Lamp_burns_by_intensity_and_steps_with_Q_and_E()
    {
        // The lamp starts at 60, and one second on DEFAULT leaves about 59, so DEFAULT burns about
        // 1 per second.
        Open(1, "wait 1");
        Assert.InRange(lamp.fill, 58.9f, 59.1f);
        Do("press E", "wait 1");
        Assert.Equal(Lamp.Intensity.HIGH, lamp.current);
        // One second on HIGH takes it from about 59 to about 57, about 2 per second.
        Assert.InRange(lamp.fill, 56.8f, 57.1f);
        Assert.Equal(lamp.presetHIGH.range, lamp.lampLight.range);
        Assert.True(lamp.presetHIGH.ps[0].enableEmission);
        Assert.False(lamp.presetDEFAULT.ps[0].enableEmission);
        Assert.InRange(lamp.FillHigh.localScale.x, 0.13f, 0.15f);
        float first = lamp.lampLight.intensity;
        // After 0.1 s the flicker has changed the intensity, but it must stay between these
        // bounds.
        Do("wait 0.1");
        Assert.NotEqual(first, lamp.lampLight.intensity);
        Assert.InRange(lamp.lampLight.intensity, lamp.presetLOW.intensity - 0.3f, lamp.presetHIGH.intensity);
    }

    [Fact]
    public void Lamp_drops_to_LOW_at_5_refuses_E_and_stays_LOW_on_Q()
    {
        Open(1);
        lamp.fill = 5;
        // At a fill of 5, one short wait is enough for the lamp to drop to LOW by itself.
        Do("wait 0.1");
        float fill = lamp.fill;
        Do("press E");
        Assert.Equal(Lamp.Intensity.LOW, lamp.current);
        // E is refused, and the expected fill allows for two frames of LOW burning during the
        // press, checked to 4 decimal places.
        Assert.Equal(fill - 2 * Time.deltaTime * lamp.presetLOW.burnfactor, lamp.fill, 4);
        Assert.Equal(lamp.presetLOW.range, lamp.lampLight.range);
        Do("press Q");
        Assert.Equal(Lamp.Intensity.LOW, lamp.current);
    }

    [Fact]
    public void Out_of_fuel_the_light_fades_and_the_game_is_over()
    {
        Open(1);
        // At about 1 per second, a fill of 0.5 runs out well within the 2 s wait.
        lamp.fill = 0.5f;
        Do("wait 2");
        Assert.True(PlayerController.thePlayer.dead);
        Assert.True(Playing("Breathing"));
        Assert.True(Active("Game over"));
        Assert.True(Get<TextMeshProUGUI>("Game over text").color.a > 0);
        Assert.True(lamp.firelights[0].maxIntensity < 1.2f);
        Assert.False(Active("Game over buttons"));
        // A dead player does not move on W, and the game over buttons appear only after several
        // more seconds.
        Do("hold W 1", "wait 4");
        Assert.Equal(0, PlayerAt.z);
        Assert.True(Active("Game over buttons"));
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
    }

    [Fact]
    public void Oil_can_refuels_plays_and_goes_with_a_hint_that_clears()
    {
        Open(1, "hold W 0.5");
        // Starting at 60, the can adds 20, and half a second of burning leaves between 79 and 80.
        Assert.InRange(lamp.fill, 79, 80);
        Assert.True(Playing("Lamp"));
        Assert.Null(Obj("Oil can 1"));
        Assert.NotEqual("", Get<TextMeshProUGUI>("Tutorial").text);
        Do("wait 10");
        Assert.Equal("", Get<TextMeshProUGUI>("Tutorial").text);
    }

    [Fact]
    public void Oil_cans_cap_at_100_refuel_no_empty_lamp_and_ignore_others()
    {
        Open(1);
        // Standard error is captured so the test can require that a crate entering the can's
        // trigger writes nothing there, and the can stays.
        TextWriter console = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        Intruder(Obj("Oil can 2").transform.position);
        Do("wait 0.1");
        Console.SetError(console);
        Assert.Equal("", errors.ToString());
        Assert.NotNull(Obj("Oil can 2"));
        lamp.fill = 95;
        Do("hold W 0.5");
        // 95 plus 20 is capped at 100, and half a second of burning keeps it above 99.5.
        Assert.InRange(lamp.fill, 99.5f, 100);
        // A fill below zero counts as empty, and picking up fuel leaves it at -1.
        lamp.fill = -1;
        lamp.PickupFuel(20);
        Assert.Equal(-1, lamp.fill);
    }

    [Fact]
    public void Prompt_shows_in_range_and_F_calls_the_target()
    {
        // Turning 90° to the left faces the key from the start position.
        Open(1, "mouse -90 0");
        Assert.Equal("F - Take the key", Prompt);
        // After stepping back out of range the prompt is hidden, and F does not take the key.
        Do("hold S 0.5", "press F");
        Assert.Null(Prompt);
        Assert.NotNull(Obj("Key"));
        // Back in range but turned away, no prompt shows.
        Do("hold W 0.5", "mouse 90 0");
        Assert.Null(Prompt);
    }

    [Fact]
    public void Key_unlocks_the_canyon_gate()
    {
        Open(1, "mouse -90 0", "press F");
        Assert.True(Active("Key icon"));
        Assert.True(Playing("Key sound"));
        Assert.Null(Obj("Key"));
        Do("hold W 0.5");
        Assert.Equal("F - Unlock the gate", Prompt);
        Do("press F");
        Assert.False(Active("Lock"));
        Assert.False(Active("Key icon"));
        Assert.True(Playing("Key turn"));
        // The gate is still closed right after unlocking and is opening one second later.
        Assert.Equal(Gate.DoorState.closed, Get<Gate>("Canyon gate").myState);
        Do("wait 1");
        Assert.Equal(Gate.DoorState.opening, Get<Gate>("Canyon gate").myState);
    }

    [Fact]
    public void Lever_opens_its_gate_in_a_cutscene_once()
    {
        Open(1, "mouse 90 0", "press F");
        Assert.True(Get<Lever>("Lever").run);
        Assert.True(Playing("Lever"));
        Do("wait 1.1");
        // After 1.1 s the arm has reached the Arm down rotation to within 1°.
        Assert.True(Quaternion.Angle(Get<Lever>("Lever").leverArm.rotation, Obj("Arm down").transform.rotation) < 1);
        Assert.True(Active("Lever gate camera"));
        Assert.False(Active("HUD"));
        Assert.True(lamp.paused);
        // During the cutscene W does not move the player, who still stands at x 0.
        Do("hold W 0.5");
        Assert.Equal(0, PlayerAt.x, 2);
        Do("wait 3");
        Assert.Equal(Gate.DoorState.open, Get<Gate>("Lever gate").myState);
        Assert.False(Active("Lever gate camera"));
        Assert.True(Active("HUD"));
        Assert.False(lamp.paused);
        // Walking away and back to the used lever shows no prompt, so it works only once.
        Do("hold S 0.5", "hold W 0.5");
        Assert.Null(Prompt);
    }

    [Fact]
    public void Statues_pointing_to_their_targets_open_the_crypt()
    {
        // Turning round and walking 1 s reaches the statues, then turning right faces statue 1;
        // one press turns it from NORTH to EAST.
        Open(1, "mouse 180 0", "hold W 1", "mouse 90 0", "press F", "wait 1.1");
        Statue first = Get<Statue>("Statue 1"), second = Get<Statue>("Statue 2");
        Assert.Equal(Statue.Direction.EAST, first.setDirection);
        Assert.True(Quaternion.Angle(first.directionanchor.rotation, first.statue.rotation) <= 0.3f);
        // Slowing the turn still lets the statue catch up to its anchor within the 2 s wait.
        first.turnspeed = 140;
        Do("press F", "wait 2");
        Assert.True(Quaternion.Angle(first.directionanchor.rotation, first.statue.rotation) <= 0.3f);
        // These three presses and the one before make five on statue 1: NORTH, EAST, SOUTH, WEST,
        // NORTH, EAST.
        Do("press F", "press F", "press F");
        // The array follows the NORTH, EAST, SOUTH, WEST order of the enum values, so indexing by
        // the target shows which marker must be active.
        Assert.True(new[] { second.NorthStat, second.EastStat, second.SouthStat, second.WestStat }[(int)second.targetDirection].activeSelf);
        Do("mouse 180 0");
        // Pressing F as many times as the target's index reaches it only if statue 2 starts at
        // NORTH and each press turns one step.
        for (int i = (int)second.targetDirection; i > 0; i--) { Do("press F"); }
        Do("wait 1.1");
        Assert.True(Active("Crypt door camera"));
        Do("wait 3");
        Assert.Equal(Gate.DoorState.open, Get<Gate>("Crypt door").myState);
    }

    [Fact]
    public void Statue_wraps_from_WEST_to_NORTH_and_hard_mode_never_starts_solved()
    {
        // Four presses on statue 1 bring it from NORTH round to NORTH again.
        Open(1, "mouse 180 0", "hold W 1", "mouse 90 0", "press F", "press F", "press F", "press F");
        Assert.Equal(Statue.Direction.NORTH, Get<Statue>("Statue 1").setDirection);
        // Twelve fresh loads check that statue 2's start is never already its target.
        for (int i = 0; i < 12; i++)
        {
            Open(1);
            Assert.False(Get<Statue>("Statue 2").IsCorrect());
        }
    }

    [Fact]
    public void Gate_moves_between_anchors_and_turns_back_mid_move()
    {
        Open(1);
        Gate gate = Get<Gate>("Lever gate");
        Transform part = gate.gateElements[0];
        gate.open = true;
        Do("wait 1");
        Assert.Equal(Gate.DoorState.opening, gate.myState);
        Assert.True(Playing("Lever gate"));
        // After one second of opening, the part is between heights 2 and 3.
        float height = part.position.y;
        Assert.InRange(height, 2, 3);
        gate.close = true;
        // 0.04 s is two fixed steps of 0.02; the gate must already be closing, and it may have
        // moved down by at most 0.2.
        Do("wait 0.04");
        Assert.Equal(Gate.DoorState.closing, gate.myState);
        Assert.InRange(part.position.y, height - 0.2f, height);
        Do("wait 2");
        Assert.Equal(Gate.DoorState.closed, gate.myState);
        // Fully closed, the part rests at its anchor's height to 3 decimal places.
        Assert.Equal(gate.closedAnchors[0].position.y, part.position.y, 3);
    }

    [Fact]
    public void End_zone_puts_the_lamp_out_and_wins()
    {
        // Facing left and walking 1.7 s brings the player into the end zone, where F turns off the
        // lamp.
        Open(1, "mouse -90 0", "hold W 1.7");
        Assert.Equal("F - Turn off Lamp", Prompt);
        Do("press F");
        Assert.True(Playing("Lamp click"));
        Do("wait 0.6");
        Assert.True(Endzone.instance.done);
        Assert.Equal(0, lamp.lampLightflicker.maxIntensity);
        Assert.True(Playing("Last words"));
        Assert.True(Get<TextMeshProUGUI>("Win text").color.a > 0);
        // The win buttons appear only after another 4 s, and the cursor is then unlocked.
        Do("wait 4");
        Assert.True(Active("Win buttons"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void Fuel_running_out_in_the_end_zone_also_wins()
    {
        Open(1, "mouse -90 0", "hold W 1.7");
        // Running out of fuel inside the end zone counts as a win, not a death.
        lamp.fill = 0.01f;
        Do("wait 1");
        Assert.True(Endzone.instance.done);
        Assert.True(Active("Win"));
        Assert.False(PlayerController.thePlayer.dead);
    }

    [Fact]
    public void Pause_stops_time_holds_the_settings_and_leaves()
    {
        Open(1, "press Escape");
        float fill = lamp.fill;
        // With time stopped, holding W neither moves the player nor burns fuel, while the pause
        // menu's sliders still change the settings.
        Do("hold W 1", "slide Volume 0.2", "click Mute");
        Assert.Equal((0f, CursorLockMode.None, true), (Time.timeScale, Cursor.lockState, Active("Pause menu")));
        Assert.Equal((fill, 0f), (lamp.fill, PlayerAt.z));
        Assert.Equal((0.2f, true), (SettingsData.instance.masterVolume, SettingsData.instance.muteMusic));
        Assert.False(Playing("Music source"));
        Do("press Tab");
        Assert.Equal(1, Time.timeScale);
        // Try again reloads the scene: the player is back at z 0, and the fill is back at 60, less
        // at most one frame of burning.
        Do("hold W 0.5", "press Tab", "click Try again");
        Assert.Equal(0, PlayerAt.z);
        Assert.InRange(lamp.fill, 59.9f, 60);
        Do("press Tab", "click Quit to title");
        // Quitting to the title loads scene 0 and sets the time scale back to 1.
        Assert.Equal((0, 1f), (SceneManager.GetActiveScene().buildIndex, Time.timeScale));
    }

    [Fact]
    public void Music_follows_the_lamp_and_the_key_sequence()
    {
        Open(1);
        MusicScript music = Get<MusicScript>("Music");
        Do("press E");
        Assert.Equal(music.heartHigh, music.heartBeat.volume);
        // The stray F breaks the first key sequence, so the music stays ambient; the same keys
        // without it switch to the better soundtrack.
        Do("press LeftShift", "press F", "press Period", "press W", "press Q");
        Assert.Contains(music.musicSource.clip, music.ambientSongs);
        Do("press LeftShift", "press Period", "press W", "press Q");
        Assert.Contains(music.musicSource.clip, music.betterSoundtrack);
        // Once the track has run out, an ambient song plays again; once music is muted, the next
        // 31 s end with nothing playing.
        Do("wait 31");
        Assert.True(music.musicSource.isPlaying);
        Assert.Contains(music.musicSource.clip, music.ambientSongs);
        SettingsData.instance.muteMusic = true;
        Do("wait 31");
        Assert.False(music.musicSource.isPlaying);
    }

    [Fact]
    public void Voice_zone_of_the_second_area_speaks_once()
    {
        // VAZone keeps its state in static fields that outlive a test, so every bool is reset to
        // false and every other field to 0 before the scene loads.
        foreach (FieldInfo f in typeof(VAZone).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            f.SetValue(null, f.FieldType == typeof(bool) ? false : 0);
        }
        Open(1);
        Intruder(Obj("s1 zone").transform.position);
        Do("wait 0.1");
        // A crate in the s1 zone does not count as the player, so the zone's flag stays false.
        Assert.False(VAZone.s1);
        // On the walk, the temple zone stays silent, the s1 zone speaks, and the far zone stays
        // silent.
        Do("hold W 1.8");
        Assert.False(Playing("temple zone"));
        Do("hold W 0.7");
        Assert.True(Playing("s1 zone"));
        Do("hold W 0.7");
        Assert.False(Playing("far zone"));
    }

    [Fact]
    public void Escape_opens_the_brightness_screen()
    {
        Open(1, "press Tab", "press Escape", "slide Brightness 0.5");
        Assert.Equal((true, false), (Active("Settings screen"), Active("Pause menu")));
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), RenderSettings.ambientLight);
        Do("press Escape");
        Assert.False(Active("Settings screen"));
    }

    [Fact]
    public void Plants_sway_and_stars_pulse()
    {
        Open(1);
        Transform plant = Obj("Plant").transform, star = Obj("Star").transform;
        float smallest = 1, largest = 0, swing = 0;
        // 40 waits of 0.1 s sample 4 s, recording the star's smallest and largest scale and the
        // plant's widest angle from identity.
        for (int i = 0; i < 40; i++)
        {
            Do("wait 0.1");
            smallest = Math.Min(smallest, star.localScale.x);
            largest = Math.Max(largest, star.localScale.x);
            swing = Math.Max(swing, Quaternion.Angle(Quaternion.identity, plant.rotation));
        }
        // The plant must swing between 1° and just over 10°, and the star must shrink to at most
        // 0.1 and grow to at least 0.9.
        Assert.InRange(swing, 1, 10.01f);
        Assert.InRange(smallest, 0, 0.1f);
        Assert.InRange(largest, 0.9f, 1);
    }
}
