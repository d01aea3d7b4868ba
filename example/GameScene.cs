/*
 * Builds the objects of GameScene inside the stub engine and drives it from text commands, one
 * command per input line. Main calls Load, which clears the engine's static state, hooks a rebuild
 * onto SceneManager.sceneLoaded and builds the scene once. Command then turns each command into
 * held axes, button presses or pause-menu clicks, advances fixed frames through Run, and answers
 * with Status. A reload of GameScene reassigns every public field to fresh objects, so callers
 * must read the fields again after a reload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: does the engine's part for GameScene, building its objects as the scene would hold them (sprites and
// clips are blank placeholders), and runs frames from typed commands.
public class GameScene
{
    /// <summary>
    /// Every engine frame advances by this step, and a command given without a number runs exactly
    /// one frame.
    /// </summary>
    public const float FrameSeconds = 0.02f;

    /// <summary>
    /// Build sets these fields and sets them again on each rebuild, so a reference kept from before
    /// a reload points at an object that is no longer in play.
    /// </summary>
    public Submarine sub;
    public CameraFollow cameraFollow;
    public Image airFill;
    public KeySlots[] slots;
    public Jellyfish jellyfish;
    public UI_Controller ui;
    public SceneController sceneController;
    public EventSystem eventSystem;

    public static void Main()
    {
        // Status formats its numbers with the current culture, so fixing it here keeps the decimal
        // point a dot on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameScene scene = Load();
        Console.WriteLine(scene.Status());
        string line;
        // The conditions are tested before a line is read, so no input is taken once the goal, the
        // main menu or quit has taken the game out of GameScene.
        while (SceneManager.loadedScene == "GameScene" && !Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(scene.Command(line));
        }
        // When another scene has loaded, Status has already reported it, so only quitting or end
        // of input still needs a closing line.
        if (Application.isQuitting || SceneManager.loadedScene == "GameScene")
        {
            Console.WriteLine(Application.isQuitting ? "The application quits." : "End of input.");
        }
    }

    public static GameScene Load()
    {
        // Engine state is static, so each Load, and therefore each test, starts from zero time and
        // empty object, input and coroutine lists.
        Engine.Reset();
        GameScene scene = new GameScene();
        // Loading GameScene again builds it afresh.
        SceneManager.sceneLoaded = name =>
        {
            // Any other scene, such as MainMenu, loads with no objects, because Engine.Frame
            // clears them before calling this handler.
            if (name == "GameScene")
            {
                scene.Build();
            }
        };
        SceneManager.loadedScene = "GameScene";
        // The first build is called directly, since sceneLoaded fires only from a pending load at
        // the end of Engine.Frame.
        scene.Build();
        return scene;
    }

    void Build()
    {
        // This is a solid circle of radius 0.5, so the stub's Rigidbody2D.Move undoes any step
        // that would overlap the gate.
        GameObject subObject = Make("Submarine", 0f, 0f, 0.5f, "Player", solid: true);
        Rigidbody2D body = subObject.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        // In the stub, drag divides the velocity by 1 + drag·dt on each step, which here is 1.02
        // per 0.02 s frame.
        body.drag = 1f;
        subObject.AddComponent<Animator>();
        // AudioSource.Play records its clip as lastPlayed, so the clip's name tells the tests
        // which sound was played.
        subObject.AddComponent<AudioSource>().clip = new AudioClip { name = "KeyPickup" };
        sub = subObject.AddComponent<Submarine>();
        sub.charSpeed = 5f;
        // The tests expect this tank to last about 60 s and to be half empty after 30 s.
        sub.airTankMax = 60f;
        Serialize(sub, "bubblePickup", new AudioClip { name = "BubblePickup" });
        sub.bubbles = Make("Bubbles", parent: subObject).AddComponent<ParticleSystem>();

        // z = -10 puts the camera in front of the scene; the tests check that following the sub
        // keeps it there.
        cameraFollow = Make("Main Camera").AddComponent<CameraFollow>();
        cameraFollow.transform.position = new Vector3(0f, 0f, -10f);
        Serialize(cameraFollow, "playerSub", sub);
        cameraFollow.cameraHorizontalSpeed = 1f;
        cameraFollow.cameraVerticalSpeed = 1f;
        cameraFollow.cameraSmooth = 0.3f;

        sceneController = Make("SceneController").AddComponent<SceneController>();
        sceneController.fadeImage = Make("Fade");
        sceneController.fadeImage.AddComponent<Image>();
        // The fade stays hidden until shown, and the tests read its activeSelf to detect a death
        // or a reached goal.
        sceneController.fadeImage.SetActive(false);

        airFill = Make("AirFill").AddComponent<Image>();
        Serialize(airFill.gameObject.AddComponent<UI_AirFill>(), "subm", sub);
        // One slot is made per StoneType value, in enum order, so slots[i] belongs to the i-th
        // value; the tests use index 2 for Gold and 3 for Ruby. Each starts with the sprite
        // "Empty" at size 20.
        slots = Enum.GetValues<StoneKeys.StoneType>().Select(stone =>
        {
            Image image = Make("Slot " + stone).AddComponent<Image>();
            image.sprite = new Sprite { name = "Empty" };
            image.rectTransform.sizeDelta = new Vector2(20f, 20f);
            KeySlots slot = image.gameObject.AddComponent<KeySlots>();
            slot.slotType = stone;
            Serialize(slot, "stoneSprite", new Sprite { name = stone.ToString() });
            return slot;
        }).ToArray();

        // The bubble trigger (radius 0.3) sits 2 units to the right of the sub's start and adds
        // 0.25 to the air supply.
        Make("Air Bubble", 2f, 0f, 0.3f, "BubblePickup").AddComponent<AirBubbleDrop>().airAmount = 0.25f;
        MakeStone("Gold Key", 4f, StoneKeys.StoneType.Gold, true);
        MakeStone("Ruby Key", 6f, StoneKeys.StoneType.Ruby, true);

        // The Range child is built with a zero offset and radius 3, so its trigger is centred on
        // the jellyfish and follows it.
        jellyfish = Make("Jellyfish", 9f, 2f, 0.4f).AddComponent<Jellyfish>();
        jellyfish.jellyDamage = 0.2f;
        jellyfish.moveSpeed = 1f;
        jellyfish.frequency = 2f;
        jellyfish.magnitude = 0.2f;
        jellyfish.gameObject.AddComponent<Animator>();
        jellyfish.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "JellyHit" };
        Make("Ripples", parent: jellyfish.gameObject).AddComponent<ParticleSystem>().Play();
        Make("Range", 0f, 0f, 3f, parent: jellyfish.gameObject).AddComponent<FishRange>();

        // The gate's solid collider (radius 1 at x = 14) blocks a sub of radius 0.5 once their
        // distance falls to 1.5, that is at x = 12.5.
        Gate gate = Make("Ruby Gate", 14f, 0f, 1f, solid: true, polygon: true).AddComponent<Gate>();
        gate.keyStone = StoneKeys.StoneType.Ruby;
        GameObject gateTrigger = Make("Gate Trigger", 12f, 0f, 1f);
        gateTrigger.AddComponent<AudioSource>().clip = new AudioClip { name = "GateOpen" };
        GateTrigger trigger = gateTrigger.AddComponent<GateTrigger>();
        trigger.gate = gate;
        // Built with inScene false, so this stone takes no part in frames until GateTrigger copies
        // it.
        trigger.stonePrefab = MakeStone("Ruby Stone", 0f, StoneKeys.StoneType.Ruby, false);
        trigger.travelSpeed = 1f;
        Make("Goal", 17f, 0f, 1f).AddComponent<WinGame>();

        ui = Make("UI").AddComponent<UI_Controller>();
        ui.pauseMenu = Make("Pause Menu");
        // The two button positions are offsets from the pause menu, 20 above and 20 below it.
        ui.resume = Make("Resume", 0f, 20f, parent: ui.pauseMenu).AddComponent<Button>();
        ui.mainMenu = Make("Main Menu", 0f, -20f, parent: ui.pauseMenu).AddComponent<Button>();
        ui.yes = Make("Yes", parent: ui.pauseMenu).AddComponent<Button>();
        ui.no = Make("No", parent: ui.pauseMenu).AddComponent<Button>();
        ui.yes.gameObject.SetActive(false);
        ui.no.gameObject.SetActive(false);
        // Yes, No and the whole menu start hidden, so Click ignores them until a pause shows them.
        ui.pauseMenu.SetActive(false);
        // Button.Select finds this EventSystem through FindObjectOfType, so it must be in play.
        eventSystem = Make("EventSystem").AddComponent<EventSystem>();
    }

    // An object at x, y; with a radius, a collider that is a trigger unless solid.
    static GameObject Make(string name, float x = 0f, float y = 0f, float radius = 0f, string tag = null, GameObject parent = null, bool solid = false, bool polygon = false, bool inScene = true)
    {
        GameObject made = new GameObject(name, inScene) { tag = tag };
        // The parent is set before the position, so x and y become an offset from the parent.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0f);
        if (radius > 0f)
        {
            // In the stub, both collider types are circles of the given radius; polygon changes
            // only the type that GetComponent finds.
            Collider2D collider = polygon ? made.AddComponent<PolygonCollider2D>() : made.AddComponent<CircleCollider2D>();
            collider.radius = radius;
            collider.isTrigger = !solid;
        }
        return made;
    }

    // A key, or with inScene false the stone prefab that the gate trigger copies.
    static GameObject MakeStone(string name, float x, StoneKeys.StoneType stone, bool inScene)
    {
        // The "Key" tag and the 0.3 radius apply both to the scene keys and to the prefab that is
        // copied.
        GameObject made = Make(name, x, 0f, 0.3f, "Key", polygon: true, inScene: inScene);
        Key key = made.AddComponent<Key>();
        key.keystone = stone;
        key.frequency = 2f;
        key.magnitude = 0.1f;
        made.AddComponent<SpriteRenderer>();
        return made;
    }

    // Private [SerializeField] fields are set as the engine's loader sets them.
    static void Serialize(object target, string field, object value)
    {
        // GetField searches instance non-public fields on the target's own type; a name it cannot
        // find returns null, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public string Command(string line)
    {
        // Runs of spaces collapse, so "right   1.2" splits into the two words "right" and "1.2".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word is the duration in seconds, parsed invariantly; text that is not a
        // number makes float.Parse throw.
        float seconds = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : FrameSeconds;
        // An empty line gives null here, which falls through to "unknown command".
        switch (words.FirstOrDefault())
        {
            case "right": Hold("Horizontal", 1f, seconds); break;
            case "left": Hold("Horizontal", -1f, seconds); break;
            case "up": Hold("Vertical", 1f, seconds); break;
            case "down": Hold("Vertical", -1f, seconds); break;
            case "wait": Run(seconds); break;
            // The Pause press lasts one frame, because Engine.Frame clears the pressed set at the
            // end of every frame.
            case "pause": Input.pressed.Add("Pause"); Run(FrameSeconds); break;
            case "resume": Click(ui.resume, ui.ResumeGame); break;
            case "menu": Click(ui.mainMenu, ui.ShowYesNo); break;
            case "yes": Click(ui.yes, sceneController.GoToMainMenu); break;
            case "no": Click(ui.no, ui.No); break;
            // Quit has no button, so Click runs it unconditionally.
            case "quit": Click(null, sceneController.QuitGame); break;
            default: return "unknown command";
        }
        return Status();
    }

    void Hold(string axis, float value, float seconds)
    {
        Input.axes[axis] = value;
        Run(seconds);
        // The axis is reset afterwards, so input is held only for this command and never carries
        // into the next one.
        Input.axes[axis] = 0f;
    }

    // Frames run until the time is up or the game leaves GameScene.
    public void Run(float seconds)
    {
        // The step count is rounded to the nearest whole number: 0.5 s gives 25 frames, 1.2 s
        // gives 60 even with float error, and 0.009 s gives none. The loop stops early when a load
        // leaves GameScene.
        for (int i = 0; i < (int)(seconds / FrameSeconds + 0.5f) && SceneManager.loadedScene == "GameScene"; i++)
        {
            Engine.Frame(FrameSeconds);
        }
    }

    // A pause-menu click counts only while its button is shown and interactable.
    void Click(Button button, Action onClick)
    {
        // && binds tighter than ||, so a null button always passes, and a real button must be both
        // active in the hierarchy and interactable.
        if (button == null || button.gameObject.activeInHierarchy && button.interactable)
        {
            onClick();
        }
        // One frame runs whether or not the click counted, so its effects appear in the status
        // that follows.
        Run(FrameSeconds);
    }

    public string Status()
    {
        // After a load the old objects are cleared, so only the time and the new scene name are
        // reported.
        if (SceneManager.loadedScene != "GameScene")
        {
            return $"t={Time.time:0.00} {SceneManager.loadedScene} loads; the game ends.";
        }
        Button[] shown = new[] { ui.resume, ui.mainMenu, ui.yes, ui.no }.Where(b => b.gameObject.activeInHierarchy).ToArray();
        return $"t={Time.time:0.00} GameScene sub={sub.transform.position} facing={(sub.transform.localScale.x < 0 ? "left" : "right")}"
            + $" spin={sub.GetComponent<Animator>().values.GetValueOrDefault("spinSpeed", 0f):0.00} bubbles={(sub.bubbles.isPlaying ? "on" : "off")}"
            + $" air={airFill.fillAmount:0.00} slots={string.Join(",", slots.Select(s => s.GetComponent<Image>().sprite.name))}"
            + $" gate={(GameObject.Find("Ruby Gate") == null ? "open" : "shut")} jelly={jellyfish.transform.position}"
            + $" chase={(jellyfish.playerInRange ? "yes" : "no")} camera={cameraFollow.transform.position}"
            + $" menu={(ui.pauseMenu.activeSelf ? string.Join(",", shown.Select(b => b.gameObject.name + (b.interactable ? "" : "(off)"))) : "hidden")}"
            + $" selected={eventSystem.currentSelectedGameObject?.name ?? "none"}";
    }
}
