/*
 * The two scenes that Unity would load, built in code: 0 the main menu, 1 the level. Each creates
 * the objects, components and field values that the scripts read; art is blank placeholders.
 * The README's map tells where each thing of the level stands.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const int InteractableLayer = 6;

    public static void Register()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Level;
    }

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    static GameObject Ui(string name, Transform parent, bool active = true) => Make(name, 0, 0, 0, parent, active);
    static GameObject Screen(string name, Transform parent) => Program.Screen(Ui(name, parent, false));
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };
    static TextMeshProUGUI Text(string name, Transform parent) => Ui(name, parent).AddComponent<TextMeshProUGUI>();

    static AudioSource Sound(GameObject g, string clip, float length, bool loop = false)
    {
        AudioSource a = g.AddComponent<AudioSource>();
        a.clip = Clip(clip, length);
        a.loop = loop;
        return a;
    }

    static Collider Box(GameObject g, float x, float y, float z, bool trigger = false)
    {
        Collider c = g.AddComponent<Collider>();
        c.size = new Vector3(x, y, z);
        c.isTrigger = trigger;
        return c;
    }

    static Slider Slider(string name, Transform parent, Action onChange)
    {
        Program.slides[name] = onChange;
        return Ui(name, parent).AddComponent<Slider>();
    }

    static GameObject Button(string name, Transform parent, Action onClick)
    {
        Program.clicks[name] = onClick;
        return Ui(name, parent);
    }

    static void MakeSettingsData()
    {
        SettingsData settings = Make("SettingsData").AddComponent<SettingsData>();
        settings.masterVolume = 1;
        settings.horizontalSensivity = 1;
        settings.verticalSensivity = 1;
    }

    static void Menu()
    {
        Program.Reset();
        MakeSettingsData();
        GameObject music = Make("Menu music");
        AudioSource menuMusic = Sound(music, "menu theme", 180, true);
        menuMusic.Play();
        music.AddComponent<MusicIndicator>().MusicAuds.Add(menuMusic);
        Camera studio = Make("Studio camera", 0, 1, -10).AddComponent<Camera>();
        studio.gameObject.tag = "MainCamera";
        studio.backgroundColor = Color.white;

        Transform canvas = Make("Canvas").transform;
        Mainmenu menu = canvas.gameObject.AddComponent<Mainmenu>();
        menu.masterVolumeSlider = Slider("Volume", canvas, menu.SetMasterVolume);
        menu.horizSensSlider = Slider("Horizontal", canvas, menu.SetHorSens);
        menu.vertSenseSlider = Slider("Vertical", canvas, menu.SetVertSens);
        menu.checkMark = Program.Screen(Ui("Check mark", canvas, false));
        TextMeshProUGUI description = Text("Description", canvas);
        AudioClip hover = Clip("hover click", 0.1f);

        OwnButton MenuButton(string name, string text, Action onClick)
        {
            GameObject b = Button(name, canvas, onClick);
            Ui(name + " image", b.transform).AddComponent<Image>();
            clicksound click = b.AddComponent<clicksound>();
            click.auds = Sound(b, name + " sound", 0.5f);
            click.hoverSound = hover;
            OwnButton own = b.AddComponent<OwnButton>();
            own.descriptionText = description;
            own.description = text;
            own.descr = true;
            own.hovercolor = new Color(1, 0.8f, 0.4f);
            own.studioCam = studio;
            own.cam = true;
            return own;
        }

        MenuButton("Play", "Light the lamp and set out", menu.LoadLevel);
        MenuButton("Options", "Volume and mouse sensitivity", menu.UpdateSettings);
        MenuButton("Mute", "Music on or off", menu.Un_Mute);
        MenuButton("Quit", "Leave the game", menu.Quit);
        OwnButton website = MenuButton("Website", "The studio's website", null);
        website.Link = true;
        website.url = "https://example.com/";
        OwnButton level = MenuButton("Level", "Straight to the canyon", null);
        level.LoadScene = true;
        level.sceneBuildIndex = 1;
    }

    static void Level()
    {
        Program.Reset();
        MakeSettingsData();
        Transform canvas = Make("Canvas").transform;
        GameObject hud = Program.Screen(Ui("HUD", canvas));
        Pausemenu pause = canvas.gameObject.AddComponent<Pausemenu>();
        pause.UI = hud;
        pause.pauseMenu = Screen("Pause menu", canvas);
        Transform menu = pause.pauseMenu.transform;
        pause.masterVolumeSlider = Slider("Volume", menu, pause.SetMasterVolume);
        pause.horizSensSlider = Slider("Horizontal", menu, pause.SetHorSens);
        pause.vertSenseSlider = Slider("Vertical", menu, pause.SetVertSens);
        pause.checkMark = Program.Screen(Ui("Check mark", menu, false));
        Button("Mute", menu, pause.Un_Mute);
        Button("Try again", menu, pause.TryAgain);
        Button("Quit to title", menu, pause.QuitToTitle);
        pause.GOScreen = Screen("Game over", canvas);
        pause.goText = Text("Game over text", pause.GOScreen.transform);
        pause.GOButtons = Screen("Game over buttons", pause.GOScreen.transform);
        pause.WinScreen = Screen("Win", canvas);
        pause.winText = Text("Win text", pause.WinScreen.transform);
        pause.WinButtons = Screen("Win buttons", pause.WinScreen.transform);
        pause.goText.text = "The light is gone";
        pause.winText.text = "You rest in the dark";
        pause.goText.color = pause.winText.color = new Color(1, 1, 1, 0);
        foreach (GameObject buttons in new[] { pause.GOButtons, pause.WinButtons })
        {
            Button("Try again", buttons.transform, pause.TryAgain);
            Button("Quit to title", buttons.transform, pause.QuitToTitle);
        }

        Settings settings = Make("Settings").AddComponent<Settings>();
        settings.UI = hud;
        settings.settingsScreen = Screen("Settings screen", canvas);
        settings.brightnessslider = Slider("Brightness", settings.settingsScreen.transform, settings.ChangeBrightness);
        GameObject prompt = Ui("Prompt", hud.transform, false);
        Interactmanager interact = Make("Interactmanager").AddComponent<Interactmanager>();
        interact.interActionPrompt = prompt;
        interact.description = Text("Prompt text", prompt.transform);
        interact.interactableLayers = 1 << InteractableLayer;
        Text("Tutorial", hud.transform).gameObject.AddComponent<Tutorial>();

        GameObject player = Make("Player", 0, 1, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        Box(player, 1, 2, 1);
        Sound(player, "footsteps", 1, true);
        player.AddComponent<PlayerController>();
        Make("Main Camera", 0, 0.6f, 0, player.transform).AddComponent<Camera>().gameObject.tag = "MainCamera";
        MakeLamp(player.transform, hud.transform);

        GameObject musicObject = Make("Music");
        MusicScript music = musicObject.AddComponent<MusicScript>();
        music.ambientSongs = new List<AudioClip> { Clip("ambient 1", 30), Clip("ambient 2", 30) };
        music.intenseSongs = new List<AudioClip> { Clip("intense 1", 30) };
        music.betterSoundtrack = new List<AudioClip> { Clip("better 1", 30), Clip("better 2", 30) };
        music.musicSource = Sound(Make("Music source", 0, 0, 0, musicObject.transform), "ambient 1", 30);
        music.musicSource.clip = music.ambientSongs[0];
        music.musicSource.Play();
        music.heart = Clip("heartbeat", 1);
        music.heartBeat = Sound(Make("Heartbeat", 0, 0, 0, musicObject.transform), "heartbeat", 1, true);
        music.heartBeat.clip = music.heart;
        music.heartBeat.Play();
        music.heavyBreath = Sound(Make("Breathing", 0, 0, 0, musicObject.transform), "heavy breathing", 8);
        musicObject.AddComponent<MusicIndicator>().MusicAuds.Add(music.musicSource);

        for (int i = 1; i <= 2; i++)
        {
            GameObject can = Make("Oil can " + i, 0, 0.5f, 3 * i);
            Box(can, 1, 1, 1, true);
            can.AddComponent<Pickup>().amount = 20;
        }

        GameObject keyIcon = Program.Screen(Ui("Key icon", hud.transform, false));
        key theKey = MakeInteractable<key>(Make("Key", -3, 1, 0), 3, "F - Take the key");
        theKey.keySound = Sound(Make("Key sound"), "key jingle", 1);
        theKey.keyIcon = keyIcon;
        Gate canyon = MakeGate("Canyon gate", -8, 0);
        canyon.KeyTurnSound = Sound(Make("Key turn", 0, 0, 0, canyon.transform), "key turn", 1);
        canyon.Lock = Make("Lock", -6, 1, 0);
        CannyonGate canyonLock = MakeInteractable<CannyonGate>(canyon.Lock, 3, "F - Unlock the gate");
        canyonLock.keyIcon = keyIcon;
        canyonLock.gate = canyon;

        GameObject leverObject = Make("Lever", 3, 1, 0);
        MakeInteractable<Trigger>(leverObject, 3, "F - Pull the lever").relatedGates.Add(MakeGate("Lever gate", 8, 0));
        Sound(leverObject, "lever creak", 1);
        Lever lever = leverObject.AddComponent<Lever>();
        lever.duration = 0.5f;
        lever.leverArm = Make("Lever arm", 0, 0, 0, leverObject.transform).transform;
        lever.defaultArm = Make("Arm up", 0, 0, 0, leverObject.transform).transform;
        lever.pulledArm = Make("Arm down", 0, 0, 0, leverObject.transform).transform;
        lever.pulledArm.localRotation = Quaternion.Euler(90, 0, 0);

        Cryptdoor crypt = MakeGate("Crypt door", 0, -10).gameObject.AddComponent<Cryptdoor>();
        Statue first = MakeStatue("Statue 1", -2);
        first.targetDirection = Statue.Direction.EAST;
        Statue second = MakeStatue("Statue 2", 2);
        second.hardmode = true;
        Transform at = second.transform;
        second.NorthStat = Program.Screen(Make("North marker", 0, 2, 0.5f, at, false));
        second.EastStat = Program.Screen(Make("East marker", 0.5f, 2, 0, at, false));
        second.SouthStat = Program.Screen(Make("South marker", 0, 2, -0.5f, at, false));
        second.WestStat = Program.Screen(Make("West marker", -0.5f, 2, 0, at, false));
        crypt.statues.Add(first);
        crypt.statues.Add(second);

        string[] areas = { "temple", "s1", "far" };
        for (int i = 0; i < 3; i++)
        {
            GameObject zone = Make(areas[i] + " zone", 0, 1, 10 + 4 * i);
            Box(zone, 6, 2, 1, true);
            Sound(zone, areas[i] + " voice line", 4);
            VAZone va = zone.AddComponent<VAZone>();
            va._temple = i == 0;
            va._s1 = i == 1;
            va._far = i == 2;
        }

        GameObject end = Make("End zone", -12, 1, 0);
        Box(end, 4, 4, 4, true);
        Endzone endzone = end.AddComponent<Endzone>();
        endzone.lampClick = Sound(Make("Lamp click", 0, 0, 0, end.transform), "lamp click", 0.3f);
        endzone.VA = Sound(Make("Last words", 0, 0, 0, end.transform), "last words", 5);

        Make("Plant", -2, 0, 3).AddComponent<plant>();
        Make("Star", 0, 40, 20).AddComponent<star>();
    }

    static void MakeLamp(Transform player, Transform hud)
    {
        GameObject lampObject = Make("Lamp", 0.4f, 0.2f, 0.5f, player);
        Lamp lamp = lampObject.AddComponent<Lamp>();
        Sound(lampObject, "oil pickup", 1);
        lamp.fill = lamp.startLevel = 60;
        lamp.maxLevel = 100;
        lamp.lampMaterial = new Material { name = "lamp glass" };
        lamp.lampLight = Make("Lamp light", 0, 0, 0, lampObject.transform).AddComponent<Light>();
        lamp.lampLightflicker = lamp.lampLight.gameObject.AddComponent<firelight>();
        GameObject glow = Make("Lamp glow", 0, 0, 0, lampObject.transform);
        glow.AddComponent<Light>();
        lamp.lamponlyflicker = glow.AddComponent<firelight>();
        Transform flames = lampObject.transform;
        lamp.presetLOW = Preset("Flame low", flames, 6, new Color(1, 0.4f, 0.1f), 0.6f, 0.5f);
        lamp.presetDEFAULT = Preset("Flame normal", flames, 12, new Color(1, 0.7f, 0.3f), 1, 1);
        lamp.presetHIGH = Preset("Flame high", flames, 20, new Color(1, 0.9f, 0.6f), 1.6f, 2);
        lamp.FillLow = Ui("Fuel bar low", hud).transform;
        lamp.FillHigh = Ui("Fuel bar high", hud).transform;
        lamp.ambientLight = Make("Ambient light", 0, 20, 0).AddComponent<Light>();
        GameObject fire = Make("Fire", 2, 0.5f, 2);
        fire.AddComponent<Light>();
        firelight fireFlicker = fire.AddComponent<firelight>();
        fireFlicker.minIntensity = 0.8f;
        fireFlicker.maxIntensity = 1.2f;
        lamp.firelights.Add(fireFlicker);
        lamp.fires.Add(fire.AddComponent<ParticleSystem>());
    }

    static Lamp.LampPreset Preset(string flame, Transform lamp, float range, Color color, float intensity, float burnfactor) =>
        new Lamp.LampPreset
        {
            range = range,
            lightColor = color,
            intensity = intensity,
            burnfactor = burnfactor,
            ps = new List<ParticleSystem> { Make(flame, 0, 0.1f, 0, lamp).AddComponent<ParticleSystem>() },
        };

    static T MakeInteractable<T>(GameObject g, float range, string description) where T : Interactable, new()
    {
        g.layer = InteractableLayer;
        Box(g, 1, 2, 1);
        T t = g.AddComponent<T>();
        t.range = range;
        t.description = description;
        return t;
    }

    // A closed gate whose two parts rise from their closed anchors to their open ones.
    static Gate MakeGate(string name, float x, float z)
    {
        GameObject g = Make(name, x, 0, z);
        Sound(g, "gate grinding", 2);
        Gate gate = g.AddComponent<Gate>();
        gate.myState = Gate.DoorState.closed;
        gate.cam = Program.Screen(Make(name + " camera", 0, 2, 4, g.transform, false));
        gate.cam.AddComponent<Camera>();
        for (int i = 0; i < 2; i++)
        {
            gate.closedAnchors.Add(Make(name + " closed " + i, i - 0.5f, 1, 0, g.transform).transform);
            gate.openAnchors.Add(Make(name + " open " + i, i - 0.5f, 4, 0, g.transform).transform);
            gate.gateElements.Add(Make(name + " part " + i, i - 0.5f, 1, 0, g.transform).transform);
        }
        return gate;
    }

    static Statue MakeStatue(string name, float x)
    {
        GameObject g = Make(name, x, 1, -6);
        Statue statue = MakeInteractable<Statue>(g, 3, "F - Turn the statue");
        Sound(g, "stone grinding", 1);
        statue.turnspeed = 90;
        statue.directionanchor = Make(name + " direction", 0, 0, 0, g.transform).transform;
        statue.statue = Make(name + " figure", 0, 0, 0, g.transform).transform;
        return statue;
    }
}
