// Stand-in for the game's RoR2 and EntityStates types and their generated On.* hooks: entering
// a state, or stacking a shrine, runs the subscribed hook with the stand-in's own body as orig.
using System;
using System.Collections.Generic;
using UnityEngine;
using Interactor = RoR2.Interactor;
using Shrine = RoR2.ShrineChanceBehavior;

namespace RoR2
{
    public class CharacterBody : MonoBehaviour
    {
        static readonly List<CharacterBody> instancesList = new List<CharacterBody>();
        public static readonly IReadOnlyList<CharacterBody> readOnlyInstancesList = instancesList.AsReadOnly();
        public HealthComponent healthComponent;

        public CharacterBody(string name, float fullHealth)
        {
            gameObject = new GameObject(name);
            healthComponent = new HealthComponent { health = fullHealth, fullHealth = fullHealth };
            instancesList.Add(this);
        }
    }

    public class HealthComponent : MonoBehaviour
    {
        public float health;
        public float fullHealth;

        public bool alive => health > 0;
    }

    public class Interactor : MonoBehaviour
    {
    }

    public class ShrineChanceBehavior : MonoBehaviour
    {
        public float failureChance;
        int successfulPurchaseCount;
        readonly Random rng = new Random();

        /// <summary>
        /// Only rolls and counts, unlike the game's shrine, which also drops an item on success and
        /// broadcasts its own chat line.
        /// </summary>
        public void AddShrineStack(Interactor activator) => On.RoR2.ShrineChanceBehavior.Run(Roll, this, activator);

        static void Roll(ShrineChanceBehavior self, Interactor activator)
        {
            bool success = self.rng.NextDouble() >= self.failureChance;
            if (success)
                self.successfulPurchaseCount++;
            Console.WriteLine("[Shrine] " + (success ? "success" : "fail"));
        }
    }

    public static class ChatMessage
    {
        public static void SendColored(string message, ColorCatalog.ColorIndex color) => Console.WriteLine($"[Chat:{color}] {message}");
    }

    public static class ColorCatalog
    {
        public enum ColorIndex
        {
            Artifact
        }
    }
}

namespace EntityStates
{
    public abstract class EntityState<T> where T : EntityState<T>
    {
        public void OnEnter() => On.Hook<T>.Run(self => { }, (T)this);
    }
}

namespace EntityStates.Bell
{
    public class SpawnState : EntityState<SpawnState>
    {
    }
}

namespace EntityStates.ClayBoss
{
    public class SpawnState : EntityState<SpawnState>
    {
    }

    public class DeathState : EntityState<DeathState>
    {
    }

    public class Recover : EntityState<Recover>
    {
    }
}

namespace EntityStates.LemurianBruiserMonster
{
    public class SpawnState : EntityState<SpawnState>
    {
    }
}

namespace On
{
    public class Hook<T>
    {
        public static event Action<Action<T>, T> OnEnter;

        /// <summary>
        /// With several subscribers the event calls each one with the bare orig, so the state body
        /// runs once per subscriber, unlike MonoMod's On hooks, where each hook's orig calls the
        /// next hook in the chain.
        /// </summary>
        internal static void Run(Action<T> orig, T self)
        {
            (OnEnter ?? ((next, state) => next(state)))(orig, self);
        }
    }
}

namespace On.EntityStates.Bell
{
    public class SpawnState : Hook<global::EntityStates.Bell.SpawnState>
    {
    }
}

namespace On.EntityStates.ClayBoss
{
    public class SpawnState : Hook<global::EntityStates.ClayBoss.SpawnState>
    {
    }

    public class DeathState : Hook<global::EntityStates.ClayBoss.DeathState>
    {
    }

    public class Recover : Hook<global::EntityStates.ClayBoss.Recover>
    {
    }
}

namespace On.EntityStates.LemurianBruiserMonster
{
    public class SpawnState : Hook<global::EntityStates.LemurianBruiserMonster.SpawnState>
    {
    }
}

namespace On.RoR2
{
    public static class ShrineChanceBehavior
    {
        public static event Action<Action<Shrine, Interactor>, Shrine, Interactor> AddShrineStack;

        internal static void Run(Action<Shrine, Interactor> orig, Shrine self, Interactor activator)
        {
            (AddShrineStack ?? ((next, shrine, interactor) => next(shrine, interactor)))(orig, self, activator);
        }
    }
}
