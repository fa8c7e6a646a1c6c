/*
 * Drives the snow scene from standard input, one frame per line: the player's x y z, then any keys
 * held. SnowScene wires up the camera, the Chunity sub-instance and SetInteractiveShaderEffects,
 * fills that script's private fields, and runs Awake and then Start by reflection. Frame places
 * the player, sets the keys and the rec clock, runs Update and prints what reached ChucK.
 */
using System.Globalization;
using System.Reflection;
using UnityEngine;

// The Unity editor's part: a frame per line "x y z [keys]".
var scene = new SnowScene();
string line;
while ((line = Console.ReadLine()) != null) {
    Console.WriteLine(scene.Frame(line));
}

// The scene as Unity would load it.
public class SnowScene
{
    /// <summary>
    /// Only non-public instance members match, so a public member of that name gives null and Call
    /// then throws.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;
    public readonly GameObject ghosts = new("Ghosts"), mainCamera = new("Main Camera");
    public readonly RenderTexture rt = new();
    public readonly ChuckMainInstance mainInstance = new GameObject("TheChuck").AddComponent<ChuckMainInstance>();
    public readonly ChuckSubInstance chuck;
    public readonly SetInteractiveShaderEffects effects;
    readonly Transform player = new GameObject("Player").transform;
    float time;

    public SnowScene()
    {
        mainCamera.transform.position = new Vector3(0, 10, 0);
        mainCamera.AddComponent<Camera>().orthographicSize = 10;
        chuck = mainCamera.AddComponent<ChuckSubInstance>();
        effects = mainCamera.AddComponent<SetInteractiveShaderEffects>();
        effects.duplicates = new GameObject("Ghost");
        effects.cloneContainer = ghosts;
        Field("rt").SetValue(effects, rt);
        Field("target").SetValue(effects, player);
        Time.deltaTime = 0.25f;
        Call(mainInstance.gameObject.AddComponent<TheChuck>(), "Awake");
        Call(effects, "Awake");
        Call(effects, "Start");
    }

    public static FieldInfo Field(string name) => typeof(SetInteractiveShaderEffects).GetField(name, Hidden);

    static void Call(object script, string method) => script.GetType().GetMethod(method, Hidden).Invoke(script, null);

    public string Frame(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The numbers are parsed with the invariant culture, so "1.5" reads the same in any
        // locale; a line with fewer than three numbers throws.
        float[] p = words.Take(3).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        player.position = new Vector3(p[0], p[1], p[2]);
        Input.keysDown = words.Skip(3).ToArray();
        // Events are cleared each frame but floats never are, so the output shows every float sent
        // so far and only this frame's events.
        chuck.events.Clear();
        // Snow_GranularSyn.ck's clock: rec goes up .25 every 250 ms.
        chuck.SetFloat("rec", Math.Floor(time / 0.25) * 0.25);
        Call(effects, "Update");
        time += Time.deltaTime;
        var sent = chuck.floats.Select(f => $"{f.Key}={f.Value:0.###}");
        return $"{string.Join(" ", sent)} events={string.Join(",", chuck.events)} ghosts shown={ghosts.active} at {ghosts.transform.position}";
    }
}
