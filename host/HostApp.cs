/*
 * Drives the game from typed commands. Boot resets the engine, registers scenes and assets, loads
 * the title scene and runs one frame. Execute splits a command into words and dispatches on the
 * first word and the word count; anything that does not fit prints the usage line. Click finds a
 * behaviour type by name, picks one of its active instances and invokes a public method on it by
 * reflection. Show walks every game object into one text line per panel, text, star row or map,
 * adds the fader, audio, menu, hero and score lines, and then appends the lines from BossScenes
 * and LevelScenes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: boots the game on the title scene and runs one typed command at
/// a time (wait, key, touch, click, load, show, quit). Program and the tests both drive it.
/// </summary>
public static class HostApp {

  /// <summary>
  /// Returned whenever a command's word count or numbers do not fit any form.
  /// </summary>
  const string Usage = "commands: wait S | key NAME | touch X Y | click Type[#i].Method [N] | load SCENE | show | quit";

  /// <summary>Fresh world (Engine.Reset), registrations once, then the title scene and one frame.</summary>
  public static void Boot() {
    // Reset comes first so the registrations and the title scene go into an empty world; the final
    // frame runs the title scene once before any command arrives.
    Engine.Reset();
    Registry.RegisterAll();
    SceneManager.LoadScene(Registry.TitleScene);
    Engine.Frame();
  }

  /// <summary>Runs one command, prints what it has to say and returns that text.</summary>
  public static string Execute(string command) {
    // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the blanks, so
    // "  wait   2 " gives ["wait", "2"].
    string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    string output = "";
    // Blank lines and lines whose first word starts with # are comments: nothing is printed and ""
    // is returned.
    if (words.Length == 0 || words[0].StartsWith("#")) {
      return output;
    }
    string name = words[0];
    // The number is parsed inside the condition, so "wait abc" falls through to the usage line.
    if (name == "wait" && words.Length == 2 && TryNumber(words[1], out float seconds)) {
      Engine.Run(seconds);
    } else if (name == "key" && words.Length == 2) {
      // Enum.TryParse ignores case ("space" matches Space) but also accepts numeric strings, so
      // the int check rejects forms like "32" and only key names pass.
      if (Enum.TryParse(words[1], true, out KeyCode key) && !int.TryParse(words[1], out _)) {
        Engine.PressKey(key);
        Engine.Frame();
      } else {
        output = "unknown key " + words[1] + "\n";
      }
    } else if (name == "touch" && words.Length == 3 && TryNumber(words[1], out float x) && TryNumber(words[2], out float y)) {
      Engine.Touch(new Vector2(x, y));
      Engine.Frame();
    } else if (name == "click" && (words.Length == 2 || words.Length == 3)) {
      output = Click(words[1], words.Length == 3 ? words[2] : null);
    } else if (name == "load" && words.Length == 2) {
      SceneManager.LoadScene(words[1]);
      Engine.Frame();
    } else if (name == "show" && words.Length == 1) {
      // The lines are joined with newlines, and a final newline is added so the output ends like
      // every other reply.
      output = string.Join("\n", Show()) + "\n";
    } else if (name == "quit" && words.Length == 1) {
      Engine.Quit();
    } else {
      output = Usage + "\n";
    }
    // Printed and returned even when empty, so tests and the console see the same text.
    Console.Write(output);
    return output;
  }

  static bool TryNumber(string text, out float value) {
    // The invariant culture makes "0.5" parse the same way on any machine locale.
    return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
  }

  // click
  // =====

  /// <summary>What a UI button does: calls the public method on the first (or i-th) active instance
  /// of the behaviour, passing the number where the method takes one argument; then one frame.</summary>
  static string Click(string target, string number) {
    // The method is whatever follows the last dot; a target with no dot, or one starting with a
    // dot, gets the usage line.
    int dot = target.LastIndexOf('.');
    if (dot <= 0) {
      return Usage + "\n";
    }
    string typeName = target.Substring(0, dot);
    string methodName = target.Substring(dot + 1);
    int index = 0;
    // An optional "#i" suffix on the type picks the i-th active instance: "MenuUI#2.Play" gives
    // type MenuUI and index 2.
    int hash = typeName.IndexOf('#');
    if (hash >= 0) {
      if (!int.TryParse(typeName.Substring(hash + 1), out index)) {
        return Usage + "\n";
      }
      typeName = typeName.Substring(0, hash);
    }

    // Matches on the simple type name within the assembly that holds GameManager, and only among
    // MonoBehaviour types.
    Type type = typeof(GameManager).Assembly.GetTypes()
      .FirstOrDefault(t => t.Name == typeName && typeof(MonoBehaviour).IsAssignableFrom(t));
    if (type == null) {
      return "no behaviour named " + typeName + "\n";
    }
    List<Component> instances = ActiveInstances(type);
    if (index >= instances.Count) {
      return "no active " + typeName + "#" + index + " (" + instances.Count + " active)\n";
    }
    int argCount = number == null ? 0 : 1;
    // A method fits when it takes at least argCount parameters and every parameter beyond those is
    // optional; the one with the fewest parameters wins. Example: with Play() and Play(int, bool =
    // false) and the number "3", Play() has too few parameters, so Play(int, bool) runs with [3,
    // false].
    MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
      .Where(m => m.Name == methodName && m.GetParameters().Length >= argCount
             && m.GetParameters().Skip(argCount).All(p => p.IsOptional))
      .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
    if (method == null) {
      return "no public " + typeName + "." + methodName + " taking " + argCount + " argument(s)\n";
    }
    ParameterInfo[] parameters = method.GetParameters();
    object[] args = new object[parameters.Length];
    for (int i = 0; i < parameters.Length; i++) {
      // Parameters that receive no number get their declared default values.
      args[i] = i < argCount ? Argument(number, parameters[i].ParameterType) : parameters[i].DefaultValue;
    }
    try {
      method.Invoke(instances[index], args);
    } catch (TargetInvocationException e) {
      // Rethrows the exception thrown inside the invoked method rather than the reflection wrapper
      // around it.
      throw e.InnerException;
    }
    // The frame runs only after a successful call, so the next command sees what the method
    // changed.
    Engine.Frame();
    return "";
  }

  static object Argument(string number, Type type) {
    if (type == typeof(bool)) {
      // This comparison is case-sensitive: only "0" and "false" give false, so "False" gives true.
      return number != "0" && number != "false";
    }
    if (type == typeof(string)) {
      return number;
    }
    // Other types go through Convert.ChangeType with the invariant culture: "2.5" becomes 2.5f for
    // a float parameter, but the same text throws for an int parameter.
    return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
  }

  static List<Component> ActiveInstances(Type type) {
    List<Component> list = new List<Component>();
    foreach (GameObject go in Engine.AllGameObjects()) {
      // Only objects active in the hierarchy count, in the order Engine.AllGameObjects returns
      // them; the "#i" index of Click refers to that order.
      if (go.activeInHierarchy) {
        Component component = go.GetComponent(type);
        if (component != null) {
          list.Add(component);
        }
      }
    }
    return list;
  }

  // show
  // ====

  /// <summary>The screen as text: scene; panels (a CanvasGroup with alpha above 0, or a child
  /// without Text or Image of a root object named *Canvas); texts, not under a transparent
  /// CanvasGroup, neither disabled nor faded out; stars, maps, fader, audio, menu state, hero, score; then the boss and level
  /// lines of BossScenes and LevelScenes.</summary>
  static List<string> Show() {
    List<string> lines = new List<string>();
    lines.Add("scene: " + Engine.SceneName);
    MenuUI menu = null;
    foreach (GameObject go in Engine.AllGameObjects()) {
      if (!go.activeInHierarchy) {
        continue;
      }
      Transform t = go.transform;
      CanvasGroup group = go.GetComponent<CanvasGroup>();
      // A container is a direct child of a root object whose name ends in "Canvas" and which has
      // neither Text nor Image of its own.
      bool isContainer = t.parent != null && t.parent.parent == null && t.parent.name.EndsWith("Canvas")
        && go.GetComponent<Text>() == null && go.GetComponent<Image>() == null;
      // A CanvasGroup decides by its own alpha; only objects without one fall back to the
      // container rule.
      if ((group != null && group.alpha > 0) || (group == null && isContainer)) {
        lines.Add("panel: " + PathOf(t));
      }
      // This check runs after the panel test, so a panel can still be listed while its texts,
      // stars and maps are skipped because some CanvasGroup above them has alpha 0.
      if (IsHidden(t)) {
        continue;
      }
      Text text = go.GetComponent<Text>();
      if (text != null && text.enabled && text.color.a > 0 && !string.IsNullOrEmpty(text.text)) {
        lines.Add("text: " + PathOf(t) + ": " + text.text.Replace("\n", " / "));
      }
      StarsUI stars = go.GetComponent<StarsUI>();
      if (stars != null) {
        lines.Add("stars: " + PathOf(t) + " " + stars.starHighlights.Count(s => s.gameObject.activeSelf)
                  + "/" + stars.starHighlights.Length);
      }
      // If several MenuUI objects are active, the last one visited is kept.
      if (go.GetComponent<MenuUI>() != null) {
        menu = go.GetComponent<MenuUI>();
      }
      MapUI map = go.GetComponent<MapUI>();
      if (map != null) {
        lines.Add(MapLine(map));
      }
    }

    if (ScreenFader.Instance != null && ScreenFader.Instance.bg.gameObject.activeInHierarchy) {
      lines.Add("fader: alpha=" + ScreenFader.Instance.bg.color.a.ToString("0.00", CultureInfo.InvariantCulture));
    }
    AudioManager audio = AudioManager.Instance;
    if (audio != null) {
      // Joins the clip names of the intro and loop sources that are playing and have a clip, marks
      // a zero-volume source "(muted)", and writes "none" when there is neither.
      string music = string.Join("+", new[] { audio.musicSourceIntro, audio.musicSourceLoop }
        .Where(s => s.isPlaying && s.clip != null).Select(s => s.clip.name + (s.volume > 0 ? "" : "(muted)")));
      lines.Add("audio: " + (audio.IsAudioOn() ? "on" : "off") + " music=" + (music == "" ? "none" : music));
    }
    if (menu != null && GameManager.Instance != null && GameManager.Instance.Player != null) {
      AnimationClip clip = menu.characterAnim.clip;
      lines.Add("character: " + GameManager.Instance.Player.GetPlayerType() + " card=" + (clip == null ? "none" : clip.name));
    }
    if (MainMenuUI.Instance != null) {
      LevelSelectButtonUI[] buttons = MainMenuUI.Instance.levelButtonParent.GetComponentsInChildren<LevelSelectButtonUI>();
      // The selected level button and the story mode are recognised by their cyan colour alone.
      LevelSelectButtonUI selected = buttons.FirstOrDefault(b => b.border.color == Color.cyan);
      lines.Add("levels: " + buttons.Length + " selected=" + (selected == null ? "none" : selected.label.text)
                + " mode=" + (MainMenuUI.Instance.storyModeImage.color == Color.cyan ? "story" : "endless"));
    }

    LevelManager level = LevelManager.Instance;
    if (level != null && level.playerInstance != null) {
      PlayerInstance hero = level.playerInstance;
      Vector3 pos = hero.transform.position;
      lines.Add("hero: pos=(" + Number(pos.x) + "," + Number(pos.y) + ") state=" + hero.currentState
                + " color=" + hero.color + (hero.IsDead() ? " dead" : ""));
      lines.Add("score: " + hero.GetScore() + " coins: " + hero.GetYellowCoins() + " kills: " + hero.GetEnemiesKilled());
    }
    // Boss and level lines come last, after the hero and the score.
    lines.AddRange(BossScenes.ShowBoss());
    lines.AddRange(LevelScenes.ShowLevel());
    return lines;
  }

  /// <summary>"map: Land 0=COMPLETED 1=UNLOCKED* 2..11=LOCKED-" by level number; * marks the
  /// selected node, - one not shown (yet); a run of equal nodes is written once as from..to.</summary>
  static string MapLine(MapUI map) {
    StringBuilder line = new StringBuilder("map: " + map.mapName);
    // Each node is written as its state, plus "*" when its glow is active and "-" when its object
    // is inactive; a holder without a node gives "?".
    string[] nodes = map.mapNodeHolders.Select(h => h.mapNodeUI == null ? "?" : h.mapNodeUI.GetState()
      + (h.mapNodeUI.glow.activeSelf ? "*" : "") + (h.mapNodeUI.gameObject.activeSelf ? "" : "-")).ToArray();
    // Run-length grouping: end moves forward while the next node equals nodes[i]. With
    // levelStartNum 0 and nodes [COMPLETED, UNLOCKED*, LOCKED-, LOCKED-, LOCKED-], the output is
    // "0=COMPLETED 1=UNLOCKED* 2..4=LOCKED-".
    for (int i = 0, end; i < nodes.Length; i = end + 1) {
      for (end = i; end + 1 < nodes.Length && nodes[end + 1] == nodes[i]; end++) { }
      int first = map.levelStartNum + i;
      line.Append(" " + first + (end > i ? ".." + (map.levelStartNum + end) : "") + "=" + nodes[i]);
    }
    return line.ToString();
  }

  /// <summary>Under a CanvasGroup with alpha 0: on screen but not seen.</summary>
  static bool IsHidden(Transform t) {
    // Checks the object itself and then each ancestor up to the root.
    for (; t != null; t = t.parent) {
      CanvasGroup group = t.GetComponent<CanvasGroup>();
      if (group != null && group.alpha <= 0) {
        return true;
      }
    }
    return false;
  }

  static string PathOf(Transform t) {
    // Prepends each parent's name, giving the path from the root, for example
    // "GameCanvas/Hud/Score".
    string path = t.name;
    for (t = t.parent; t != null; t = t.parent) {
      path = t.name + "/" + path;
    }
    return path;
  }

  static string Number(float value) {
    return value.ToString("0.00", CultureInfo.InvariantCulture);
  }
}
