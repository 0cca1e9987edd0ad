// The one set-up that every test shares: the engine is one world, so tests run one at a time,
// each on an empty world with fresh save data, and scenes come from the start's scene builder.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    protected World()
    {
        Restart();
    }

    /// An empty world and no save data.
    protected void Restart()
    {
        Engine.Reset();
        Engine.buildScene = Scenes.Build;
        GameData.gD = null;
        GameData.checkpointNo = 0;
        GameData.checkpointUsed = false;
        File.Delete(Path.Combine(dataPath, "gameData.json"));
        Application.persistentDataPath = dataPath;
    }

    public void Dispose()
    {
        Directory.Delete(dataPath, true);
    }

    protected string SaveFile
    {
        get { return File.ReadAllText(Path.Combine(dataPath, "gameData.json")); }
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static GameManager Manager
    {
        get { return GameObject.Find("GameManager").GetComponent<GameManager>(); }
    }

    /// Builds a scene as the start does; its scripts wake on the next frame.
    protected static void Build(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static void Load(string scene)
    {
        Build(scene);
        Engine.Frame();
    }

    /// A level past its start steps, with the lander's controls on.
    protected static GameManager Level(string scene = "LvlE010")
    {
        Load(scene);
        Engine.Run(1.6f);
        return Manager;
    }

    protected static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        return Scenes.Obj(name, parent, active, x, y);
    }

    protected static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// A vehicle or machine whose GameObject, GameObject[] and Transform fields are wired to parts
    /// that carry what such parts carry in a scene: a body on a motor hinge, a slider, particles,
    /// a sound and a child particle system.
    protected static T Rig<T>(string name, float x = 0, float y = 0) where T : MonoBehaviour
    {
        GameObject go = Obj(name, null, true, x, y);
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<AudioSource>();
        T rig = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(rig, Part(go, f.Name));
            }
            if (f.FieldType == typeof(GameObject[]))
            {
                f.SetValue(rig, new[] { Part(go, f.Name + "0"), Part(go, f.Name + "1") });
            }
            if (f.FieldType == typeof(Transform))
            {
                f.SetValue(rig, Obj(f.Name, go).transform);
            }
        }
        return rig;
    }

    protected static GameObject Part(GameObject parent, string name)
    {
        GameObject go = Obj(name, parent, !name.EndsWith("SFXObj"));
        go.AddComponent<HingeJoint2D>().useMotor = true;
        go.AddComponent<SliderJoint2D>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<ParticleSystem>();
        go.AddComponent<AudioSource>();
        Obj(name + "Child", go).AddComponent<ParticleSystem>();
        return go;
    }

    /// Makes the vehicle the active player, as PlayerChange does for the scene's vehicles.
    protected static void Drive(GameObject vehicle)
    {
        Engine.Frame();
        Manager.playerObjs = new[] { Manager.playerObjs[0], vehicle };
        Manager.PlayerChange(1);
    }

    protected static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
    }

    protected static string Logged(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return log.ToString();
    }
}
