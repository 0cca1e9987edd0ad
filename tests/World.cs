// The one set-up that every test shares: the engine is one world, so tests run one at a time,
// each on an empty world with fresh save data.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    protected World()
    {
        Engine.Reset();
        Engine.buildScene = Scenes.Build;
        GameData.gD = null;
        GameData.checkpointNo = 0;
        GameData.checkpointUsed = false;
        Application.persistentDataPath = dataPath;
    }

    public void Dispose()
    {
        Directory.Delete(dataPath, true);
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// Loads a scene as the start does and runs its first frame.
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }
}
