/*
 * A BepInEx plugin for Risk of Rain 2 that loads a Wwise sound bank embedded in its own assembly,
 * registers it with R2API's SoundAPI, then hooks game entity states to play the bank's events.
 * Bell and Lemurian bruiser spawns each play a sound by chance on the newest CharacterBody.
 * ClayBoss spawns are kept in a shared list, which is pruned whenever a ClayBoss dies and read on
 * Recover to pick where the sound plays. A chance-shrine hook counts failed stacks in a row and
 * posts a colored chat message once five or more fail consecutively.
 */
using BepInEx;
using R2API.Utils;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using R2API;
using RoR2;
using System;
using System.Linq;






namespace ModDaDorrodor
{
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.Dorrodor.ModDaDorrodor", "Mod da Dorrodor", "1.0.0")]
    [R2APISubmoduleDependency(nameof(SoundAPI))]
    public class ModDaDorrodor : BaseUnityPlugin
    {
        // probabilita di cantata
        double MINA_prob = 0.15;
        /// <summary>
        /// Each probability is compared with NextDouble(), which returns values in [0, 1), so 0.5
        /// plays on about half of the qualifying events and 0.15 on about 15%.
        /// </summary>
        double SUCC_prob = 0.5;
        double HELLO_prob = 0.15;
        System.Random rand = new System.Random();
        
        // id eventi
        const uint MINA = 2609527544;
        /// <summary>
        /// Event IDs passed to AkSoundEngine.PostEvent; they must match events defined in the
        /// embedded bank.
        /// </summary>
        const uint SUCC = 50816483;
        const uint HELLO = 3069866343;

        // shrine 
        int fail_count = 0;
        /// <summary>
        /// A single counter for all shrines: it holds the value read just before the latest stack.
        /// </summary>
        int success_count = 0;

        // clay
        List<CharacterBody> Clays = new List<CharacterBody>();

        // embedding
        const string BankName = "ModDaDorrodor.bnk";
        public static void AddSoundBank()
        { 
            byte[] soundBankBytes = LoadEmbeddedResource(BankName);

            if (soundBankBytes != null)
            {
                SoundAPI.SoundBanks.Add(soundBankBytes);
            }
            else
            {
                Debug.LogError("SoundBank Fetching Failed");
            }
        }

        private static byte[] LoadEmbeddedResource(string resourceName)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            // Single throws if zero or several manifest resource names end with the bank name.
            resourceName = executingAssembly.GetManifestResourceNames().Single(str => str.EndsWith(resourceName));
            using (Stream resource = executingAssembly.GetManifestResourceStream(resourceName))
            using (var reader = new BinaryReader(resource ?? throw new InvalidOperationException()))
                return reader.ReadBytes((int)resource.Length);
        }

        // The Awake() method is run at the very start when the game is initialized.
        public void Awake()
        {
            Logger.LogMessage("Loaded Mod da Dorrodor v1.0.0");
            AddSoundBank();

            // cynated actions
            On.EntityStates.Bell.SpawnState.OnEnter += (orig, self) =>
            {
                // Takes the last body in the global instance list as the one spawning; an empty
                // list makes Count - 1 equal -1 and the indexer throws.
                CharacterBody newbell = CharacterBody.readOnlyInstancesList[CharacterBody.readOnlyInstancesList.Count - 1];
                if (rand.NextDouble() < MINA_prob)
                    AkSoundEngine.PostEvent(MINA, newbell.gameObject);
                orig(self);
            };

            // clay actions
            On.EntityStates.ClayBoss.SpawnState.OnEnter += (orig, self) =>
            {
                CharacterBody newclay = CharacterBody.readOnlyInstancesList[CharacterBody.readOnlyInstancesList.Count - 1];
                Clays.Add(newclay);
                orig(self);
            };

            On.EntityStates.ClayBoss.DeathState.OnEnter += (orig, self) =>
            {
                // remove clays corpses
                List<CharacterBody> ToRemove = new List<CharacterBody>();
                // Dead bodies are collected first and removed afterwards, because removing from a
                // List inside its own foreach throws.
                foreach(var clayBody in Clays)
                {
                    if (! clayBody.healthComponent.alive)
                    {
                        ToRemove.Add(clayBody);
                    }
                }

                foreach (var toremove in ToRemove)
                {
                    Clays.Remove(toremove);
                }

                orig(self);
            };

            On.EntityStates.ClayBoss.Recover.OnEnter += (orig, self) =>
            {
                // select lower lifed member (to cure)
                CharacterBody chosen = Clays.FirstOrDefault();
                
                // The last clay in list order under 30% health wins; if none qualifies, the first
                // one stays chosen. For example, 200/1000 (0.2) qualifies and 400/1000 does not.
                foreach(var clayBody in Clays)
                {
                    var clayHeal = clayBody.healthComponent;
                    if (clayHeal.health / clayHeal.fullHealth < 0.3)
                    {
                        chosen = clayBody;
                    }
                }

                // chosen is null only when no ClayBoss is tracked.
                if (chosen != null && rand.NextDouble() < SUCC_prob)
                    AkSoundEngine.PostEvent(SUCC, chosen.gameObject);
                orig(self);
            };

            On.EntityStates.LemurianBruiserMonster.SpawnState.OnEnter += (orig, self) =>
            {
                CharacterBody newLemurian = CharacterBody.readOnlyInstancesList[CharacterBody.readOnlyInstancesList.Count - 1];
                if (rand.NextDouble() < HELLO_prob)
                    AkSoundEngine.PostEvent(HELLO, newLemurian.gameObject);
                orig(self);
            };

            On.RoR2.ShrineChanceBehavior.AddShrineStack += (orig, self, interactor) =>
            {
                // The shrine's private success counter is read by reflection before and after the
                // stack. If they are equal, the stack failed.
                success_count = self.GetFieldValue<int>("successfulPurchaseCount");
                orig(self, interactor);
                int local_success_count = self.GetFieldValue<int>("successfulPurchaseCount");

                if (local_success_count == success_count)
                {
                    fail_count++;
                    // Fires on the fifth consecutive failure and on every further failure until a
                    // success resets the count.
                    if (fail_count >= 5)
                    {
                        ChatMessage.SendColored("Caralho, mermão, manda benzer essas porra aí porque tá foda, viu", ColorCatalog.ColorIndex.Artifact);
                    }


                }
                else
                {
                    fail_count = 0;
                }
            };




        }
    }
}
