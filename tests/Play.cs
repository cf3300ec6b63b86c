/*
 * Gives each test a fresh temporary data folder and a Host over it, sends text commands, and
 * returns the host's screen text. Launch must run before Do, Kinds or Win, which all read host.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scene as a user would, each test on its own data folder.
public abstract class Play
{
    protected readonly string dir = Directory.CreateTempSubdirectory().FullName;
    protected Host host;

    protected string Launch()
    {
        host = new Host(dir);
        return host.Screen();
    }

    protected string Do(params string[] commands)
    {
        string screen = null;
        // Only the screen after the last command is returned; with no commands it is null.
        foreach (string command in commands) screen = host.Do(command);
        return screen;
    }

    protected static string Panels(string screen)
    {
        return screen.Split('\n')[0];
    }

    protected void Save(string name, string text)
    {
        File.WriteAllText(Path.Combine(dir, name), text + "\n");
    }

    // The shown tiles, as tile commands grouped by kind.
    protected List<string[]> Kinds()
    {
        // Hidden tiles are skipped, and tiles sharing a name form one group of "tile i j"
        // commands.
        return host.control.Instobj.Where(tile => tile.activeSelf).GroupBy(tile => tile.name)
            .Select(kind => kind.Select(tile => "tile " + tile.GetComponent<MySelf_Pos>().i + " " + tile.GetComponent<MySelf_Pos>().j).ToArray()).ToList();
    }

    protected string Win()
    {
        // Sends every group's commands in turn, so same-named tiles are sent one after another.
        return Do(Kinds().SelectMany(kind => kind).ToArray());
    }
}
