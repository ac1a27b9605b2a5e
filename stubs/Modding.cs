// Stand-in for BepInEx and R2API: only what the plug-in calls.
using System;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency
        }

        public BepInDependency(string guid, DependencyFlags flags)
        {
        }
    }

    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// The constructor keeps none of its arguments, unlike BepInEx's attribute, which exposes
        /// GUID, Name and Version for the chainloader to read.
        /// </summary>
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected ManualLogSource Logger { get; } = new ManualLogSource();
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public void LogMessage(object data) => Console.WriteLine("[Message] " + data);
    }
}

namespace R2API
{
    public static class SoundAPI
    {
        public static class SoundBanks
        {
            public static void Add(byte[] bank) => AkSoundEngine.LoadBank(bank);
        }
    }
}

namespace R2API.Utils
{
    public class R2APISubmoduleDependency : Attribute
    {
        public R2APISubmoduleDependency(params string[] submodules)
        {
        }
    }

    public static class ObjectExtensions
    {
        public static T GetFieldValue<T>(this object instance, string fieldName) =>
            (T)instance.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(instance);
    }
}
