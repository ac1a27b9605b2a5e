// Does the host's part: loads the plug-in as BepInEx would, then plays game events
// through the stand-ins in stubs/.
using System;
using RoR2;

// Runs once before any event, as the host does; the state and shrine calls below only reach the
// plug-in through the On.* events it subscribes to.
new ModDaDorrodor.ModDaDorrodor().Awake();

Console.WriteLine("-- 40 Bell and 40 LemurianBruiserMonster spawns");
for (int i = 1; i <= 40; i++)
{
    // Each body is created just before its spawn state enters, so it is the newest entry in
    // CharacterBody.readOnlyInstancesList when the hook runs.
    new CharacterBody("Bell " + i, 100);
    new EntityStates.Bell.SpawnState().OnEnter();
    new CharacterBody("Lemurian " + i, 100);
    new EntityStates.LemurianBruiserMonster.SpawnState().OnEnter();
}

Console.WriteLine("-- Clay 1 and Clay 2 spawn, Clay 1 drops to 20%, 16 Recovers");
var clay1 = new CharacterBody("Clay 1", 1000);
new EntityStates.ClayBoss.SpawnState().OnEnter();
var clay2 = new CharacterBody("Clay 2", 1000);
new EntityStates.ClayBoss.SpawnState().OnEnter();
// 200 of 1000 leaves Clay 1 at 20% of full health.
clay1.healthComponent.health = 200;
for (int i = 1; i <= 16; i++)
{
    if (i == 9)
    {
        // Health is set to 0 first so HealthComponent.alive is already false when DeathState
        // enters.
        Console.WriteLine("-- Clay 2 dies");
        clay2.healthComponent.health = 0;
        new EntityStates.ClayBoss.DeathState().OnEnter();
    }
    new EntityStates.ClayBoss.Recover().OnEnter();
}

Console.WriteLine("-- a chance shrine: 6 fails, 1 success, 3 fails");
var shrine = new ShrineChanceBehavior();
for (int i = 1; i <= 10; i++)
{
    // NextDouble is below 1, so 1 fails every roll and 0 passes every roll; only the seventh stack
    // succeeds.
    shrine.failureChance = i == 7 ? 0 : 1;
    shrine.AddShrineStack(new Interactor());
}
