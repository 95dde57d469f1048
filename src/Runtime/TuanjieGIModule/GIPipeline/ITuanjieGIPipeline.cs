/*
 * Lists the render pipelines the GI module can target; kNone means none, and kCount implicitly
 * equals 3.
 */
using UnityEngine.Bindings;

namespace UnityEngine.TuanjieGI
{
    [NativeHeader("Modules/TuanjieGI/GIPipeline/ITuanjieGIPipeline.h")]
    public enum PipelineType
    {
        kNone = 0,
        kSWRTGI_HDRP = 1,
        kSWRTGI_URP = 2,
        kCount
    }
}
