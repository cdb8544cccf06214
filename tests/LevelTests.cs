/*
 * Plays both levels through Example's Start and Step as a player would and checks the status lines
 * and scene objects the level's scripts leave. Play starts a level and feeds it lines split at
 * '|'; each part after a '>' must occur in that line's status, and a line without one is only
 * stepped. Every test begins with Start, which destroys the scene and resets time scale and input.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;
using static Example;

// The engine's state is static, as the engine's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    /// <summary>
    /// GameObject.Find sees only active objects in the scene; a missing one fails the test with a
    /// null reference.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name).transform;
    /// <summary>
    /// Read on each use, so a material swapped in later is the one checked.
    /// </summary>
    static Material Water => Find("Water").GetComponent<WaterBase>().sharedMaterial;

    // Steps through the lines (split at '|'); the parts after a line's '>' must be in its status.
    static void Play(int level, string lines)
    {
        Start(level);
        foreach (string[] line in lines.Split('|').Select(l => l.Split('>')))
        {
            string status = Step(line[0]);
            Assert.All(line.Skip(1), part => Assert.Contains(part, status));
        }
    }

    /// <summary>
    /// The first case expects the knob to stay within 50 of (150, 150) on each axis: a drag to (40,
    /// 260) shows it at (100, 200). Parts are padded with spaces, as " skins 1 ", so they can't
    /// match a longer value.
    /// </summary>
    [Theory]
    [InlineData(1, "press 150 150|drag 40 260>knob (100.00, 200.00, 0.00)|drag 185 115|wait 1>velocity (1.00, 0.00, -1.00)|drag 230 90>knob (200.00, 100.00, 0.00)|release>knob (150.00, 150.00, 0.00)|wait 1>velocity (0.00, 0.00, 0.00)")]
    [InlineData(1, "press 150 150|drag 230 150|wait 1>facing (0.64, 0.00, 0.77) walk True jump False speed 0.5|release|wait 1>walk False jump False speed 1")]
    [InlineData(1, "Jump 300>jump True|wait 1>velocity (0.00, 5.80, 0.00)|Jump 300>velocity (0.10, 5.61, 0.17)>jump False")]
    [InlineData(1, "press 200 150|drag 240 150>camera (0.00, 0.00, 1.00)|release|press 300 150|drag 340 150>camera (0.17, 0.00, 0.98)|Jump high>can't read")]
    [InlineData(0, "DrugIgrok 1> skins 1 |DrugIgrok 0> skins 0 ")]
    [InlineData(0, "press 150 150|drag 150 230|wait 1>velocity (0.00, 0.00, 0.15)|drag 50 50>knob (100.00, 100.00, 0.00)|release>knob (150.00, 150.00, 0.00)|wait 1>velocity (-0.14, 0.00, 0.12)")]
    [InlineData(0, "press 150 150|drag 150 230|OnStop>controls False pause True>time 0 |wait 3>velocity (0.00, 0.00, 0.15)|OnStop>controls True pause False>time 1 |wait 1>velocity (0.00, 0.00, 0.29)")]
    [InlineData(0, "MuzonVL> music False |MuzonVL> music True ")]
    [InlineData(0, "zoom 40> fov 40 ")]
    [InlineData(0, "press 200 150|drag 240 170>pivot (0.00, 0.00, 1.00)|release|press 300 150|drag 340 170|wait 100>pivot (0.14, 0.07, 0.99)|drag 340 500|wait 100>pivot (0.11, 0.64, 0.76)")]
    public void InputDoesTheLevelsJobs(int level, string lines)
    {
        Play(level, lines);
    }

    [Fact]
    public void SpawnerPutsTheCatInAndLeavesCamAndCanvasAndCamFollowsTheCat()
    {
        // (0.50, 0.00, 0.87) is the spawner's 30 degree turn: sin 30 and cos 30.
        Play(1, "wait 1>cat (0.00, 0.50, 0.00) velocity (0.00, 0.00, 0.00) facing (0.50, 0.00, 0.87)");
        Assert.True(GameObject.Find("Cam") && GameObject.Find("Canvas") && !GameObject.Find("CateSpawn"));
        Assert.Equal(Find("Cate(Clone)").position, Find("Cam").position);
    }

    [Fact]
    public void FireTakesOneHealthEachStepAndOtherTagsNone()
    {
        Start(0);
        Find("Player").position = Find("Fire").position;
        // After five frames in the fire's trigger health reads 95; once the fire is untagged, five
        // more frames leave it at 95.
        Assert.Contains(" health 95 ", Step("wait 5"));
        Find("Fire").gameObject.tag = "Untagged";
        Assert.Contains(" health 95 ", Step("wait 5"));
    }

    [Fact]
    public void FirefliesScoreAndTheLastLoadsTheNextLevel()
    {
        Play(0, "press 150 150|drag 150 230|wait 61>Очки : 2");
        Assert.Single(Engine.Scene, o => o.tag == "Svetlichoc");
        Assert.Equal(0, PlayerPrefs.GetInt("LevelEnd"));
        // Step answers with the new level instead of a status once a frame has loaded it.
        Assert.Equal("level 1", Step("wait 20"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelEnd"));
    }

    [Fact]
    public void AirbornePlayerFallsThePivotFollowsAndThePlayerTurnsToIt()
    {
        Start(0);
        Find("Player").position = new Vector3(0, 3, 0);
        Find("CamPivot").rotation = Quaternion.Euler(0, 90, 0);
        Step("wait 1");
        Assert.Contains("velocity (0.00, -0.24, 0.00)", Step("wait 1"));
        Assert.Equal(0.35f, Find("CamPivot").position.y, 0.01f);
        Assert.Equal(0.18f, Find("Player").forward.x, 0.01f);
    }

    [Fact]
    public void DisplaceShowsItsStateInTheKeywordPair()
    {
        Start(0);
        // The stub's enabled setter sends OnDisable at once, so the keyword is checked before any
        // frame.
        Find("Water").GetComponent<GerstnerDisplace>().enabled = false;
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Assert.Contains(" displacement False ", Step("wait 1"));
    }

    [Fact]
    public void SpecularLightingWritesTheLightDirectionEachFrameAndNothingWithoutALight()
    {
        Start(0);
        // Euler(90, 0, 0) points the light's forward straight down, (0.00, -1.00, 0.00).
        Find("Light").rotation = Quaternion.Euler(90, 0, 0);
        Step("wait 1");
        Assert.Equal("(0.00, -1.00, 0.00)", Water.GetVector("_WorldLightDir").ToString());
        Find("Water").GetComponent<SpecularLighting>().specularLight = null;
        Find("Water").GetComponent<WaterBase>().sharedMaterial = new Material();
        Step("wait 1");
        // The fresh material returns zero for a vector never set, so zero here means nothing was
        // written.
        Assert.Equal(Vector3.zero, Water.GetVector("_WorldLightDir"));
    }

    [Fact]
    public void WaterTileHandsTheCameraToReflectionAndWater()
    {
        // The reflection camera mirrors Camera at (0, 2, -5) in the tile's plane y 0: y becomes 2
        // * 0 - 2 = -2, and the forward (0, -0.34, 0.94) of its 20 degree tilt flips to (0, 0.34,
        // 0.94).
        Play(0, "zoom 40>displacement True reflection (0.00, -2.00, -5.00)");
        Camera reflection = GameObject.Find("Reflection Camera").GetComponent<Camera>();
        Assert.Equal("(0.00, 0.34, 0.94)", reflection.transform.forward.ToString());
        Assert.Equal(40, reflection.fieldOfView);
        Assert.Same(reflection.targetTexture, Water.GetTexture("_ReflectionTex"));
        Assert.Equal(DepthTextureMode.Depth, Find("Camera").GetComponent<Camera>().depthTextureMode);
    }

    [Fact]
    public void WaterTileKeepsWhatIsSetAndLooksOnItselfWithoutParent()
    {
        Start(0);
        // Kept sits under Water with waterBase already set; Lone has no parent and gets its own
        // WaterBase after its tile.
        WaterTile kept = new GameObject("Kept").AddComponent<WaterTile>(), lone = new GameObject("Lone").AddComponent<WaterTile>();
        kept.transform.SetParent(Find("Water"));
        kept.waterBase = lone.gameObject.AddComponent<WaterBase>();
        Step("wait 1");
        Assert.Same(kept.waterBase, lone.waterBase);
        Assert.Same(Find("Water").GetComponent<PlanarReflection>(), kept.reflection);
    }
}
