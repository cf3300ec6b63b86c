// The start: does the engine's part for this game and no more. It builds the scene as the
// engine's scene file would hold it, runs its frames and reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills My_Control's public fields with new scene objects, then runs the scene frame by frame
/// through Player. It turns text commands into clicks, waits and key presses, and answers each with
/// the visible state as text.
/// </summary>
public class Host
{
    public const float Step = 0.1f;
    const string Usage = "commands: click NAME, tile I J, wait SECONDS, escape\n";
    // Shown at the start up to Page1, hidden from ModeSelect_UI on.
    static readonly string[] Panels = { "startButton", "ExitButton", "returnButton", "PauseButton", "Page1",
        "ModeSelect_UI", "Shop_UI", "paihang_UI", "Over_UI", "TimeShow_UI", "Exit_UI", "Page2", "kaishiButton", "TimeShow", "diceng" };
    public readonly My_Control control;
    readonly List<Text> texts = new List<Text>();

    public Host(string dataDir)
    {
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        // Empties the scene before any object below is made, since each new GameObject adds itself
        // to Player.scene. Without this, a second launch in one process would find the previous
        // launch's objects by name.
        Player.Load();
        // A launch starts with the scripts' statics as a new process has them.
        My_Control.Bstart = My_Control.BgameOver = false;
        My_Control.SelectObj.Clear();

        new GameObject("sourceonclick").AddComponent<AudioSource>();
        control = new GameObject("My_Control").AddComponent<My_Control>();
        // These are made once so that ShopButtons, button1 and button2 share the same objects:
        // button1 is Shop1 and button2 is Shop2.
        Button[] shop = Enumerable.Range(1, 15).Select(k => Clickable("Shop" + k).GetComponent<Button>()).ToArray();
        foreach (FieldInfo field in typeof(My_Control).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            // Name checks come first so those four fields get their special values. A field of any
            // other type is set to its own value, leaving it unchanged. My_Pop gets sixteen tile
            // prefabs, card1 to card16.
            field.SetValue(control,
                field.Name == "ShopButtons" ? shop :
                field.Name == "button1" ? shop[0] :
                field.Name == "button2" ? shop[1] :
                field.Name == "My_Pop" ? Enumerable.Range(1, 16).Select(Tile).ToArray() :
                type == typeof(GameObject) ? Clickable(field.Name) :
                type == typeof(Button) ? Clickable(field.Name).GetComponent<Button>() :
                type == typeof(Text) ? Add<Text>(field.Name) :
                type == typeof(Image) ? Add<Image>(field.Name) :
                type == typeof(AudioSource) ? Add<AudioSource>(field.Name) :
                type == typeof(AudioClip) ? new AudioClip { name = field.Name } :
                type == typeof(Transform) ? new GameObject(field.Name).transform :
                field.GetValue(control));
            if (type == typeof(Text)) texts.Add((Text)field.GetValue(control));
        }
        control.xinjilu.text = "新纪录！";
        foreach (string name in Panels.Skip(5)) Panel(name).SetActive(false);
        Player.Frame(Step);
    }

    static GameObject Clickable(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Button>();
        go.AddComponent<Image>();
        return go;
    }

    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    // A tile prefab, with no art.
    static GameObject Tile(int kind)
    {
        // The prefab carries its Button, Image, ClickButton and MySelf_Pos, so each copy made of
        // it by Instantiate has them too, with an onClick of its own.
        GameObject tile = Player.Asset("card" + kind);
        tile.AddComponent<Button>();
        tile.AddComponent<Image>();
        tile.AddComponent<ClickButton>().my = tile;
        tile.AddComponent<MySelf_Pos>();
        return tile;
    }

    /// <summary>
    /// A panel field may hold a GameObject or a component, in which case the component's object is
    /// used. Each name in Panels must be a public field of My_Control.
    /// </summary>
    GameObject Panel(string name)
    {
        object value = typeof(My_Control).GetField(name).GetValue(control);
        return value as GameObject ?? ((Component)value).gameObject;
    }

    public string Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string missing = "";
        int frames = 1;
        KeyCode key = KeyCode.None;
        // Matches the first word and the word count together. A known word with the wrong count,
        // such as click with two names, gets the usage text and runs no frame.
        switch ((words.FirstOrDefault(), words.Length))
        {
            case ("click", 2):
                missing = Click(GameObject.Find(words[1]), words[1]);
                break;
            case ("tile", 3):
                int i = int.Parse(words[1]), j = int.Parse(words[2]);
                // Only an active tile at column i, row j counts; an inactive one is reported as
                // not shown.
                missing = Click(control.Instobj.Find(tile => tile.activeSelf
                    && tile.GetComponent<MySelf_Pos>().i == i && tile.GetComponent<MySelf_Pos>().j == j), command);
                break;
            case ("wait", 2):
                // wait 0.6 gives 0.6 / 0.1 = 6 frames; rounding absorbs the float error, and wait
                // 0 runs none.
                frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Step);
                break;
            case ("escape", 1):
                key = KeyCode.Escape;
                break;
            default:
                return Usage;
        }
        // A key reaches the first frame only, and the loop stops once a script quits.
        for (int frame = 0; frame < frames && !Player.quit; frame++) Player.Frame(Step, frame == 0 ? key : KeyCode.None);
        return missing + Screen();
    }

    static string Click(GameObject target, string name)
    {
        if (target == null) return "not shown: " + name + "\n";
        target.GetComponent<Button>().onClick.Invoke();
        return "";
    }

    /// <summary>
    /// The panels line lists the active panels in Panels order. Next comes a line for each
    /// non-blank active Text, then a line for each row j in ascending order. Within a row, tiles
    /// are in i order, an inactive tile shows as -- and card3(Clone) shows as card3.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder("panels:");
        foreach (string name in Panels)
            if (Panel(name).activeSelf) screen.Append(' ').Append(name);
        screen.AppendLine();
        foreach (Text text in texts)
            if (text.gameObject.activeSelf && !string.IsNullOrWhiteSpace(text.text)) screen.AppendLine(text.gameObject.name + ": " + text.text);
        foreach (var row in control.Instobj.GroupBy(tile => tile.GetComponent<MySelf_Pos>().j).OrderBy(row => row.Key))
            screen.AppendLine("row " + row.Key + ": " + string.Join(" ", row.OrderBy(tile => tile.GetComponent<MySelf_Pos>().i)
                .Select(tile => tile.activeSelf ? tile.name.Replace("(Clone)", "") : "--")));
        return screen.ToString();
    }

    static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? args[0] : "save");
        Console.Write(host.Screen());
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            try { Console.Write(host.Do(line)); }
            catch (FormatException) { Console.Write(Usage); }
        }
    }
}
