/*
 * Drives editor menu commands through Program.Menu and checks what they leave in text files, chip
 * positions and saved preferences. Each test runs in its own empty working folder, so the files it
 * writes and reads are the only ones there. At reads a level chip's world position from the scene,
 * so a test can compare a chip before and after a command.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorToolsTests : GameTest
{
    static Vector3 At(int level)
    {
        return Find(Chip(level)).transform.position;
    }

    [Fact]
    public void AddDotEndsEachLineOfTheFileWithAComma()
    {
        File.WriteAllLines("dots.txt", new[] { "a", "b c" });
        // AddDot rewrites dots.txt in the current folder and adds a comma to the end of each line,
        // keeping spaces inside a line.
        Program.Menu("LocalAddDot", "AddDot");
        Assert.Equal(new[] { "a,", "b c," }, File.ReadAllLines("dots.txt"));
    }

    [Fact]
    public void SavedPositionsLoadBackInVector3sFormat()
    {
        Vector3 first = At(1);
        Program.Menu("SavePositions", "Save Position");
        string[] lines = File.ReadAllLines("position.txt");
        // There is one line per chip: the 125 chips that Create builds in the test below.
        Assert.Equal(125, lines.Length);
        Assert.Equal(first.ToString(), lines[0]);

        Find(Chip(1)).transform.position = new Vector3(1, 2, 0);
        lines[1] = new Vector3(12.5f, -30.5f, 0).ToString();
        File.WriteAllLines("position.txt", lines);
        // A machine whose decimal separator is a comma reads the file as it was written.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Program.Menu("SavePositions", "Load Position");
        // Level 1's line was left as it was saved, so the chip moved to (1, 2, 0) goes back to its
        // first position.
        Assert.Equal(first, At(1));
        Assert.Equal(new Vector3(12.5f, -30.5f, 0), At(2));
    }

    [Fact]
    public void CreateMakes125NamedChipsFromThePrefab()
    {
        Program.Menu("Tools", "Create");
        // Create adds the chips as scene roots, so they are looked for among EngineLoop.roots.
        GameObject[] made = EngineLoop.roots.Where(r => r.name.StartsWith("levelChip")).ToArray();
        // Order matters here: the names must run from levelChip1 to levelChip125 in the order they
        // were made.
        Assert.Equal(Enumerable.Range(1, 125).Select(i => "levelChip" + i), made.Select(r => r.name));
        Assert.All(made, r => Assert.NotNull(r.GetComponent<LevelChip>()));
    }

    [Fact]
    public void SetPositionPlacesChipsFromTheFileWithYDown()
    {
        string[] lines = Enumerable.Range(1, 125).Select(i => i * 2 + " " + i * 10).ToArray();
        lines[0] = "10.7 100";
        lines[1] = "30/250.9";
        File.WriteAllLines("levels_position.txt", lines);
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Program.Menu("Tools", "SetPosition");
        // Fractions are dropped and y becomes 600 minus the file's y: 100 gives 500, 250.9 gives
        // 350, 1250 gives -650. The x of 10.7 becomes 10.
        Assert.Equal(new Vector3(10, 500, 0), At(1));
        Assert.Equal(new Vector3(30, 350, 0), At(2));
        Assert.Equal(new Vector3(250, -650, 0), At(125));
    }

    [Fact]
    public void ClearSaveWipesOnceWhenNamedThenDeletesCoinsAndTakes50()
    {
        Main.user.coins = 300;
        LocalStorage.Save();
        // DELETE COIN removes both the coins key and the lives key from PlayerPrefs.
        Program.Menu("ClearSave", "DELETE COIN");
        Assert.False(PlayerPrefs.HasKey("coins"));
        Assert.False(PlayerPrefs.HasKey("lives"));

        LocalStorage.Save();
        // Saving again writes the keys back. "- 50" then lowers the 300 coins in memory to 250 and
        // leaves lives saved.
        Program.Menu("ClearSave", "- 50");
        Assert.Equal(250, Main.user.coins);
        Assert.True(PlayerPrefs.HasKey("lives"));
    }
}
