// Plays the game's part around the mod, and no more: it sets the game up, makes and starts the
// overworld (the mod's StartsMover), then runs each action read from standard input through the
// overworld's steps and one frame, and prints what the overworld shows after it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DefineEnum;
using MyGame;
using Rewired;
using UnityEngine;

public class Game
{
    /// <summary>
    /// The game's shared state. The constructor fills it in before the overworld is made, because
    /// the overworld and the mod read from it.
    /// </summary>
    private GlobalWork gWork = GlobalWork.Instance;
    private PMod.StartsMover overworld;
    /// <summary>
    /// The object the cursor is on, or null when there is none. "leave" and "pick" need it, and a
    /// new overworld clears it.
    /// </summary>
    private EarchObject hovered;

    public Game(string saveFolder)
    {
        // The mod's save file is looked for in this folder, so the folder is set before anything
        // else runs.
        Application.persistentDataPath = saveFolder;
        GameDebug.canDisplayFPS = false;
        gWork.language = LANGUAGE.ENGLISH;
        gWork.playMission = GAMEINFO_MIS.MAS1;
        // The text table is set up before NewOverworld because StartsMover.Start wraps whatever
        // localKingText holds at that moment, and it does this only once. A table assigned later
        // would not answer the mod's string ids.
        gWork.localKingText = new LocalKingText();
        SetText("UI_ERT_006", "Star 1", "星1");
        SetText("UI_ERT_007", "Star 2", "星2");
        SetText("UI_ERT_023", "Ursa Major", "おおぐま座");
        SetText("UI_ERT_028", "Taurus", "おうし座");
        SetText("KG_O_MSC_006", "The King has nothing to say.", "王様は何も言わない。");
        NewOverworld();
    }

    void SetText(string id, string english, string japanese)
    {
        gWork.localKingText.SetText(id, LANGUAGE.ENGLISH, english);
        gWork.localKingText.SetText(id, LANGUAGE.JAPANESE, japanese);
    }

    /// <summary>
    /// The game makes its overworld anew each time the player comes to it.
    /// </summary>
    void NewOverworld()
    {
        // The old overworld is only switched off, not destroyed. On the first call there is no
        // overworld yet, and the ?. skips this step.
        overworld?.gameObject.SetActive(false);
        // The new overworld has not been entered yet, so no object can be under the cursor.
        hovered = null;
        overworld = new GameObject("Overworld").AddComponent<PMod.StartsMover>();
        overworld.Start();
    }

    /// <summary>
    /// Runs one action and gives what it prints.
    /// </summary>
    public string Do(string line)
    {
        // Runs of spaces are dropped, so "  hover   URSA " gives "hover" and "URSA". A missing
        // word becomes "", and no name will match it.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string action = words.Length > 0 ? words[0] : "";
        string name = words.Length > 1 ? words[1] : "";
        var keys = new List<KeyCode>();
        var buttons = new List<InputStatus.KeyMap>();
        string said = null;
        GAMEINFO_MIS mission;
        StartsMover.STAR_KIND starKind;
        InputStatus.KeyMap button;
        KeyCode key;
        LANGUAGE language;

        // Moving onto another mission first exits the object the cursor was on, so every enter is
        // paired with an exit. An unknown mission name falls through to the checks below and ends
        // as an unknown action.
        if (action == "hover" && TryName(name, out mission))
        {
            if (hovered != null)
            {
                overworld.ExitEarchObject(hovered);
            }
            hovered = new EarchObject { mission = mission };
            overworld.EnterEarchObject(hovered);
            overworld.HoverMission(mission);
        }
        else if ((action == "leave" || action == "pick") && hovered == null)
        {
            return "the cursor is on no mission\n";
        }
        else if (action == "leave")
        {
            overworld.ExitEarchObject(hovered);
            hovered = null;
        }
        else if (action == "pick")
        {
            overworld.PickMission(hovered.mission);
        }
        else if (action == "return")
        {
            NewOverworld();
        }
        else if (action == "planet" && TryName(name, out starKind))
        {
            overworld.ChangePlanet(starKind);
        }
        else if (action == "press" && TryName(name, out button))
        {
            buttons.Add(button);
        }
        else if (action == "key" && TryName(name, out key))
        {
            keys.Add(key);
        }
        else if (action == "stick" && (name == "up" || name == "down"))
        {
            // These are the right-stick buttons that UpdateInput turns into a list scroll.
            buttons.Add(name == "up" ? InputStatus.KeyMap.RStickUp : InputStatus.KeyMap.RStickDown);
        }
        else if (action == "text" && name != "")
        {
            // The text comes from localKingText in the current language. After Start this is the
            // mod's wrapper, so mod ids resolve too. The text is printed before the screen.
            said = gWork.localKingText.GetLocaliseText(name, (int)gWork.language);
        }
        else if (action == "lang" && TryName(name, out language))
        {
            gWork.language = language;
        }
        else
        {
            // No frame runs, so a bad line changes nothing.
            return string.Format("unknown action or name: {0}\n", line.Trim());
        }

        // Each accepted action runs exactly one frame. Actions other than press, key and stick
        // pass empty lists.
        Host.RunFrame(keys, buttons);
        return (said != null ? "text: " + said + "\n" : "") + Screen();
    }

    static bool TryName<T>(string name, out T value) where T : struct
    {
        // Enum.TryParse also accepts a number such as "99", which may have no name in the enum.
        // IsDefined turns such a value away.
        return Enum.TryParse(name, out value) && Enum.IsDefined(typeof(T), value);
    }

    /// <summary>
    /// What the overworld shows: its visible texts a row at a time from the top, then the
    /// mission picture, the FPS switch and the sounds played since the last look.
    /// </summary>
    public string Screen()
    {
        var texts = new List<UnityEngine.UI.Text>();
        // Only texts under the title text's parent are collected.
        VisibleTexts(overworld._uiCommon._text_title.transform.parent, texts);
        var output = new StringBuilder();
        // Rows are grouped by y rounded to a whole number, so texts at y 300.4 and 299.6 share row
        // 300. Rows are listed top first, and the texts in a row from left to right.
        foreach (var row in texts.GroupBy(text => Math.Round(text.transform.position.y)).OrderByDescending(row => row.Key))
        {
            output.AppendLine("  " + string.Join(" | ", row.OrderBy(text => text.transform.position.x).Select(text => text.text)));
        }
        output.AppendLine("  mission picture: " + (overworld._uiCommon._go_dialog.activeSelf ? "shown" : "hidden"));
        output.AppendLine("  FPS display: " + (GameDebug.canDisplayFPS ? "on" : "off"));
        var sounds = SoundController.Instance.played;
        output.Append(sounds.Count > 0 ? "  sound: " + string.Join(", ", sounds) + "\n" : "");
        // Clearing the list means the next look shows only sounds played after this one.
        sounds.Clear();
        return output.ToString();
    }

    static void VisibleTexts(Transform node, List<UnityEngine.UI.Text> texts)
    {
        var text = node.GetComponent<UnityEngine.UI.Text>();
        // A text counts only if it is enabled and not empty. The node itself is not checked for
        // being active, only its children are.
        if (text != null && text.enabled && text.text != "")
        {
            texts.Add(text);
        }
        foreach (var child in node.children.Where(child => child.gameObject.activeSelf))
        {
            VisibleTexts(child, texts);
        }
    }

    public static int Main(string[] args)
    {
        // Wrong arguments end with exit code 2 and nothing is run.
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Example SAVEFOLDER < actions");
            return 2;
        }
        var game = new Game(args[0]);
        Console.Write(game.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped. Each other line is echoed after "> " and then run.
            if (line.Trim() != "")
            {
                Console.WriteLine("> " + line.Trim());
                Console.Write(game.Do(line));
            }
        }
        return 0;
    }
}
