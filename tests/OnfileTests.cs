/*
 * Calls the save file helper directly, in a temporary directory made fresh for each test by
 * xUnit's per-test instance. Writing appends lines, and reading the HP value takes the first line.
 * Unreadable or absent files give -1 and the current time.
 */
using System;
using System.IO;
using Xunit;

// The save files, through src/Onfile.cs as My_Control calls it.
public class OnfileTests
{
    readonly string dir = Directory.CreateTempSubdirectory().FullName;
    readonly Onfile file = new Onfile();

    [Fact]
    public void LinesAreAppendedAndReadBack()
    {
        DateTime saved = DateTime.Now.AddDays(-2);
        file.CreateFile(dir, "Manuml.txt", "35");
        // The second write appends rather than replaces, and LoadManuml reads the first line, 35,
        // not the latest 7.
        file.CreateFile(dir, "Manuml.txt", "7");
        file.CreateFile(dir, "Time.txt", saved.ToString());

        Assert.Equal(new[] { "35", "7" }, File.ReadAllLines(Path.Combine(dir, "Manuml.txt")));
        Assert.Equal(35, file.LoadManuml(dir, "Manuml.txt"));
        // Compared as text, because the round trip through the file keeps only what ToString
        // prints, not the sub-second ticks.
        Assert.Equal(saved.ToString(), file.LoadTime(dir, "Time.txt").ToString());
        file.DeleteFile(dir, "Manuml.txt");
        Assert.False(File.Exists(Path.Combine(dir, "Manuml.txt")));
    }

    [Fact]
    public void MissingOrBadFilesGiveDefaults()
    {
        File.WriteAllText(Path.Combine(dir, "Bad.txt"), "abc\n");
        File.WriteAllText(Path.Combine(dir, "Empty.txt"), "");
        File.WriteAllText(Path.Combine(dir, "Decimal.txt"), "12.5\n");
        File.WriteAllText(Path.Combine(dir, "Large.txt"), "99999999999\n");

        // Missing, non-numeric, empty, decimal and out-of-int-range files all give -1.
        Assert.Equal(-1, file.LoadManuml(dir, "Missing.txt"));
        Assert.Equal(-1, file.LoadManuml(dir, "Bad.txt"));
        Assert.Equal(-1, file.LoadManuml(dir, "Empty.txt"));
        Assert.Equal(-1, file.LoadManuml(dir, "Decimal.txt"));
        Assert.Equal(-1, file.LoadManuml(dir, "Large.txt"));
        // LoadTime falls back to the present, checked as being within the last minute.
        Assert.InRange(file.LoadTime(dir, "Missing.txt"), DateTime.Now.AddMinutes(-1), DateTime.Now);
        Assert.InRange(file.LoadTime(dir, "Bad.txt"), DateTime.Now.AddMinutes(-1), DateTime.Now);
        Assert.InRange(file.LoadTime(dir, "Empty.txt"), DateTime.Now.AddMinutes(-1), DateTime.Now);
    }
}
