/*
 * These NUnit tests drive the TuanjieGI module only through its public surface: the config switch,
 * the pipeline type, the tweakable and visualize options, the per-camera textures of the HDRP and
 * URP passes, the pooled-resource lookups and the full-screen debug draws. Module state persists
 * from test to test, so the texture tests each use camera names of their own. The options test
 * switches the filter back after use, so the full option list is restored for any test that runs
 * after it. RunHDRP is the shared helper that makes a named camera and runs one HDRP pass for it.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.TuanjieGI;
using Option = UnityEngine.TuanjieGI.TuanjieGIOption;
using HDRP = UnityEngine.TuanjieGI.ExecutionContextHDRP;
using URP = UnityEngine.TuanjieGI.ExecutionContextURP;

// The engine keeps its state for the whole run, as it does in a game: each test names cameras of its own.
[TestFixture]
public class ModuleTests
{
    /// <summary>
    /// The returned camera is the key that the texture getters take.
    /// </summary>
    static Camera RunHDRP(string name)
    {
        var camera = new Camera { name = name };
        HDRP.Execute(new HDRP { camera = camera });
        return camera;
    }

    [Test]
    public void GISwitchFollowsTheLastConfigObject()
    {
        var first = new TuanjieGIConfigObject { enable = true };
        Assert.IsTrue(Manager.enabled);
        first.enable = false;
        Assert.IsFalse(Manager.enabled);
        first.enable = true;
        // A new config object has enable left at its default, and this turns the switch off even
        // though the first object still reads true.
        new TuanjieGIConfigObject();
        Assert.IsFalse(Manager.enabled);
    }

    [Test]
    public void PipelineTypeIsKept()
    {
        Manager.pipelineType = PipelineType.kSWRTGI_HDRP;
        Assert.AreEqual(PipelineType.kSWRTGI_HDRP, Manager.pipelineType);
    }

    [Test]
    public void OptionsAreMarshalledSetAndFiltered()
    {
        var all = Option.MarshalOptions();
        Assert.AreEqual(Enumerable.Range(0, all.Length), all.Select(o => o.id));
        int b = all.First(o => o.type == Option.Type.BOOL).id, i = all.First(o => o.type == Option.Type.INT).id;
        int f = all.First(o => o.type == Option.Type.FLOAT).id;
        Option.SetBoolOption(b, false);
        Option.SetIntOption(i, 7);
        Option.SetFloatOption(f, 2.5f);
        // Comparing object arrays checks both the values and their boxed types: bool, int and
        // float.
        Assert.AreEqual(new object[] { false, 7, 2.5f }, new object[] { Option.GetBoolOption(b), Option.GetIntOption(i), Option.GetFloatOption(f) });

        Option.SwitchFilteredOptionsStatus();
        Assert.IsTrue(Option.GetFilteredOptionsStatus());
        var filtered = Option.MarshalOptions();
        Option.SwitchFilteredOptionsStatus();
        Assert.Less(filtered.Length, all.Length);
        // Filtered options keep the ids they have in the full list.
        Assert.IsTrue(filtered.All(o => all[o.id].name == o.name));
        Assert.AreEqual(all.Length, Option.MarshalOptions().Length);
    }

    [Test]
    public void VisualizeOptionsAreMarshalledAndSetById()
    {
        var options = Option.MarshalVisualizeOptions();
        Assert.IsTrue(options.Length >= 2 && options.All(o => o.type == Option.Type.BOOL));
        Option.SetVisualizeOption(options[1].id, true);
        Assert.IsTrue(Option.GetVisualizeOption(options[1].id));
        // This expects options[0] to be off at this point, so setting one option must not change
        // another.
        Assert.IsFalse(Option.GetVisualizeOption(options[0].id));
        // An unknown id is ignored on set and reads as off.
        Option.SetIntOption(-1, 5);
        Option.SetVisualizeOption(options.Length, true);
        // The result is 0 rather than 5, showing that the set on id -1 was dropped.
        Assert.AreEqual(0, Option.GetIntOption(-1));
        Assert.IsFalse(Option.GetVisualizeOption(options.Length));
    }

    [Test]
    public void HDRPPassGivesEachCameraItsTextures()
    {
        var a = RunHDRP("HDRP A");
        var b = RunHDRP("HDRP B");
        Assert.AreEqual("HDRP A/DiffuseIndirect", HDRP.GetDiffuseIndirectTexture(a).name);
        Assert.AreEqual("HDRP B/SpecularIndirect", HDRP.GetSpecularIndirectTexture(b).name);
        Assert.AreEqual("HDRP B/RoughSpecularIndirect", HDRP.GetRoughSpecularIndirectTexture(b).name);
        // A new camera object with the same name gets the very same texture object, so a rerun for
        // a name reuses its texture.
        Assert.AreSame(HDRP.GetDiffuseIndirectTexture(a), HDRP.GetDiffuseIndirectTexture(RunHDRP("HDRP A")));
        // A camera that never ran a pass has no textures.
        Assert.IsNull(HDRP.GetDiffuseIndirectTexture(new Camera { name = "HDRP idle" }));
    }

    [Test]
    public void TransparentSpecularPassGivesItsTexture()
    {
        var camera = RunHDRP("Transparent");
        // Execute alone does not produce the transparent specular texture.
        Assert.IsNull(HDRP.GetTransparentSpecularIndirectTexture(camera));
        HDRP.ExecuteTransparentSpecular(new HDRP { camera = camera });
        Assert.AreEqual("Transparent/TransparentSpecularIndirect", HDRP.GetTransparentSpecularIndirectTexture(camera).name);
    }

    [Test]
    public void URPPassGivesItsTexturesAndSkybox()
    {
        var camera = new Camera { name = "URP" };
        URP.Execute(new URP { camera = camera });
        Assert.AreEqual("URP/DiffuseIndirect", URP.GetDiffuseIndirectTexture(camera).name);
        Assert.AreEqual("URP/SpecularIndirect", URP.GetSpecularIndirectTexture(camera).name);
        Assert.AreEqual("URP/RoughSpecularIndirect", URP.GetRoughSpecularIndirectTexture(camera).name);
        // The skybox cubemap has a fixed name rather than a per-camera one.
        Assert.AreEqual("SkyboxCubemap", URP.GetSkyboxCubemap().name);
        Assert.IsNull(URP.GetDiffuseIndirectTexture(new Camera { name = "URP idle" }));
    }

    [Test]
    public void PooledResourcesAreFoundByIndexAndName()
    {
        RunHDRP("Pool");
        var textures = Manager.pooledTextureNames;
        // A position in pooledTextureNames is the index that GetTextureByIndex takes;
        // textures.Length, one past the end, gives null.
        var index = System.Array.IndexOf(textures, "Pool/SpecularIndirect");
        Assert.AreEqual("Pool/SpecularIndirect", Manager.GetTextureByIndex(index).name);
        Assert.AreSame(Manager.GetTextureByIndex(index), Manager.GetTextureByName("Pool/SpecularIndirect"));
        Assert.IsNull(Manager.GetTextureByIndex(textures.Length));
        Assert.IsNull(Manager.GetTextureByName("Pool/Unknown"));
        Assert.AreEqual(Manager.pooledBufferNames[0], Manager.GetBufferByIndex(0).name);
        // A negative buffer index gives null.
        Assert.IsNull(Manager.GetBufferByIndex(-1));

        Manager.SetTestTexture("Pool/SpecularIndirect");
        Manager.SetTestTexture("Pool/Unknown");
        // The unknown name left debugTextureIndex on the index that the known name selected.
        Assert.AreEqual(index, Manager.debugTextureIndex);
    }

    [Test]
    public void FullScreenDebugViewIsDrawnForBothPipelines()
    {
        // The test has no asserts: it passes if neither draw throws, and the URP context has no
        // camera set.
        Manager.debugTextureIndex = 2;
        Manager.fullscreenDebugComputeRangeTag = true;
        var target = new RenderTexture { name = "Debug target" };
        HDRP.DrawFullScreenDebug(target, new HDRP { camera = RunHDRP("Debug") });
        URP.DrawFullScreenDebug(target, new URP());
    }
}
