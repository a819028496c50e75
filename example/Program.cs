using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The program's start. With no argument it starts as the phone app does, at scene 0, and takes
/// the player's actions from standard input, one a line (see Act); with a level number it plays
/// that level as a player would: loads the data, builds scene 2, walks toward the nearest enemy
/// and taps attack, and prints the waves, the kills, the hero's health and the result.
/// Usage: dotnet run --project example [-- LEVEL]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0) return Start(Console.In);
        int level = int.Parse(args[0]);
        UnityEngine.Debug.ToConsole = false;
        Engine.Reset();
        UnityEngine.Random.InitState(level);
        var assets = GameAssets.Load();
        assets.gameData.selectedLevel = level;
        // A player reaches a map with a hero grown on the earlier ones, a hero level for each map
        // level, raised with the game's own level-up (the select map's exp gift).
        while (assets.heroStaff.Level < Math.Min(level, 25)) assets.heroStaff.UpLevel();
        Console.WriteLine("Hero level " + assets.heroStaff.Level + ", damage " + assets.heroStaff.Damage + ", health " + assets.heroStaff.MaxHealth);
        GameplayScene.Register(assets);
        Engine.LoadScene(2);
        var scene = GameplayScene.Current;
        var gc = scene.gameController;
        Console.WriteLine("Level " + level + ": " + assets.levelData.listLevelData[level - 1].mapName + ", " + gc.waveCount + " waves");

        int wave = 0;
        gc.invokeNewWaveEvent.AddListener(() => Console.WriteLine("Wave " + (++wave) + ": " + gc.CurrentWave.listUnits.Count + " enemies"));
        string kills = null;
        int health = -1;
        var player = new Player(scene.hero);
        BossController boss = null;
        string bossState = null;
        int bossHealth = -1;
        bool warned = false;
        bool over = Engine.RunUntil(() =>
        {
            player.Play();
            if (!warned && (warned = gc.bossWarnImage.enabled)) Console.WriteLine("Boss warning!");
            if (!boss) boss = UnityEngine.Object.FindObjectOfType<BossController>();
            if (boss)
            {
                if (bossState == null) Console.WriteLine("Boss appears: " + boss.name + " (" + boss.GetType().Name + ")");
                string state = boss.GetComponent<Animator>().CurrentState;
                if (state == "Appear" && bossState != state) Console.WriteLine("Boss " + gc.bossName.text + " walks in");
                if (state != bossState && (bossState = state).StartsWith("Atk")) Console.WriteLine("Boss attack " + state.Substring(3));
                int h = boss.GetComponent<EnemyHealth>().currentHealth;
                if (h != bossHealth && (bossHealth < 0 || h <= 0 || bossHealth - h >= 500 || h > bossHealth))
                    Console.WriteLine("Boss health " + (bossHealth = h) + " (bar " + gc.bossHealthBar.fillAmount.ToString("0.00") + ")");
            }
            if (gc.textCreepCounter.text != kills) Console.WriteLine("Kills " + (kills = gc.textCreepCounter.text));
            if (scene.playerHealth.CurrentHealth != health) Console.WriteLine("Hero health " + (health = scene.playerHealth.CurrentHealth));
            return scene.winPanel.activeSelf || scene.losePanel.activeSelf;
        }, 600f);
        Engine.Run(3f);
        foreach (var e in Engine.Errors.Take(5)) Console.WriteLine("Error: " + e);
        if (!over) { Console.WriteLine("The level did not end in 600 s"); return 1; }
        if (scene.winPanel.activeSelf)
        {
            Console.WriteLine("Result: win, coins " + gc.textCoinEarnedWin.text + " (bonus " + gc.textCoinBonus.text + "), exp " + gc.textExpEarnedWin.text + " (bonus " + gc.textExpBonus.text + "), " + gc.textLevelWin.text);
        }
        else
        {
            Console.WriteLine("Result: lose, coins " + gc.textCoinEarnedLose.text + ", exp " + gc.textExpEarnedLose.text + ", " + gc.textLevelLose.text);
        }
        Console.WriteLine("Level " + level + " marked won: " + ObscuredPrefs.GetBool("WonLevel" + level));
        Console.WriteLine("Total coins " + assets.gameData.TotalCoin + ", creeps killed in all " + assets.questData.CreepKilledNumber);
        if (level % 6 == 0)
        {
            int quest = new[] { 5, 7, 12, 15, 21 }[level / 6 - 1];
            Console.WriteLine("Boss quest " + quest + " (" + assets.questData.listQuest[quest].content + ") finished: " + assets.questData.listQuest[quest].Finished);
        }
        return 0;
    }

    /// <summary>Loads the data, registers the ten scenes, loads scene 0 and carries out the actions read, printing what each screen shows.</summary>
    static int Start(System.IO.TextReader input)
    {
        UnityEngine.Debug.ToConsole = false;
        Engine.Reset();
        SceneKit.RegisterScenes(GameAssets.Load());
        Engine.LoadScene(0);
        var shown = new Dictionary<UnityEngine.UI.Text, string>();
        // The panels: the screen's objects that were hidden when it first printed, as notices and pop-ups.
        var panels = new Dictionary<GameObject, bool>();
        int errors = 0, storePages = 0;
        void Print()
        {
            Console.WriteLine("Scene " + Application.loadedLevel);
            foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
            {
                if (!text.isActiveAndEnabled || (shown.TryGetValue(text, out var was) && was == text.text)) continue;
                Console.WriteLine(text.name + ": " + (shown[text] = text.text));
            }
            var ui = new List<GameObject>();
            void Walk(Transform t) { if (t is RectTransform) ui.Add(t.gameObject); foreach (Transform child in t) Walk(child); }
            foreach (var root in UnityEngine.Object.FindObjectsOfType<Component>().Select(c => c.transform.root).Distinct()) Walk(root);
            foreach (var panel in ui)
            {
                if (!panels.TryGetValue(panel, out var was)) { if (!panel.activeSelf) panels[panel] = false; continue; }
                if (was != panel.activeSelf) Console.WriteLine(((panels[panel] = panel.activeSelf) ? "shown: " : "hidden: ") + panel.name);
            }
            for (; storePages < AndroidNativeUtility.OpenedRatingPages.Count; storePages++) Console.WriteLine("store page opened");
            foreach (var e in Engine.Errors.Skip(errors)) Console.WriteLine("Error: " + e.Message);
            errors = Engine.Errors.Count;
        }
        Print();
        Engine.Step(2);
        Print();
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string why = Act(line);
            if (why != null) Console.WriteLine(why);
            Print();
        }
        return 0;
    }

    /// <summary>
    /// One action of the player: "OBJECT > METHOD [ARG]" calls that public method of a component on
    /// the active object of that name, as a button's click entry does; "tap OBJECT" clicks its
    /// Button; "type OBJECT TEXT" fills its text, as the keyboard fills an input field; "key NAME"
    /// presses a key for a frame; "wait SECONDS" runs the frames (and lets real time pass for a
    /// request to a server still in flight); "play" fights the loaded level to its win or lose
    /// screen. Tells why it can't be carried out, or null.
    /// </summary>
    static string Act(string line)
    {
        var words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        int arrow = line.IndexOf('>');
        if (arrow >= 0)
        {
            var name = line.Substring(0, arrow).Trim();
            var call = line.Substring(arrow + 1).Trim().Split(' ', 2);
            var target = GameObject.Find(name);
            if (!target) return "No active object " + name;
            foreach (var c in target.GetComponents<MonoBehaviour>())
                foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (m.Name != call[0] || m.GetParameters().Length != call.Length - 1) continue;
                    object[] arg = new object[call.Length - 1];
                    if (arg.Length == 1)
                    {
                        var type = m.GetParameters()[0].ParameterType;
                        try { arg[0] = type.IsEnum ? Enum.Parse(type, call[1], true) : Convert.ChangeType(call[1], type, CultureInfo.InvariantCulture); }
                        catch (Exception) { return "Can't give " + call[1] + " to " + m.Name + " as " + type.Name; }
                    }
                    try { m.Invoke(c, arg); } catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException); }
                    Engine.Step(2);
                    return null;
                }
            return name + " has no public method " + call[0] + " with " + (call.Length - 1) + " argument(s)";
        }
        switch (words[0])
        {
            case "tap":
                var found = GameObject.Find(rest);
                var button = found ? found.GetComponent<UnityEngine.UI.Button>() : null;
                if (!button) return "No active button " + rest;
                button.Press();
                Engine.Step(2);
                return null;
            case "type":
                var field = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.isActiveAndEnabled && rest.StartsWith(t.name + " ")).OrderByDescending(t => t.name.Length).FirstOrDefault();
                if (!field) return "No active text field in " + rest;
                field.text = rest.Substring(field.name.Length + 1);
                Engine.Step(2);
                return null;
            case "key":
                if (!Enum.TryParse(rest, true, out KeyCode key)) return "No key " + rest;
                Engine.PressKey(key);
                Engine.Step(2);
                return null;
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "Not a number of seconds: " + rest;
                var realEnd = DateTime.UtcNow.AddSeconds(5);
                Engine.RunUntil(() =>
                {
                    if (BestHTTP.HTTPManager.RequestsInFlight > 0 && DateTime.UtcNow < realEnd) System.Threading.Thread.Sleep(5);
                    return false;
                }, seconds);
                return null;
            case "play":
                var scene = GameplayScene.Current;
                if (Application.loadedLevel != 2 || scene == null || !scene.hero) return "No level is loaded";
                var player = new Player(scene.hero);
                if (!Engine.RunUntil(() => { player.Play(); return scene.winPanel.activeSelf || scene.losePanel.activeSelf; }, 600f)) return "The level did not end in 600 s";
                Engine.Run(3f);
                return null;
        }
        return "Unknown action: " + line;
    }
}

/// <summary>
/// Plays as a thumb on the buttons would: walks toward the nearest living enemy, turns to it, and
/// taps attack while it is in reach.
/// </summary>
public class Player
{
    readonly HeroController hero;
    float nextTap;
    int holding;

    public Player(HeroController hero) { this.hero = hero; }

    public static Transform NearestEnemy(Vector3 from)
    {
        var enemies = UnityEngine.Object.FindObjectsOfType<AIController>().Where(e => e.isActiveAndEnabled && e.aiState != AIState.DIE).Select(e => e.transform)
            .Concat(UnityEngine.Object.FindObjectsOfType<AICreep3>().Where(e => e.isActiveAndEnabled && e.aiState != AIState.DIE).Select(e => e.transform))
            .Concat(UnityEngine.Object.FindObjectsOfType<AICreep4>().Where(e => e.isActiveAndEnabled && e.aiState != AIState.DIE).Select(e => e.transform))
            .Concat(UnityEngine.Object.FindObjectsOfType<BossController>().Where(e => e.isActiveAndEnabled).Select(e => e.transform))
            .Where(t => Mathf.Abs(t.position.x) <= 11f);
        return enemies.OrderBy(t => Mathf.Abs(t.position.x - from.x)).FirstOrDefault();
    }

    public void Play()
    {
        if (!hero || hero.GetComponent<HeroAppear>()) return;
        var target = NearestEnemy(hero.transform.position);
        float dx = target ? target.position.x - hero.transform.position.x : 0f;
        int side = dx < 0 ? -1 : 1;
        bool facing = Mathf.Sign(hero.transform.localScale.x) == side;
        if (target && (Mathf.Abs(dx) > 1.5f || !facing))
        {
            if (holding != side || hero.playerState == PlayerState.IDLE)
            {
                if (holding != 0) hero.PointerUp();
                if (side < 0) hero.PointerDownLeft(); else hero.PointerDownRight();
                holding = side;
            }
            if (Mathf.Abs(dx) > 1.5f) return;
        }
        if (holding != 0) { hero.PointerUp(); holding = 0; }
        if (target && Time.time >= nextTap)
        {
            hero.Attack();
            nextTap = Time.time + 0.12f;
        }
    }
}
