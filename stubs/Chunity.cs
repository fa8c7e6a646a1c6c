// Stand-in for Chunity: ChucK's global floats and events in tables. No ChucK runs here.
using UnityEngine;

public class ChuckMainInstance : MonoBehaviour { }

public class ChuckSubInstance : MonoBehaviour
{
    public readonly Dictionary<string, double> floats = new();
    public readonly List<string> events = new();

    /// <summary>
    /// This stub only checks that the file exists under StreamingAssets and ignores
    /// fromStreamingAssets, whereas Chunity's RunFile compiles and runs the ChucK file.
    /// </summary>
    public bool RunFile(string filename, bool fromStreamingAssets)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", filename);
        bool found = File.Exists(path);
        if (!found) {
            Console.WriteLine("not found: " + path);
        }
        return found;
    }

    public void SetFloat(string variableName, double value) => floats[variableName] = value;
    public void BroadcastEvent(string eventName) => events.Add(eventName);
}

public class ChuckFloatSyncer : MonoBehaviour
{
    ChuckSubInstance chuck;
    string variableName;

    public void SyncFloat(ChuckSubInstance chuck, string variableName) => (this.chuck, this.variableName) = (chuck, variableName);
    public float GetCurrentValue() => chuck.floats.TryGetValue(variableName, out double value) ? (float)value : 0f;
}
