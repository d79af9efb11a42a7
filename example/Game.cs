// The start: does the Unity engine's part for the game's scripts. It holds the four scenes, each built
// from the scripts of src/ with their fields set as a scene would set them, registers the AdsControl
// prefab, starts in Menu, runs frames and passes on the user's input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
    /// <summary>
    /// Boot resets the engine's objects, assets, queued callbacks, keys, prefs, time and ignored
    /// layer pairs, so the scene table and the AdsControl prefab are set up on a clean state before
    /// the first frame.
    /// </summary>
    public Game()
    {
        // The tuple order is the build order, so Menu, SelectLevel, Main and LeaderBoard get
        // indices 0 to 3 for SceneManager.LoadScene(int) and GetActiveScene().buildIndex.
        Engine.Boot(("Menu", BuildMenu), ("SelectLevel", BuildSelectLevel), ("Main", BuildMain), ("LeaderBoard", BuildLeaderBoard));
        GameObject ads = new GameObject("AdsControl");
        // As an asset the prefab stays out of the scene, so name lookups and scene loads pass over
        // it, while Resources.Load("AdsControl") returns it.
        Engine.AddAsset("AdsControl", ads);
        ads.AddComponent<UnityAds>();
        // LoadScene only marks Menu as pending; the Frame below builds it and gives its scripts
        // their first Start and Update before any command is read.
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    /// <summary>
    /// Each Build method is called from Engine.Frame after the previous scene's root objects were
    /// destroyed, so all it makes belongs to the new scene; every scene gets its own GotoScene and
    /// SoundManager.
    /// </summary>
    public static void BuildMenu()
    {
        An_Leaderboard board = Make("Leaderboard").AddComponent<An_Leaderboard>();
        board.Panel_Input = Make("InputPanel");
        // Field gives an InputField with a child Text, and the InputField setter copies typed text
        // into that Text, so Input_UserName.text shows what the type command entered.
        board.IPF_name = Field("NameField", board.Panel_Input);
        board.Input_UserName = board.IPF_name.textComponent;
        board.IPF_score = Field("ScoreField", board.Panel_Input);
        board.Input_UserScore = board.IPF_score.textComponent;
        board.Input_Status = Label("Status", board.Panel_Input);
        board.Panel_HighScore = Make("HighScorePanel");
        board.txtRank_Board = Label("RankColumn", board.Panel_HighScore);
        board.txtName_Board = Label("NameColumn", board.Panel_HighScore);
        board.txtScore_Board = Label("ScoreColumn", board.Panel_HighScore);
        Make("GotoScene").AddComponent<GotoScene>();
        Make("Rate").AddComponent<Rate_Control>();
        Sounds();
    }

    public static void BuildSelectLevel()
    {
        SelectLevelManager select = Make("SelectLevel").AddComponent<SelectLevelManager>();
        // Level i gets a label reading i and its lock at index i - 1, e.g. Lock1 is levelLocks[0].
        select.levelLocks = new GameObject[3];
        for (int i = 1; i <= 3; i++)
        {
            Label("Level" + i).text = i.ToString();
            select.levelLocks[i - 1] = Make("Lock" + i);
        }
        Make("GotoScene").AddComponent<GotoScene>();
        Sounds();
    }

    public static void BuildMain()
    {
        GameObject player = Solid("Player", 0, 0, "Player", 11);
        PlayerControl pc = player.AddComponent<PlayerControl>();
        pc.myAni = Animated(player, "idle");
        pc.myRigid = player.AddComponent<Rigidbody2D>();
        pc.body = Make("PlayerBody", player);
        pc.myBody = pc.body.transform;
        pc.Speed = 5;
        pc.jumpForce = 10;
        pc.GoTargetForceCircle = 8;
        // The ground point is at (0, -0.5); Ground, centred at y = -1 with height 1, spans y from
        // -1.5 to -0.5, so a circle of radius 0.2 there meets it at distance 0 while the player is
        // at the origin.
        pc.groundPoints = new[] { Make("GroundPoint", player, 0, -0.5f).transform };
        pc.groundRadius = 0.2f;
        // Bit 9 gives 512, matching Ground and the obstacle blocks, which are all made on layer 9.
        pc.whatIsGround = new LayerMask { value = 1 << 9 };
        pc.particleJump = Make("JumpDust", player);
        // Pieces makes a hidden break parent holding two pieces with a Rigidbody2D each, plus a
        // hidden blood object; the Devil and Bat get the same set.
        Pieces(player, "Player", out pc.breakParent, out pc.breakObj, out pc.particleBlood);
        (pc.breakForceMin, pc.breakForceMax, pc.breakTorqueMin, pc.breakTorqueMax) = (2, 5, 1, 3);

        GameObject fx = Solid("SoundEffect", 0, 0, parent: player);
        SoundEffect effect = fx.AddComponent<SoundEffect>();
        effect.playerAni = pc.myAni;
        // Each public AudioSource field of SoundEffect gets its own source on this object with a
        // clip named after the field, so show lists the enabled ones by field name.
        foreach (FieldInfo f in typeof(SoundEffect).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
        {
            AudioSource loop = fx.AddComponent<AudioSource>();
            loop.clip = new AudioClip { name = f.Name };
            f.SetValue(effect, loop);
        }

        // Width 1000 centred at x = 0 spans x from -500 to 500, under every other object placed in
        // this scene.
        Solid("Ground", 0, -1, layer: 9).GetComponent<Collider2D>().size = new Vector2(1000, 1);
        Solid("Saw", 10, 0, "Saw", 8);
        Solid("Spike", 14, 0, layer: 8);
        Solid("House", 40, 0, "House");
        Solid("KillAllBehind", -15, 0).AddComponent<KillAllBehind>();
        Solid("Enemy", 3, 1).AddComponent<EnemyControl>();
        Soul("Soul", null, 2, 0.5f);

        GameObject devil = Solid("Devil", 4, 0, "Devil");
        DevilControl dc = devil.AddComponent<DevilControl>();
        dc.myAni = Animated(devil, "walk");
        dc.moveSpeed = 1;
        dc.body = Make("DevilBody", devil);
        dc.aim = Make("DevilAim", devil, active: false);
        dc.aimAni = Animated(dc.aim, "aim");
        Pieces(devil, "Devil", out dc.breakParent, out dc.breakObj, out dc.particleBlood);
        (dc.breakForceMin, dc.breakForceMax, dc.breakTorqueMin, dc.breakTorqueMax) = (2, 5, 1, 3);
        // Children are placed at the parent's position plus the offset, so both devil souls start
        // at (4, 0.5), under a parent that starts inactive.
        dc.soulParent = Make("DevilSouls", devil, active: false);
        dc.souls = new[] { Soul("DevilSoul1", dc.soulParent, 0, 0.5f), Soul("DevilSoul2", dc.soulParent, 0, 0.5f) };
        (dc.soulForce, dc.soulDelayToShow) = (3, 0.5f);
        Solid("StopLeft", 1, 0, "stop");
        Solid("StopRight", 7, 0, "stop");

        GameObject bat = Solid("Bat", -4, 2, "Bat");
        BatControl bc = bat.AddComponent<BatControl>();
        bc.myAni = Animated(bat, "fly");
        bc.targets = new[] { Make("BatPoint1", null, -6, 2).transform, Make("BatPoint2", null, -4, 3).transform, Make("BatPoint3", null, -2, 2).transform };
        bc.body = Make("BatBody", bat);
        bc.aim = Make("BatAim", bat, active: false);
        bc.aimAni = Animated(bc.aim, "aim");
        Pieces(bat, "Bat", out bc.breakParent, out bc.breakObj, out bc.particleBlood);
        (bc.breakForceMin, bc.breakForceMax, bc.breakTorqueMin, bc.breakTorqueMax) = (2, 5, 1, 3);
        bc.soulParent = Make("BatSouls", bat, active: false);
        bc.souls = new[] { Soul("BatSoul1", bc.soulParent, 0, 0.5f) };
        (bc.soulForce, bc.soulDelayToShow) = (3, 0.5f);

        ThangMay elevator = Make("Elevator", null, 20, 0).AddComponent<ThangMay>();
        // The targets are (20, 0) and (20, 4); the body has a zero offset, so it starts on the
        // bottom one.
        elevator.target = new[] { Make("ElevatorBottom", null, 20, 0).transform, Make("ElevatorTop", null, 20, 4).transform };
        elevator.bodyPos = Solid("ElevatorBody", 0, 0, "Elevator", parent: elevator.gameObject).transform;

        GameObject camera = Make("MainCamera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 1, -10);
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        (follow.target, follow.cameraSpeed) = (player.transform, 5);
        GameObject background = Make("Background", null, 0, 2);
        background.AddComponent<folowCamera>();

        GameObject ui = Make("UIPanel");
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        gm.isUse_LeaderBoard = true;
        gm.uiPanel = ui;
        gm.txtSouls = Label("Souls", ui);
        gm.txtBest = Label("Best", ui);
        gm.aniCoinFlash = Animated(Make("CoinFlash", ui), "idle");
        gm.gameoverPanel = Make("GameOverPanel", active: false);
        gm.txtScore_gameover = Label("GameOverScore", gm.gameoverPanel);
        gm.txtBest_gameover = Label("GameOverBest", gm.gameoverPanel);
        gm.pausePanel = Make("PausePanel", active: false);
        gm.completePanel = Make("CompletePanel", active: false);
        (gm.lengDelta, gm.distanceToSpawn) = (2, 20);
        gm.sptrBG = background.AddComponent<SpriteRenderer>();
        gm.playerPos = player.transform;
        // A single level whose three obstacle prefabs are 3, 4 and 5 units wide, with two
        // background sprites named forest and cave.
        Make("LevelManager").AddComponent<LevelManager>().myLevelList = new[] { new myLevel {
            level = 1,
            obstaclePrefab = new[] { Block("Block0", 3), Block("Block1", 4), Block("Block2", 5) },
            sprBG = new[] { new Sprite { name = "forest" }, new Sprite { name = "cave" } } } };

        Sounds();
        Submit_Leaderboard submit = Make("Submit").AddComponent<Submit_Leaderboard>();
        submit.Panel_Input = Make("SubmitPanel");
        submit.IPF_name = Field("SubmitName", submit.Panel_Input);
        submit.txtInput_Name = submit.IPF_name.textComponent;
        Make("GotoScene").AddComponent<GotoScene>();
        Make("Rate").AddComponent<Rate_Control>();
    }

    public static void BuildLeaderBoard()
    {
        ShowBoard_Leaderboard board = Make("Board").AddComponent<ShowBoard_Leaderboard>();
        board.Panel_HighScore = Make("HighScorePanel", active: false);
        board.txtName_Board = Enumerable.Range(1, 20).Select(i => Label("Name" + i, board.Panel_HighScore)).ToArray();
        board.txtScore_Board = Enumerable.Range(1, 20).Select(i => Label("Score" + i, board.Panel_HighScore)).ToArray();
        Make("GotoScene").AddComponent<GotoScene>();
        Sounds();
    }

    /// <summary>Runs one command, then one frame (N frames for step N).</summary>
    public void Run(string line)
    {
        // Empty entries are dropped, so a blank line returns without running a frame, and runs of
        // spaces count as one.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // rest joins the words from the given index with single spaces, e.g. "type NameField  Ann
        // Lee" sets the text to "Ann Lee".
        string rest(int words) => string.Join(" ", w.Skip(words));
        int frames = 1;
        // A failure in the command itself, such as a missing word (IndexOutOfRangeException), a
        // bad number, an unknown key or object name, prints its message and returns before any
        // frame runs.
        try
        {
            switch (w[0])
            {
                case "load": SceneManager.LoadScene(w[1]); break;
                case "step": frames = int.Parse(w[1]); break;
                case "key": Engine.Press(Key(w[1])); break;
                case "keyup": Engine.Release(Key(w[1])); break;
                case "tap": Engine.Tap(Find(w[1])); break;
                case "click": Click(Find(w[1]), w[2], rest(3)); break;
                case "type": Find(w[1]).GetComponent<InputField>().text = rest(2); break;
                // Enter and exit share one path; Trigger sends nothing unless both objects are
                // active in the hierarchy and their layers are not ignored.
                case "enter": case "exit": Engine.Trigger(Find(w[1]), Find(w[2]), w[0] == "enter"); break;
                case "hit": Engine.Collide(Find(w[1]), Find(w[2])); break;
                case "play": Find(w[1]).GetComponent<Animator>().Play(w[2]); break;
                case "show": Console.WriteLine(Show(Find(w[1]))); break;
                default: throw new ArgumentException("unknown command: " + w[0]);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return;
        }
        // Frames run after the command, so a scene asked for by load or by a clicked script is
        // built in the first of them; step 0 or a negative count runs none.
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    /// <summary>
    /// Engine.Find only searches objects it counts as in the scene, so prefabs such as AdsControl
    /// or the blocks are not found.
    /// </summary>
    static GameObject Find(string name) => Engine.Find(name) ?? throw new ArgumentException("no object named " + name);

    static KeyCode Key(string name) => name switch
    {
        "left" => KeyCode.LeftArrow,
        "right" => KeyCode.RightArrow,
        "space" => KeyCode.Space,
        _ => throw new ArgumentException("unknown key: " + name)
    };

    /// <summary>A UI button: calls a public method of the object's scripts with the argument as its parameter's type.</summary>
    static void Click(GameObject go, string method, string arg)
    {
        // Scripts are tried in component order and only the first with a public method of that
        // name is called; if that type overloads the name, GetMethod throws and Run prints the
        // message.
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method);
            if (m == null) continue;
            // Every parameter gets the same argument: a Text parameter becomes the Text of the
            // object named by it, others are converted from the string with the invariant culture,
            // e.g. "2.5" to a float 2.5; a method with no parameters ignores it.
            object[] args = m.GetParameters().Select(p => p.ParameterType == typeof(Text)
                ? Find(arg).GetComponent<Text>()
                : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // What the script throws is logged, not rethrown, so Run still runs its frames, unlike
            // errors in the command itself.
            try { m.Invoke(script, args); }
            catch (TargetInvocationException e) { Engine.Log(e.InnerException); }
            return;
        }
        throw new ArgumentException("no method " + method + " on " + go.name);
    }

    static string Show(GameObject go)
    {
        string line = $"{go.name} active={go.activeSelf} position={go.transform.position} scale={go.transform.localScale}";
        Animator animator = go.GetComponent<Animator>();
        if (animator != null) line += " state=" + animator.stateName;
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        if (body != null) line += FormattableString.Invariant($" velocity={body.velocity} gravity={body.gravityScale}");
        Text text = go.GetComponent<Text>();
        if (text != null) line += " text=" + text.text.Replace("\n", "\\n");
        AudioSource[] sources = go.GetComponents<AudioSource>();
        // Only enabled sources are listed, by clip name; a source without a clip adds an empty
        // entry.
        if (sources.Length > 0) line += " sounds on=" + string.Join(",", sources.Where(s => s.enabled).Select(s => s.clip?.name));
        return line;
    }

    /// <summary>A scene object at (x, y) from its parent, or from the origin.</summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", int layer = 0, bool active = true)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.parent = parent?.transform;
        // Position is world space: the parent's world position plus (x, y), e.g. y = 0.5 under the
        // devil at (4, 0) gives (4, 0.5).
        go.transform.position = (parent == null ? Vector3.zero : parent.transform.position) + new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static GameObject Solid(string name, float x, float y, string tag = "Untagged", int layer = 0, GameObject parent = null)
    {
        GameObject go = Make(name, parent, x, y, tag, layer);
        go.AddComponent<Collider2D>();
        return go;
    }

    static Animator Animated(GameObject go, string state)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.Play(state);
        return animator;
    }

    static Text Label(string name, GameObject parent = null)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static InputField Field(string name, GameObject parent)
    {
        InputField field = Make(name, parent).AddComponent<InputField>();
        field.textComponent = Label(name + "Text", field.gameObject);
        return field;
    }

    /// <summary>The pieces that a body breaks into, and its blood, hidden until it breaks.</summary>
    static void Pieces(GameObject owner, string name, out GameObject parent, out GameObject[] pieces, out GameObject blood)
    {
        parent = Make(name + "Pieces", owner, active: false);
        pieces = new GameObject[2];
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i] = Make(name + "Piece" + (i + 1), parent);
            pieces[i].AddComponent<Rigidbody2D>();
        }
        blood = Make(name + "Blood", owner, active: false);
    }

    static GameObject Soul(string name, GameObject parent, float x, float y)
    {
        GameObject soul = Solid(name, x, y, "Soul", parent: parent);
        soul.AddComponent<Rigidbody2D>();
        CoinControl coin = soul.AddComponent<CoinControl>();
        (coin.disToFollow, coin.speedToFollow) = (1.5f, 5);
        return soul;
    }

    /// <summary>An obstacle prefab, a platform with its sprite on child 0, as wide as given.</summary>
    static GameObject Block(string name, float width)
    {
        // Made without Make, so it has no parent and sits at the origin, and AddAsset keeps it out
        // of the scene; layer 9 matches the player's ground mask.
        GameObject block = new GameObject(name) { layer = 9 };
        Engine.AddAsset(name, block);
        block.AddComponent<Collider2D>().size = new Vector2(width, 1);
        // The sprite is the block's only child, so child 0, and its x scale is the width; bounds
        // here returns the scale, so bounds.size.x is 3, 4 or 5 for the three blocks.
        Make(name + "Sprite", block).AddComponent<SpriteRenderer>().transform.localScale = new Vector3(width, 1, 1);
        return block;
    }

    static void Sounds()
    {
        GameObject go = Make("SoundManager");
        SoundManager sounds = go.AddComponent<SoundManager>();
        sounds.AuSource = go.AddComponent<AudioSource>();
        sounds.AuSourceThemes = Make("Theme", go).AddComponent<AudioSource>();
        sounds.AuSourceThemes.clip = new AudioClip { name = "theme" };
        // Every public AudioClip field of SoundManager gets a clip named after the field, so the
        // printed sound lines name the field.
        foreach (FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(sounds, new AudioClip { name = f.Name });
    }
}
