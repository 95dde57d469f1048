// The host's part: what a render pipeline and its GI debug window do with the TuanjieGI module in a frame.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.TuanjieGI;
using Option = UnityEngine.TuanjieGI.TuanjieGIOption;

public static class Example
{
    /// <summary>
    /// Joins the objects' names with ", " and writes "null" for any null entry, so a texture that a
    /// camera never produced prints as "null" instead of throwing.
    /// </summary>
    static string Names(params UnityEngine.Object[] objects) { return string.Join(", ", objects.Select(o => o == null ? "null" : o.name)); }

    /// <summary>
    /// Prints every option as "id name (type, desc)" followed by whatever the state callback
    /// returns; passing o =&gt; "" prints no state at all.
    /// </summary>
    static void List(string title, Option[] options, Func<Option, string> state)
    {
        Console.WriteLine(title + ": " + string.Join(", ", options.Select(o => o.id + " " + o.name + " (" + o.type + ", " + o.desc + ")" + state(o))));
    }

    public static void Main()
    {
        // The two prints show Manager.enabled before and after the config object's flag is set;
        // the tests expect the switch to follow the most recently created config object.
        var config = new TuanjieGIConfigObject();
        Console.WriteLine("enabled: {0}", Manager.enabled);
        config.enable = true;
        Console.WriteLine("enabled: {0}", Manager.enabled);
        Manager.pipelineType = PipelineType.kSWRTGI_HDRP;
        Console.WriteLine("pipeline: {0}", Manager.pipelineType);
        Manager.pipelineType = PipelineType.kSWRTGI_URP;
        Console.WriteLine("pipeline: {0}", Manager.pipelineType);

        // Ids are picked by option type, not fixed numbers, so they follow whatever list
        // MarshalOptions returns; First throws if no option of a type exists.
        var options = Option.MarshalOptions();
        List("options", options, o => "");
        int b = options.First(o => o.type == Option.Type.BOOL).id, i = options.First(o => o.type == Option.Type.INT).id;
        int f = options.First(o => o.type == Option.Type.FLOAT).id;
        Option.SetBoolOption(b, false);
        Option.SetIntOption(i, 4);
        Option.SetFloatOption(f, 50.5f);
        Console.WriteLine("read back: {0}, {1}, {2}", Option.GetBoolOption(b), Option.GetIntOption(i), Option.GetFloatOption(f));
        // The filter is a toggle, and nothing switches it back, so it stays on for the rest of
        // Main.
        Option.SwitchFilteredOptionsStatus();
        List("filtered " + Option.GetFilteredOptionsStatus(), Option.MarshalOptions(), o => "");
        Option.SetVisualizeOption(0, true);
        List("visualize options", Option.MarshalVisualizeOptions(), o => " " + Option.GetVisualizeOption(o.id));

        // Textures are kept per camera and named "<camera name>/DiffuseIndirect" and so on; the
        // transparent texture exists only after ExecuteTransparentSpecular has run for that
        // camera.
        foreach (var name in new[] { "Main", "Reflection" })
        {
            var hdrp = new ExecutionContextHDRP { camera = new Camera { name = name }, indirectlightingFactor = new Vector4(1, 1, 1, 1) };
            ExecutionContextHDRP.Execute(hdrp);
            ExecutionContextHDRP.ExecuteTransparentSpecular(hdrp);
            Console.WriteLine("HDRP {0}: {1}", name, Names(ExecutionContextHDRP.GetDiffuseIndirectTexture(hdrp.camera), ExecutionContextHDRP.GetSpecularIndirectTexture(hdrp.camera),
                ExecutionContextHDRP.GetRoughSpecularIndirectTexture(hdrp.camera), ExecutionContextHDRP.GetTransparentSpecularIndirectTexture(hdrp.camera)));
        }
        var urp = new ExecutionContextURP { camera = new Camera { name = "Mobile" } };
        ExecutionContextURP.Execute(urp);
        // The skybox cubemap takes no camera, unlike the other getters.
        Console.WriteLine("URP Mobile: {0}", Names(ExecutionContextURP.GetDiffuseIndirectTexture(urp.camera), ExecutionContextURP.GetSpecularIndirectTexture(urp.camera),
            ExecutionContextURP.GetRoughSpecularIndirectTexture(urp.camera), ExecutionContextURP.GetSkyboxCubemap()));

        Console.WriteLine("pooled textures: {0}", string.Join(", ", Manager.pooledTextureNames));
        // An out-of-range buffer index gives null, which Names prints as "null".
        Console.WriteLine("pooled buffers: {0}; first: {1}", string.Join(", ", Manager.pooledBufferNames), Names(Manager.GetBufferByIndex(0)));
        Manager.debugTextureIndex = 1;
        Console.WriteLine("debug texture {0}: {1}", Manager.debugTextureIndex, Names(Manager.GetTextureByIndex(Manager.debugTextureIndex)));
        // Selecting by name moves debugTextureIndex to that texture's pool index, which the next
        // print shows; an unknown name would leave it at 1.
        Manager.SetTestTexture("Mobile/DiffuseIndirect");
        Console.WriteLine("debug texture {0}: {1}", Manager.debugTextureIndex, Names(Manager.GetTextureByName("Mobile/DiffuseIndirect")));
        // The range values and the compute-range tag are set before the full-screen draws that
        // follow.
        Manager.fullscreenDebugMinRange = 0.25f;
        Manager.fullscreenDebugMaxRange = 4;
        Manager.fullscreenDebugComputeRangeTag = true;
        var screen = new RenderTexture { name = "Screen" };
        ExecutionContextURP.DrawFullScreenDebug(screen, urp);
        // The HDRP context here has no camera.
        ExecutionContextHDRP.DrawFullScreenDebug(screen, new ExecutionContextHDRP());
    }
}
