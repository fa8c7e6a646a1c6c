/*
 * Plays frame lines into a SnowScene, which xUnit builds afresh for each test, and checks what
 * reaches ChucK, the shader globals and the ghost clones. With deltaTime at 0.25, n frames are n
 * quarter seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: Unity's static state is shared.
public class SnowSceneTests
{
    readonly SnowScene scene = new();

    void Walk(int frames, string line)
    {
        for (int i = 0; i < frames; i++) {
            scene.Frame(line);
        }
    }

    /// <summary>
    /// This throws KeyNotFoundException for a float that was never sent, which is why ContainsKey
    /// is used where absence is checked.
    /// </summary>
    double Sent(string name) => scene.chuck.floats[name];

    [Fact]
    public void FirstSceneKeepsTheChuckInstance()
    {
        // The test's own scene was built first, so clearing the instance lets first be the
        // earliest scene to claim it.
        TheChuck.instance = null;
        var first = new SnowScene();
        new SnowScene();
        Assert.Same(first.mainInstance, TheChuck.instance);
    }

    [Fact]
    public void CameraFollowsAndSendsRemappedPosition()
    {
        Walk(1, "0 1.5 0");
        // As asserted here and below, z 0 gives 0.5, z 25 gives 1.0 and x -12.5 gives 0.25, so
        // -25..25 maps linearly onto 0..1.
        Assert.Equal(0.5, Sent("z"));
        Walk(1, "-12.5 1.5 25");
        Assert.Equal(new Vector3(-12.5f, 10, 25), scene.mainCamera.transform.position);
        Assert.Equal(scene.mainCamera.transform.position, Shader.globals["_Position"]);
        Assert.Equal((0.25, 1.0), (Sent("x"), Sent("z")));
        Assert.Equal(new[] { "positionChange" }, scene.chuck.events);
        Assert.Same(scene.rt, Shader.globals["_GlobalEffectRT"]);
        Assert.Equal(10f, Shader.globals["_OrthographicCamSize"]);
    }

    [Fact]
    public void RecordsOnNewWholeRecWithinHeight()
    {
        // This frame runs at rec 0 and the next three at 0.25 to 0.75; the final frame of the test
        // lands on rec 2.0.
        Walk(1, "25 3 0");
        Walk(3, "25 1 0");
        Assert.False(scene.chuck.floats.ContainsKey("path"));
        Walk(1, "-12.5 2 0");
        Walk(3, "25 1 0");
        Walk(1, "25 0.9 0");
        Assert.Equal(0.25, Sent("path"));
    }

    [Fact]
    public void RTogglesTheTimer()
    {
        var totalTime = SnowScene.Field("totalTime");
        Walk(1, "0 3 0 r");
        Walk(1, "0 3 0");
        Assert.Equal(0f, totalTime.GetValue(scene.effects));
        Walk(1, "0 3 0 r");
        Walk(1, "0 3 0");
        // 0.5 is the two frames of 0.25 counted since the second r.
        Assert.Equal(0.5f, totalTime.GetValue(scene.effects));
    }

    [Fact]
    public void GhostsPlayBackThePath()
    {
        // The query is lazy, so each enumeration walks the ghosts' children as they are at that
        // moment; construction left five of them at (-4i, 1, 4i).
        var clones = scene.ghosts.transform.Cast<Transform>().Select(t => t.position);
        Assert.Equal(Enumerable.Range(0, 5).Select(i => new Vector3(-4 * i, 1, 4 * i)), clones);
        Walk(4, "0 3 0 1");
        Assert.False(scene.ghosts.active);
        Walk(4, "-25 1.5 25");
        Walk(1, "25 1.5 -25");
        Walk(1, "0 3 0 1");
        Assert.Contains("ghost", scene.chuck.events);
        Walk(3, "0 3 0");
        Assert.Equal((new Vector3(-25, 0, 25), 0.0), (scene.ghosts.transform.position, Sent("ghostx")));
        Walk(8, "0 3 0");
        Assert.Equal((new Vector3(25, 0, -25), 1.0), (scene.ghosts.transform.position, Sent("ghostx")));
        Assert.True(scene.ghosts.active);
        Walk(1, "0 3 0 1");
        Assert.False(scene.ghosts.active);
    }
}
