// The host program: it plays the engine's part for the game's scripts. It builds each scene in code, with
// only the objects, components, tags and inspector values that the scripts read (art is a named
// placeholder), runs frames on the engine stand-in and takes typed commands, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Registers Build as the engine's scene builder; the static constructor runs before Main, so
    /// the first load already has a builder to call.
    /// </summary>
    static Host()
    {
        Engine.build = Build;
    }

    static void Main()
    {
        // Opens scene 1, the menu, before any input; the loop ends when Application.Quit sets
        // Engine.quit or when ReadLine gives null at the end of input.
        Run("load 1");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless; w[0] is the command.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second and third words are looked up as object names for every command, even where
        // they are numbers; an unknown name gives null, so the guarded cases fail and the default
        // message prints.
        GameObject a = w.Length > 1 ? Engine.Find(w[1]) : null, b = w.Length > 2 ? Engine.Find(w[2]) : null;
        // Only a missing word, an unreadable number or an unknown key name is caught here; other
        // exceptions are not handled.
        try
        {
            switch (w.FirstOrDefault())
            {
                case null: break;
                // The level goes on the GameManager instance, a plain static object that survives
                // the load, before scene 3 is built.
                case "level": GameManager.Instance.CurrentLevel = int.Parse(w[1]); Application.LoadLevel(3); break;
                case "load": Application.LoadLevel(int.Parse(w[1])); break;
                // Calls the named method on each component of the object, passing the fourth word
                // to a method that takes a parameter; Message is false when the object is inactive
                // or nothing has the method.
                case "click" when a != null && w.Length > 2:
                    if (!Engine.Message(a, w[2], w.Length > 3 ? w[3] : null)) Console.WriteLine("nothing active in " + a.name + " takes " + w[2]);
                    break;
                case "touch" when a != null && b != null: Trigger("OnTriggerEnter", a, b); break;
                case "leave" when a != null && b != null: Trigger("OnTriggerExit", a, b); break;
                // The key stays held for every later frame until another key command; a bare key
                // releases it, and an unknown name throws ArgumentException.
                case "key": Engine.key = w.Length > 1 ? Enum.Parse<KeyCode>(w[1]) : KeyCode.None; break;
                // Both axes keep their values until the next axis command, so input carries on
                // through later waits.
                case "axis": Engine.horizontal = Number(w[1]); Engine.vertical = Number(w[2]); break;
                // Runs S divided by the 0.02-second frame time, rounded: wait 1 runs 50 frames,
                // wait 0.005 rounds to 0 and runs none.
                case "wait": Engine.Run(Number(w[1])); break;
                // A bare show lists the active objects; with a name it prints that object's state.
                case "show" when w.Length == 1: Show(); break;
                case "show" when a != null:
                    Console.WriteLine(a.name + (a.activeInHierarchy ? " active" : " inactive") + " at " + a.transform.position + " facing " + a.transform.forward);
                    break;
                default: Console.WriteLine("unknown command or object: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("cannot read: " + line);
        }
    }

    /// <summary>
    /// Invariant culture keeps the decimal point a dot whatever the machine's locale.
    /// </summary>
    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // OTHER's collider enters or leaves OBJECT's trigger, and both get the message.
    static void Trigger(string message, GameObject a, GameObject b)
    {
        if (!a.activeInHierarchy || !b.activeInHierarchy)
        {
            Console.WriteLine("only active objects touch");
            return;
        }
        // Each side gets the other's first Collider, or null when it has none; the second call
        // goes out even if the first finds no handler.
        Engine.Message(a, message, b.GetComponent<Collider>());
        Engine.Message(b, message, a.GetComponent<Collider>());
    }

    static void Show()
    {
        // Objects print in creation order, skipping inactive ones and those under inactive
        // parents.
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            CanvasGroup group = o.GetComponent<CanvasGroup>();
            Console.WriteLine(o.name + (text != null ? " \"" + text.text + "\" " + text.color : "")
                + (image != null ? " fill " + image.fillAmount : "") + (group != null ? " alpha " + group.alpha : ""));
        }
        // Inactive objects are searched too; with no minimap, map?.m_Target is null and prints as
        // empty.
        bl_MiniMap map = Engine.objects.Select(o => o.GetComponent<bl_MiniMap>()).FirstOrDefault(m => m != null);
        Console.WriteLine("skybox " + RenderSettings.skybox + ", minimap target " + map?.m_Target + ", time scale " + Time.timeScale);
    }

    static void Build(int scene)
    {
        // Any other index leaves the scene empty, since Engine.Load has already removed the old
        // objects.
        if (scene == 1) Menu();
        else if (scene == 3) Game();
        else Console.WriteLine("scene " + scene + " (the level choice) is not in these files: type level N");
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // The constructor has already added the object to Engine.objects; if two share a name,
        // Find returns the earlier one.
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        // No component exists yet, so this sends no OnEnable; AddComponent later sends it to
        // components of active objects.
        o.SetActive(active);
        return o;
    }

    static GameObject Off(string name, GameObject parent = null)
    {
        return Make(name, parent, false);
    }

    // An object with a collider, which triggers and touches reach.
    static GameObject Solid(string name, GameObject parent, string tag = "Untagged")
    {
        GameObject o = Make(name, parent, true, tag);
        o.AddComponent<Collider>();
        return o;
    }

    static Transform Point(string name, GameObject parent, float x, float y, float z)
    {
        Transform t = Make(name, parent).transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    static void Menu()
    {
        ConsoliAds.Instance.supportEmail = "support@example.com";
        ConsoliAds.Instance.rateUsURL = "https://example.com/rate";
        ConsoliAds.Instance.moreFunURL = "https://example.com/more-fun";

        GameObject exit = Off("ExitDialog");
        ExitDialog dialog = exit.AddComponent<ExitDialog>();
        dialog._adsImage = exit.AddComponent<Image>();
        dialog.adsArray = new[] { Ad("AdOne"), Ad("AdTwo") };
        Make("MainMenu").AddComponent<MainMenu>().ExitDialog = exit;
        GameObject rating = Make("RatingDialog");
        rating.AddComponent<RatingDialog>().RateUsDilog = Off("RateUsDialog", rating);
    }

    static Ads Ad(string name)
    {
        return new Ads { _image = new Sprite { name = name }, _url = "https://example.com/" + name };
    }

    static void Game()
    {
        // The two skybox materials are shared by reference with LevelManager, PlayerOnBoat and
        // SkyBoxToggle; the scene starts with the normal one.
        Material normal = new Material { name = "NormalSky" }, under = new Material { name = "UnderwaterSky" };
        RenderSettings.skybox = normal;

        LevelManager lm = Make("LevelManager").AddComponent<LevelManager>();
        lm.normalSkyBox = normal;
        lm.underwaterSkyBox = under;
        GameObject timer = Off("Timer"), instruction = Off("InstructionPanel");
        lm.Game_Elements = new Game_Dialogues {
            LoadingScreen = Off("LoadingScreen"), Timer = timer, Timer_txt = Make("TimerText", timer).AddComponent<Text>(),
            LevelComplete = Off("LevelComplete"), FinalComplete = Off("FinalComplete"), LevelFailed = Off("LevelFailed"),
            PauseScreen = Off("PauseScreen"), Instruction_Panel = instruction, GameExit = Off("GameExit"),
            InstructionText = Make("InstructionText", instruction).AddComponent<Text>() };
        GameObject countDown = Off("CountDownSFX"), background = Make("BackgroundSFX");
        countDown.AddComponent<AudioSource>();
        background.AddComponent<AudioSource>();
        lm.SFX_Elements = new SFX_Objects {
            FXAudioSource = Make("FX").AddComponent<AudioSource>(), CoundDownSFX = countDown, Background_SFX = background,
            LevelCompleteSFX = new AudioClip { name = "LevelCompleteClip" }, LevelFailedSFX = new AudioClip { name = "LevelFailedClip" } };

        lm.joystick = Make("Joystick").AddComponent<CanvasGroup>();
        lm.playerControls = Make("PlayerControls");
        lm.boatControl = Make("BoatControls");
        // Spear, garbage and jump buttons and the beach start hidden, while the fight button,
        // controls and underwater objects are shown.
        lm.spearButton = Off("SpearButton");
        lm.fightButton = Make("FightButton");
        lm.garbageButton = Off("GarbageButton");
        lm.jumpButton = Off("JumpButton");
        lm.beach = Off("Beach");
        lm.underwater = Make("Underwater");
        lm.minimap = Make("MiniMap").AddComponent<bl_MiniMap>();
        GameObject fader = Make("Fader");
        // The fader starts transparent; its CanvasGroup is added before Fader, whose Awake looks
        // it up at once.
        fader.AddComponent<CanvasGroup>().alpha = 0;
        fader.AddComponent<Fader>();

        // The diver, in playerHolder, and the ship are both tagged Player; the scene starts with the diver.
        lm.playerHolder = Make("PlayerHolder");
        GameObject diver = Solid("Diver", lm.playerHolder, "Player");
        diver.AddComponent<PlayerHealth>().health = Make("HealthBar").AddComponent<Image>();
        lm.inPlayerSpear = Solid("Spear", diver, "Spear");
        // Built active and then switched off, so the spear starts hidden.
        lm.inPlayerSpear.SetActive(false);
        Solid("Punch", diver, "Punch");
        lm.playerMiniMapTarget = Solid("PlayerTarget", diver, "MiniMapTarget");
        lm.bubbleParticle = new[] { Make("Bubbles1", diver), Make("Bubbles2", diver) };

        GameObject ship = lm.boat = Solid("Ship", null, "Player");
        ShipController control = ship.AddComponent<ShipController>();
        Make("ShipHull", ship).AddComponent<ShipBobble>().control = control;
        Make("ShipMast", ship).AddComponent<ShipTilt>().control = control;
        GameObject shipCam = Make("ShipCamera", ship);
        lm.boatMiniMapTarget = Solid("BoatTarget", ship, "MiniMapTarget");
        // Deactivated only after its parts are built, so its components got OnEnable but get no
        // Start until it is shown; meanwhile tag lookups for Player find only the diver.
        ship.SetActive(false);

        // Level n: its objective count, its time in seconds (0 when it is not time-based) and its instruction.
        int[] objectives = { 3, 1, 2, 3, 2, 2, 2, 3, 2, 3 };
        // Level n reads index n - 1; a time above 0 makes it time-based, so level 4 has 3
        // objectives and 90 seconds, and level 1 has 3 and no timer.
        int[] times = { 0, 0, 0, 90, 60, 0, 0, 75, 60, 120 };
        lm.Levels = new Level_Data[10];
        for (int n = 1; n <= 10; n++)
        {
            GameObject level = Off("Level" + n);
            // Spawn points lie at ten times the level number along x: level 3 spawns at (30, 0,
            // 0).
            lm.Levels[n - 1] = new Level_Data { SpawnPoint = Point("Spawn" + n, level, 10 * n, 0, 0), LevelObject = level,
                Objective = objectives[n - 1], LevelTime = times[n - 1], isTimeBased = times[n - 1] > 0, Instruction = "Level " + n + ": reach every target" };
            // Each level gets as many targets as its objective count: level 7 gets two garbage
            // items with minimap markers, the others get ObjectiveDeduction targets.
            for (int i = 1; i <= objectives[n - 1]; i++)
                if (n == 7)
                {
                    GameObject garbage = Solid("Garbage" + i, level);
                    garbage.AddComponent<CollectGarbage>();
                    garbage.AddComponent<bl_MiniMapItem>();
                }
                else Solid("Objective" + n + "_" + i, level).AddComponent<ObjectiveDeduction>();
        }
        lm.basket = Off("Basket", lm.Levels[6].LevelObject);

        // Level 2: the diver swims back up to the ship.
        GameObject level2 = lm.Levels[1].LevelObject, board = Solid("BoardingTrigger", level2);
        // The boarding trigger in level 2 gets the shared controls, skybox, areas, bubbles,
        // minimap, joystick and ship built above.
        PlayerOnBoat onBoat = board.AddComponent<PlayerOnBoat>();
        board.AddComponent<bl_MiniMapItem>();
        onBoat.boatControls = lm.boatControl;
        onBoat.playerControls = lm.playerControls;
        onBoat.shipCam = shipCam;
        onBoat.playerHolder = lm.playerHolder;
        onBoat.normalSkybox = normal;
        onBoat.beach = lm.beach;
        onBoat.underwater = lm.underwater;
        onBoat.playerBubbles = lm.bubbleParticle;
        onBoat.miniMap = lm.minimap;
        onBoat.beachTarget = Off("BeachTarget");
        onBoat.joystick = lm.joystick;
        onBoat.ship = ship;
        Controller controller = Make("ShipSetup", level2).AddComponent<Controller>();
        controller.shipSpawn = Point("ShipSpawn", level2, 0, 0, 40);
        controller.ship = ship;
        controller.shipCam = shipCam;

        // Level 3: a shark patrols two waypoints.
        GameObject level3 = lm.Levels[2].LevelObject, shark = Make("Shark", level3);
        // Not Solid: the shark's collider is the CharacterController added next.
        shark.transform.position = new Vector3(0, 2, 20);
        shark.AddComponent<CharacterController>();
        sharksMovement moves = shark.AddComponent<sharksMovement>();
        moves.player = diver.transform;
        moves.aiPathObject = new[] { Point("Waypoint1", level3, 20, 0, 20), Point("Waypoint2", level3, -20, 0, 20) };
        Solid("SharkZone", level3).AddComponent<SharkAttack>().sharkmovement1 = new[] { moves };
        Solid("SharkMouth", shark).AddComponent<SharkBite>().playerDamage = 0.25f;

        // Levels 6 and 10: swimmers near the boat.
        lm.boatSwimmers = Off("BoatSwimmers");
        SwimmerSpawn spawn = lm.boatSwimmers.AddComponent<SwimmerSpawn>();
        Transform shore = Point("SwimmerDestination", null, 0, 0, 30);
        spawn.swimmer = new[] { Off("Swimmer1", lm.boatSwimmers), Off("Swimmer2", lm.boatSwimmers) };
        foreach (GameObject swimmer in spawn.swimmer)
        {
            // The Rigidbody's velocity is added to the swimmer's position every frame.
            swimmer.AddComponent<Rigidbody>();
            swimmer.AddComponent<PlayerSwimming>().destination = shore;
        }

        SkyBoxToggle volume = Solid("SkyBoxVolume", null).AddComponent<SkyBoxToggle>();
        volume.underwaterSkyBox = under;
        volume.normalSkyBox = normal;
        Solid("Robot", null, "Robot");
    }
}
