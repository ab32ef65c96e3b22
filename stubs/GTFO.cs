// Stand-in for GTFO running BepInEx: just what MadnessLights calls of Unity, BepInEx, GTFO-API and the game.
using System.Collections;
using System.Reflection;
using GTFO.API;
using LevelGeneration;
using UnityEngine;

// Loads the plugin over two lights, then runs each argument as a step (start event, toggle
// condition 16, N frames, or a key pressed for one frame) and prints each light's color and
// intensity.
new LG_Light();
new LG_Light();
new MadnessLights.Plugin().Load();
Call("Start");
foreach (var step in args) {
    var frames = 1;
    if (step == "start") {
        EventAPI.OnExpeditionStarted();
    } else if (step == "condition16") {
        WorldEventManager.Conditions.SymmetricExceptWith([16]);
    } else if (!int.TryParse(step, out frames)) {
        Input.down = step;
    }
    do {
        Call("Update");
        // Each coroutine advances one step per frame whatever it yields, so WaitForSeconds gives
        // no delay here, unlike Unity.
        CoroutineManager.Coroutines.RemoveAll(coroutine => !coroutine.MoveNext());
        Input.down = null;
    } while (--frames > 0);
    foreach (var light in MonoBehaviour.FindObjectsOfType<LG_Light>()) {
        Console.WriteLine($"{light.m_color} {light.m_intensity:0.000}");
    }
}

void Call(string name) {
    foreach (var behaviour in MonoBehaviour.FindObjectsOfType<MonoBehaviour>()) {
        behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }
}

public static class CoroutineManager {
    public static List<IEnumerator> Coroutines = new();
    public static void StartCoroutine(IEnumerator routine, string name) => Coroutines.Add(routine);
}

public static class WorldEventManager {
    public static HashSet<int> Conditions = new();
    public static bool GetCondition(int condition) => Conditions.Contains(condition);
}

namespace UnityEngine {
    public class Object {
        public static List<Object> Objects = new();
        public Object() => Objects.Add(this);
        public static T[] FindObjectsOfType<T>() => Objects.OfType<T>().ToArray();
    }
    public class MonoBehaviour : Object;
    public enum KeyCode { Alpha8 }
    public static class Input {
        public static string down;
        public static bool GetKeyDown(KeyCode key) => key.ToString() == down;
    }
    public record struct Color(float r, float g, float b) {
        public static Color red => new(1, 0, 0);
    }
    public record WaitForSeconds(float seconds);
}

namespace LevelGeneration {
    public class LG_Light : MonoBehaviour {
        public Color m_color = new(1, 1, 1);
        public float m_intensity = 1;
        public void ChangeColor(Color color) => m_color = color;
        public void ChangeIntensity(float intensity) => m_intensity = intensity;
    }
}

namespace GTFO.API {
    public static class EventAPI {
        public static Action OnExpeditionStarted;
    }
}

namespace BepInEx {
    public class BepInPlugin(string guid, string name, string version) : Attribute;
    public class BepInDependency(string guid, BepInDependency.DependencyFlags flags) : Attribute {
        public enum DependencyFlags { HardDependency }
    }
}

namespace BepInEx.Logging {
    public class ManualLogSource {
        public void LogInfo(object data) => Console.WriteLine(data);
    }
}

namespace BepInEx.Unity.IL2CPP {
    public abstract class BasePlugin {
        public Logging.ManualLogSource Log = new();
        public abstract void Load();
        public T AddComponent<T>() where T : new() => new();
    }
}

namespace BepInEx.Unity.IL2CPP.Utils.Collections {
    public static class CollectionExtensions {
        public static IEnumerator WrapToIl2Cpp(this IEnumerator routine) => routine;
    }
}
