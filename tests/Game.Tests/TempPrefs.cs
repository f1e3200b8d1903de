using System.IO;

// The start's PlayerPrefs file for a test: a new temporary path, no file yet (a first start).
static class TempPrefs
{
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName() + ".json");
}
