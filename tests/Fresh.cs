using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh launch: no scene, the game's statics cleared, its own save folder.
public abstract class Fresh
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a save folder of its own, which
    /// stays for every relaunch within that test.
    /// </summary>
    protected readonly string Save = Directory.CreateTempSubdirectory("ctm-test").FullName;

    protected Fresh()
    {
        Clear();
    }

    protected void Clear()
    {
        Host.Reset();
        Host.PersistentDataPath = Save;
        // Every assignable static is set to null, and reflection turns null into the default for
        // value-type fields; consts and readonly fields keep their values.
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
    }
}
