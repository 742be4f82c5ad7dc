// Stand-in for the engine's frame loop: the game's part in the example and the tests calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rewired;
using UnityEngine;

public static class Host
{
    internal static Dictionary<Type, MonoBehaviour> singletons = new Dictionary<Type, MonoBehaviour>();
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

    /// <summary>
    /// One frame: the keys and pad buttons go down, then Update() runs on every live behaviour.
    /// </summary>
    public static void RunFrame(IEnumerable<KeyCode> keys, IEnumerable<InputStatus.KeyMap> buttons)
    {
        Input.keysDown = new HashSet<KeyCode>(keys);
        InputController.Instance.Pad(0).buttonsDown = new HashSet<InputStatus.KeyMap>(buttons);
        foreach (MonoBehaviour behaviour in behaviours.ToList())
        {
            MethodInfo update = behaviour.GetType().GetMethod("Update",
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (update != null && behaviour.enabled && behaviour.gameObject.activeSelf)
            {
                update.Invoke(behaviour, null);
            }
        }
        Input.keysDown.Clear();
        InputController.Instance.Pad(0).buttonsDown.Clear();
    }

    /// <summary>
    /// Drops every object that is not the game's own, as a new start of the game would; the
    /// game's singletons stay, since the mod may hold them from its first start.
    /// </summary>
    public static void Reset()
    {
        Assembly game = typeof(Host).Assembly;
        foreach (Type type in singletons.Keys.Where(type => type.Assembly != game).ToList())
        {
            singletons.Remove(type);
        }
        behaviours = singletons.Values.ToList();
    }
}
