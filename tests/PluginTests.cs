/*
 * Checks the plug-in by the console lines the stubs print. The static constructor runs Awake once
 * and keeps its output, and each test wraps its own calls in Capture to read what they print.
 * Plug-in hooks and CharacterBody.readOnlyInstancesList are static, so bodies and hooks from
 * earlier tests stay in place for later ones. Tests of chance-based posts repeat a state many
 * times and accept any count between none and all, while the shrine test fixes each roll with
 * failureChance 0 or 1.
 */
using System;
using System.IO;
using System.Linq;
using RoR2;
using Xunit;

// The hooks are static, as in the game: the plug-in loads once, and the tests that share it and
// the console stay in one class, so none runs in parallel.
public class PluginTests
{
    static readonly string loadOutput;

    static PluginTests()
    {
        loadOutput = Capture(() => new ModDaDorrodor.ModDaDorrodor().Awake());
    }

    static string Capture(Action action)
    {
        // Console.Out is swapped for a StringWriter only while the action runs, then put back so
        // xunit and later calls print normally.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void AwakeLogsAndHandsTheWholeBankToTheSoundEngine()
    {
        var assembly = typeof(ModDaDorrodor.ModDaDorrodor).Assembly;
        // Single requires exactly one manifest resource, read here as the bank; its stream length
        // must equal the byte count the stub's LoadBank prints, so the whole bank reached the
        // sound engine.
        long size = assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().Single()).Length;
        Assert.Contains("[Message] Loaded Mod da Dorrodor v1.0.0", loadOutput);
        Assert.Contains($"[Wwise] bank loaded: {size} bytes", loadOutput);
    }

    [Theory]
    [InlineData(typeof(EntityStates.Bell.SpawnState), 2609527544u)]
    [InlineData(typeof(EntityStates.LemurianBruiserMonster.SpawnState), 3069866343u)]
    public void SpawnPostsItsEventOnTheNewestBodySometimes(Type state, uint eventId)
    {
        int posted = 0;
        for (int i = 0; i < 200; i++)
        {
            new CharacterBody("body " + i, 100);
            // The state is created and entered by reflection so one test body covers both spawn
            // states; Capture returns an empty string when nothing was posted.
            string output = Capture(() => state.GetMethod("OnEnter").Invoke(Activator.CreateInstance(state), null));
            if (output != "")
            {
                Assert.Equal($"[Wwise] event {eventId} posted on body {i}{Environment.NewLine}", output);
                posted++;
            }
        }
        // Over 200 spawns, 1 to 199 posts means the event fires sometimes but not on every spawn.
        Assert.InRange(posted, 1, 199);
    }

    [Fact]
    public void RecoverPostsOnTheWoundedClayAndNeverOnADeadOne()
    {
        // No clay is tracked yet, and Recover must not throw.
        new EntityStates.ClayBoss.Recover().OnEnter();
        var clays = new CharacterBody[3];
        for (int i = 0; i < 3; i++)
        {
            clays[i] = new CharacterBody("Clay " + i, 1000);
            new EntityStates.ClayBoss.SpawnState().OnEnter();
        }
        // 200 of 1000 is 20% of full health; Clay 0 and Clay 2 stay at full health.
        clays[1].healthComponent.health = 200;
        AssertRecoverPostsOnlyOn("Clay 1");
        // Left in the list, dead Clay 2 would be the last under 30%.
        clays[2].healthComponent.health = 0;
        // Health 0 makes HealthComponent.alive false before DeathState enters.
        new EntityStates.ClayBoss.DeathState().OnEnter();
        AssertRecoverPostsOnlyOn("Clay 1");
    }

    static void AssertRecoverPostsOnlyOn(string clay)
    {
        string output = Capture(() =>
        {
            for (int i = 0; i < 60; i++)
                new EntityStates.ClayBoss.Recover().OnEnter();
        });
        var lines = output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        // Of 60 Recovers at least one must post and at least one must not, and each posted line
        // must name the given clay.
        Assert.InRange(lines.Length, 1, 59);
        Assert.All(lines, line => Assert.Equal("[Wwise] event 50816483 posted on " + clay, line));
    }

    [Fact]
    public void ShrineChatsFromTheFifthCountedFailUntilASuccessIsCounted()
    {
        // Both shrines run the same sequence, so a count kept across shrines would change the
        // second one's pattern.
        foreach (var shrine in new[] { new ShrineChanceBehavior(), new ShrineChanceBehavior() })
        {
            // S sets failureChance 0 so the roll succeeds, F sets 1 so it fails; after each S the
            // 5th and 6th fails chat, giving C at indexes 5, 6, 12 and 13.
            string chats = string.Concat("SFFFFFFSFFFFFF".Select(roll =>
            {
                shrine.failureChance = roll == 'S' ? 0 : 1;
                string output = Capture(() => shrine.AddShrineStack(new Interactor()));
                return output.Contains("[Chat:Artifact] Caralho, mermão") ? 'C' : '-';
            }));
            // Each stack's own roll is counted, against its own shrine's count.
            Assert.Equal("-----CC-----CC", chats);
        }
    }
}
