/*
 * Checks small stand-alone visual and debug components by adding each to a bare GameObject and
 * letting the host deliver its messages, then reading meshes, texts, logs or spawned copies.
 * WithMesh builds the vertex-only meshes the mesh tests need, and Clones counts instantiated
 * copies by name. Tests that change shared host state, such as the frame time, put it back
 * afterwards.
 */
using System;
using System.Linq;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Xunit;

/// <summary>The small visual and debug utilities, each run from its component's own messages.</summary>
public class UtilityTests : GameTest
{
    /// <summary>
    /// Makes an object at a local offset under parent whose mesh carries only vertices, with no
    /// triangles.
    /// </summary>
    static GameObject WithMesh(string name, Transform parent, Vector3 position, params Vector3[] vertices)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = vertices };
        return go;
    }

    /// <summary>
    /// Counts live objects named the way Instantiate names copies, with the (Clone) suffix.
    /// </summary>
    static int Clones(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)"); }

    [Fact]
    public void CombinMeshMergesItsChildrensMeshesIntoItsOwnAndHidesThem()
    {
        var root = new GameObject("Rocks");
        root.AddComponent<MeshFilter>();
        var a = WithMesh("A", root.transform, new Vector3(0, 0, 5), Vector3.zero, Vector3.right);
        var b = WithMesh("B", root.transform, new Vector3(2, 0, 0), Vector3.up);
        root.AddComponent<CombinMesh>();
        Host.Step();
        // Child vertices land in the root's space shifted by each child's position: A at z 5 gives
        // (0,0,5) and (1,0,5), and B at x 2 turns up into (2,1,0).
        Assert.Equal(new[] { new Vector3(0, 0, 5), new Vector3(1, 0, 5), new Vector3(2, 1, 0) }, root.GetComponent<MeshFilter>().mesh.vertices);
        Assert.False(a.activeSelf);
        Assert.False(b.activeSelf);
        Assert.True(root.activeInHierarchy);
    }

    [Fact]
    public void FPSWavesMovesItsMeshVerticesByPerlinNoise()
    {
        var sea = WithMesh("Sea", null, Vector3.zero, Vector3.zero, new Vector3(3, 0, 4), new Vector3(-10, 0, 2));
        // Heights must stay between 0 and the _WaveHeight of 2, while x and z never move.
        sea.AddComponent<FPSWaves>()._WaveHeight = 2f;
        Host.Step();
        var first = sea.GetComponent<MeshFilter>().mesh.vertices;
        Host.Run(0.5f);
        var later = sea.GetComponent<MeshFilter>().mesh.vertices;
        Assert.All(first.Concat(later), v => Assert.InRange(v.y, 0f, 2f));
        Assert.Contains(first, v => v.y > 0f);
        Assert.Equal(first.Select(v => new Vector2(v.x, v.z)), later.Select(v => new Vector2(v.x, v.z)));
        Assert.NotEqual(first.Select(v => v.y), later.Select(v => v.y));
    }

    [Fact]
    public void TrailCSPushesEachPlumeAlongItsFlatForward()
    {
        var boat = new GameObject("Boat");
        // Pitch 30 and yaw 90 make forward (cos30, -sin30, 0). Dropping y leaves (0.866, 0, 0),
        // and speed 2 scales it to 1.732 on x without renormalising to length 2.
        boat.transform.eulerAngles = new Vector3(30, 90, 0);
        var plumes = new[] { boat.AddComponent<SmokePlume>(), boat.AddComponent<SmokePlume>() };
        boat.AddComponent<TrailCS>().speed = 2f;
        Host.Step();
        foreach (var p in plumes)
        {
            Assert.Equal(2f * Mathf.Cos(30 * Mathf.Deg2Rad), p.ConstantForce.x, 4);
            Assert.Equal(0f, p.ConstantForce.y);
            Assert.Equal(0f, p.ConstantForce.z, 4);
        }
    }

    [Fact]
    public void Test1BlitsTheCameraImageThroughItsShader()
    {
        var cam = new GameObject("Eye");
        cam.AddComponent<Camera>();
        cam.AddComponent<Test1>();
        // Logged captures the host's log for one step; the blit record names the camera, the
        // screen target and the shader.
        Assert.Contains("Graphics.Blit(Eye -> screen, shader Custom/Test3)", Logged(Host.Step));
    }

    [Fact]
    public void FPSnumAndVRFPSCounterShowTheFrameRate()
    {
        float frame = Host.FrameTime;
        // A frame time of 1/32 s makes both counters read 32. The old value is restored in finally
        // because Host.FrameTime carries over into other tests.
        Host.FrameTime = 1f / 32;
        try
        {
            var fps = new GameObject("FPS").AddComponent<Text>();
            fps.gameObject.AddComponent<FPSnum>();
            var vr = new GameObject("VRFPS").AddComponent<Text>();
            vr.gameObject.AddComponent<VRFPSCounter>();
            Host.Run(1f);
            Assert.Equal("32", fps.text);
            Assert.Equal("32 fps", vr.text);
            // B switches the VR counter's text off.
            Press(KeyCode.B);
            Assert.False(vr.enabled);
        }
        finally { Host.FrameTime = frame; }
    }

    [Fact]
    public void DCtextSpawnsTenEffectsPerKeyByEachOfItsThreeWays()
    {
        var cache = new GameObject("CacheManager");
        new GameObject("CachePool").transform.SetParent(cache.transform);
        cache.AddComponent<CacheManager>();
        // Registers the pooled effect that key A spawns.
        Host.NewPrefab("Ship/Effects_Bullet/Ship_Miss_01_middle");
        var dc = new GameObject("DC").AddComponent<DCtext>();
        dc.prefab = Host.NewPrefab("Effects/Spark");
        Host.Step();
        // Each key spawns ten copies. A uses the pooled path, B instantiates prefab, and C leaves
        // its ten Sparks under CachePool at local (0,10,0), which brings the Spark count to 20.
        Press(KeyCode.A);
        Assert.Equal(10, Clones("Ship_Miss_01_middle"));
        Press(KeyCode.B);
        Assert.Equal(10, Clones("Spark"));
        Press(KeyCode.C);
        var pooled = cache.transform.Find("CachePool");
        Assert.Equal(10, pooled.childCount);
        Assert.All(Enumerable.Range(0, 10).Select(i => pooled.GetChild(i)), t => Assert.Equal(new Vector3(0, 10, 0), t.localPosition));
        Assert.Equal(20, Clones("Spark"));
    }

    [Fact]
    public void InvokeHideReturnsItsObjectToThePoolAfterItsTimeAndCountsAgainOnReuse()
    {
        var cache = new GameObject("CacheManager");
        new GameObject("CachePool").transform.SetParent(cache.transform);
        var pool = cache.AddComponent<CacheManager>();
        GameObject splash;
        pool.PopFromCache("Ship/Effects_Bullet/Splash", out splash); // missing art: a blank placeholder
        // With time 0.5 the splash is still active at 0.4 s and hidden by 0.6 s. Popping it again
        // returns the same object, and its timer runs afresh.
        splash.AddComponent<InvokeHide>().time = 0.5f;
        Host.Run(0.4f);
        Assert.True(splash.activeSelf);
        Host.Run(0.2f);
        Assert.False(splash.activeSelf);
        GameObject again;
        pool.PopFromCache("Ship/Effects_Bullet/Splash", out again);
        Assert.Same(splash, again);
        Host.Run(0.4f);
        Assert.True(again.activeSelf);
        Host.Run(0.2f);
        Assert.False(again.activeSelf);
    }

    [Fact]
    public void IgnoreRaycastRefusesUiRays()
    {
        var cross = new GameObject("Crosshair").AddComponent<Image>();
        cross.gameObject.AddComponent<IgnoreRaycast>();
        var filters = cross.GetComponents<ICanvasRaycastFilter>();
        Assert.NotEmpty(filters);
        // Every canvas raycast filter on the image must refuse a ray at the centre of the screen.
        Assert.All(filters, f => Assert.False(f.IsRaycastLocationValid(new Vector2(Screen.width / 2, Screen.height / 2), Camera.main)));
    }
}
