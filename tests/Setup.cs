using System;
using System.IO;
using Xunit;

// The engine is one per process: tests that drive it run one at a time, each in its own data folder.
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

public static class TestData
{
    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "cardgame-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
        return path;
    }
}
