using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: PlayerPrefs in a fresh file of its own, an empty engine, and the static
/// fields of the game's classes and the plug-in stand-ins back at their start values.
/// </summary>
public abstract class TestWorld : IDisposable
{
    static readonly List<KeyValuePair<FieldInfo, object>> s_startValues = StartValues();

    readonly string m_prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected TestWorld()
    {
        EngineDriver.PrefsPath = m_prefsPath;
        Restart();
    }

    public void Dispose()
    {
        EngineDriver.Reset();
        File.Delete(m_prefsPath);
    }

    /// <summary>
    /// What closing and starting the app again does: the objects are gone, the statics are back at
    /// their start values, and PlayerPrefs hold only what was saved to the file.
    /// </summary>
    protected static void Restart()
    {
        EngineDriver.Reset();
        foreach (KeyValuePair<FieldInfo, object> start in s_startValues)
        {
            start.Key.SetValue(null, start.Value);
        }
    }

    /// <summary>
    /// A new object holding the given components (added in order), and T.
    /// </summary>
    protected static T Make<T>(string name, params Type[] components) where T : Component
    {
        GameObject go = new GameObject(name, components);
        T component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }

    static List<KeyValuePair<FieldInfo, object>> StartValues()
    {
        List<KeyValuePair<FieldInfo, object>> values = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Assembly assembly in new[] { typeof(GameStatistics).Assembly, typeof(Unibill.Unibiller).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        values.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
                    }
                }
            }
        }
        return values;
    }
}
