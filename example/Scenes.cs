// The host's part that Unity's two scene files would play: builds scene 0, the menu, and scene 1,
// the game, from the scripts in src/, setting their serialized fields as the scene files would.
// The art is blank: named empty prefabs, sprites and clips.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu and Game are the builders that Host registers for scenes 0 and 1. Engine.Load runs one of
/// them and then sends Awake to every live behaviour, so each field set here through With is
/// already in place when the scripts wake.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        Make("MainCamera", tag: "MainCamera").AddComponent<Camera>();
        Make("ScenesManager").AddComponent<ScenesManager>();
        // Only IntroCanvas starts visible (alpha 1). The instructions and player selection
        // canvases start at alpha 0. Index 2 is the selection canvas, whose object also carries
        // PlayerSelectionMenu and the four player entries.
        var canvases = new List<CanvasGroup> { Canvas("IntroCanvas", 1), Canvas("InstructionsCanvas", 0), Canvas("PlayerSelectionCanvas", 0) };
        var selection = canvases[2].gameObject;
        var menu = Make("MainMenuManager").AddComponent<MainMenuManager>()
            .With("orderedCanvasGroups", canvases).With("currentActiveCanvas", canvases[0]).With("gameSceneIndex", 1);
        // Reads timeForLoadingMainLevel from the fresh MainMenuManager, and no With call sets that
        // field, so the tutorial slider's maximum is whatever the field starts at. The loading
        // slider below has a fixed maximum of 1.
        menu.tutorialSlider = Slider("TutorialSlider", selection, menu.timeForLoadingMainLevel);
        selection.AddComponent<PlayerSelectionMenu>().With("mainMenuManager", menu)
            .With("loadingSlider", Slider("LoadingSlider", selection, 1)).With("timeNeededToLoadMenu", 2f);
        for (int i = 0; i < 4; i++)
        {
            string name = "Player" + (i + 1);
            var entry = Make(name + "Select", selection);
            var ui = entry.AddComponent<SelectablePlayerUI>();
            ui.playerId = i;
            // KeyCode.Alpha1 offset by the player index, so each of the four entries gets a
            // different debug key.
            ui.debugKey = KeyCode.Alpha1 + i;
            // The avatar starts at the component's own innactiveAlphaValue and the button at its
            // activeAlphaValue, both read from the new SelectablePlayerUI before it wakes. The
            // name group starts hidden at alpha 0.
            ui.playerAvatarImage = Image(name + "Avatar", entry, ui.innactiveAlphaValue);
            ui.buttonImage = Image(name + "Button", entry, ui.activeAlphaValue);
            ui.playerNameCanvasGroup = Canvas(name + "Name", 0, entry);
        }
    }

    public static void Game()
    {
        // Make's arguments after the parent are x, y, z and tag, so the camera stands at (0, 15,
        // -12), tagged MainCamera.
        Make("MainCamera", null, 0, 15, -12, "MainCamera").AddComponent<Camera>();
        var controller = Make("GameController", tag: "GameController");
        var winnerName = Text("WinnerName", controller, "");
        // The winner name starts inactive, so Show skips it and its components are not live. The
        // tiebreak label stays active but is scaled to zero.
        winnerName.gameObject.SetActive(false);
        var tiebreak = Text("Tiebreak", controller, "TIEBREAK");
        tiebreak.transform.localScale = Vector3.zero;
        controller.AddComponent<GameController>().With("countdown", Text("Countdown", controller, ""))
            .With("timerlbl", Text("Timer", controller, "")).With("winnerName", winnerName).With("tiebreak", tiebreak);
        var piecesManager = controller.AddComponent<PiecesManager>().With("maxPiecesInScene", 8);
        var pausePanel = Make("PausePanel", controller);
        pausePanel.SetActive(false);
        controller.AddComponent<GamePauser>().With("pausePanel", pausePanel);

        // Players, then their scores, then their statues in the four corners: Sculture.Awake
        // looks up the first two.
        for (int i = 0; i < 4; i++)
        {
            string name = "Player" + (i + 1);
            // Players stand at Corner(i) times 3: Player1 at (-3, 0, 3), Player2 at (3, 0, 3),
            // Player3 at (-3, 0, -3) and Player4 at (3, 0, -3).
            var player = Make(name, null, Corner(i).x * 3, 0, Corner(i).z * 3);
            // With returns the PlayerController itself, so the public playerIndex is set in the
            // same chained expression.
            player.AddComponent<PlayerController>().With("maxSpeed", 6f).playerIndex = i;
            player.AddComponent<CharacterController>();
            player.AddComponent<AudioSource>();
            Make(name + "Model", player).AddComponent<Animator>();
            // The pickup child sits 0.5 up and 1 ahead in the player's local space and carries a
            // trigger of radius 1. It touches a collider of radius r when their centres are at
            // most 1 + r apart.
            var hand = Make(name + "Pickup", player, 0, 0.5f, 1);
            hand.AddComponent<PickupSystem>().With("quack", new AudioClip { name = "quack" });
            Trigger(hand, 1);
            hand.AddComponent<AudioRandomizer>();
            hand.AddComponent<AudioSource>();
        }
        for (int i = 0; i < 4; i++)
        {
            var score = Make("Score" + (i + 1)).AddComponent<Score>();
            score.PlayerIndex = i;
            Text("Score" + (i + 1) + "Text", score.gameObject, "0");
        }
        // Three lists, one per statue kind, each of four prefabs; for example, phases[1] holds
        // Venus0 to Venus3. The same three lists are shared by all four statues.
        var phases = new[] { "David", "Venus", "Libertad" }.Select(s => Enumerable.Range(0, 4).Select(k => Engine.Prefab(s + k)).ToList()).ToList();
        // HeadSprite, TorsoSprite and LegsSprite, in that order, in one list that every
        // PieceRequest shares.
        var requests = new[] { "Head", "Torso", "Legs" }.Select(s => new Sprite { name = s + "Sprite" }).ToList();
        for (int i = 0; i < 4; i++)
        {
            string name = "Statue" + (i + 1);
            // Statues stand at Corner(i) times 6, twice as far out as their player; for example,
            // Statue4 is at (6, 0, -6).
            var statue = Make(name, null, Corner(i).x * 6, 0, Corner(i).z * 6, "Sculture");
            statue.AddComponent<Sculture>().With("statueVisualSpawnOrigin", statue.transform)
                .With("deliver", new AudioClip { name = "deliver" }).With("completed", new AudioClip { name = "completed" }).PlayerIndex = i;
            var sculptures = statue.AddComponent<SculturesManager>();
            (sculptures.David, sculptures.Venus, sculptures.Libertad) = (phases[0], phases[1], phases[2]);
            // A solid collider of radius 1.5. It reports overlaps only with triggers, such as a
            // pickup hand of radius 1, when the centres are at most 2.5 apart.
            statue.AddComponent<Collider>().radius = 1.5f;
            var audio = Make(name + "Audio", statue);
            audio.AddComponent<AudioRandomizer>();
            audio.AddComponent<AudioSource>();
            // The inner Make runs first: a canvas child 4 above the statue, which holds the
            // request image.
            var request = Make(name + "Request", Make(name + "Canvas", statue, 0, 4, 0));
            request.AddComponent<Image>();
            request.AddComponent<PieceRequest>().Pieces = requests;
        }

        // The piece template is a prefab, so it stays out of the scene's loops. Copies made from
        // it by Instantiate are ordinary scene objects.
        var piece = Engine.Prefab("Piece");
        piece.tag = "Piece";
        // With returns the CollectablePiece, which the spawners receive as piecePrefab.
        // Instantiate on a component copies the whole Piece object and returns the copy's matching
        // component.
        var collectable = piece.AddComponent<CollectablePiece>().With("visualPiece", new List<GameObject> { Engine.Prefab("Head"), Engine.Prefab("Torso"), Engine.Prefab("Legs") });
        piece.AddComponent<Rigidbody>();
        piece.AddComponent<Collider>();
        Make("PieceFx", piece).AddComponent<ParticleSystem>();
        // The cannons sit on the turning pivot and shoot inward at 45 degrees, so the pieces land
        // between the arena's middle and the statues.
        var pivot = Make("SpawnersPivot");
        pivot.AddComponent<SpawnersPivot>().With("rotationSpeed", 20f).With("rotationDirection", 1);
        foreach (int side in new[] { -1, 1 })
        {
            string name = side < 0 ? "SpawnerLeft" : "SpawnerRight";
            // Spawners are children of the turning pivot, at local x -10 (left) and 10 (right), so
            // they circle with it.
            var spawner = Make(name, pivot, 10 * side);
            spawner.AddComponent<PiecesSpawner>().With("piecesManager", piecesManager).With("piecePrefab", collectable)
                .With("spawnTransform", Make(name + "Mouth", spawner, -side, 1).transform)
                .With("oringinOfLaunchTransform", Make(name + "Origin", spawner).transform)
                .With("aimPointTransform", Make(name + "Aim", spawner, -2 * side, 2).transform)
                .With("launchPower", 350f).With("launchPowerVariation", 100f).With("currentSpawnerStatus", SpawnerStatus.ON);
            Make(name + "CannonFx", spawner).AddComponent<ParticleSystem>();
        }

        // The remover stands at (0, 0, 4), with a trigger of radius 1.5, and starts enabled.
        var remover = Make("PiecesRemover", null, 0, 0, 4);
        remover.AddComponent<PiecesRemover>().With("isEnabled", true);
        Trigger(remover, 1.5f);
        // Both clouds share the margins at x -20 and 20. Cloud1 starts at x -5 heading +x at speed
        // 2, and Cloud2 starts at x 5 heading -x at speed 1.5.
        var left = Make("CloudLeftMargin", null, -20, 8, 10).transform;
        var right = Make("CloudRightMargin", null, 20, 8, 10).transform;
        foreach (var (name, x, direction, speed) in new[] { ("Cloud1", -5f, 1f, 2f), ("Cloud2", 5f, -1f, 1.5f) })
            Make(name, null, x, 8, 10).AddComponent<Cloud>().With("leftMargin", left).With("rightMargin", right)
                .With("speed", speed).With("direction", new Vector3(direction, 0, 0));
        // The submarine starts at x -15, the same point as its second waypoint, and its first
        // waypoint is on the far side at x 15.
        Make("Submarine", null, -15, 0, 14).AddComponent<Submarine>().With("speed", 1f).With("waypoints", new List<Transform>
            { Make("SubmarineWaypoint1", null, 15, 0, 14).transform, Make("SubmarineWaypoint2", null, -15, 0, 14).transform });
        var belt = Make("ConveyorBelt", null, 0, 0, -10);
        // Waypoints sit at local x 3k - 6: BeltWaypoint1 at -3, BeltWaypoint2 at 0 and
        // BeltWaypoint3 at 3. The belt gets their transforms in that order.
        var beltWaypoints = Enumerable.Range(1, 3).Select(k => Make("BeltWaypoint" + k, belt, 3 * k - 6)).ToList();
        beltWaypoints.ForEach(w => w.AddComponent<Waypoint>());
        belt.AddComponent<ConveyorBelt>().With("waypoints", beltWaypoints.Select(w => w.transform).ToList());
        Make("Crate", belt).AddComponent<ConveyeredObject>();
    }

    /// <summary>
    /// Maps 0 to 3 onto the corners: 0 gives (-1, 0, 1), 1 gives (1, 0, 1), 2 gives (-1, 0, -1) and
    /// 3 gives (1, 0, -1).
    /// </summary>
    static Vector3 Corner(int i) => new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1 : -1);

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        // Setting parent keeps the world position, but localPosition is set right after, so x, y
        // and z are always relative to the parent, or world coordinates when there is none.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    // Sets a serialized field, private or public, as the scene file would.
    static T With<T>(this T component, string field, object value)
    {
        // typeof(T) is the static type of the chain. GetField with these flags does not see
        // private fields of a base class, and a name it cannot find makes SetValue throw on null.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    static void Trigger(GameObject owner, float radius)
    {
        // Adds a further Collider to the owner. Engine checks only pairs in which at least one
        // collider is a trigger.
        var trigger = owner.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.radius = radius;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text)
    {
        var label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static CanvasGroup Canvas(string name, float alpha, GameObject parent = null)
    {
        var canvas = Make(name, parent).AddComponent<CanvasGroup>();
        canvas.alpha = alpha;
        // A canvas is interactable only when visible: alpha 1 gives true, alpha 0 gives false.
        canvas.interactable = alpha > 0;
        return canvas;
    }

    static Slider Slider(string name, GameObject parent, float maxValue)
    {
        var slider = Make(name, parent).AddComponent<Slider>();
        slider.maxValue = maxValue;
        return slider;
    }

    static Image Image(string name, GameObject parent, float alpha)
    {
        var image = Make(name, parent).AddComponent<Image>();
        // Each image gets its own blank sprite named after its object, such as
        // Player1AvatarSprite, and a white colour with the given alpha.
        image.sprite = new Sprite { name = name + "Sprite" };
        image.color = new Color(1, 1, 1, alpha);
        return image;
    }
}
