// Stand-in for the Unity engine and the Wwise sound engine: only what the plug-in calls.
// Each call shows on the console what the host would show.
using System;
using UnityEngine;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;

        public GameObject(string name)
        {
            this.name = name;
        }
    }

    public class Component
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
    }
}

public static class AkSoundEngine
{
    public static void LoadBank(byte[] bank) => Console.WriteLine($"[Wwise] bank loaded: {bank.Length} bytes");

    public static void PostEvent(uint eventId, GameObject gameObject) => Console.WriteLine($"[Wwise] event {eventId} posted on {gameObject.name}");
}
