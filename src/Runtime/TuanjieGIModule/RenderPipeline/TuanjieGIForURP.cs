/*
 * Feeds the native URP GI pass, following the same pattern as the HDRP binding. Callers fill an
 * ExecutionContextURP and pass it by value to Execute or DrawFullScreenDebug, and each wrapper
 * hands a reference to its own copy to the internal call. Next to the HDRP context this one has no
 * depth pyramid, blue noise, depth mip offsets, transparency or reflection fields, and it adds
 * accurateGbufferNormals. The read-back getters cover diffuse, specular and rough specular per
 * camera. GetSkyboxCubemap takes no camera, and there is no transparent specular entry point.
 */
using System.Runtime.CompilerServices;
using UnityEngine.Bindings;
using UnityEngine.Scripting;

namespace UnityEngine.TuanjieGI
{
    [UsedByNativeCode]
    [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForURP.h")]
    public struct ExecutionContextURP
    {
        /// <summary>
        /// Layout is marshalled to native code by reference; keep field order and types fixed.
        /// </summary>
        public Rendering.CommandBuffer  commandBuffer;
        public Camera                   camera;
        public Camera[] cameras;
        public RenderTexture            depthBufferBind;
        public RenderTexture            normalBuffer;
        public RenderTexture            motionBuffer;
        public RenderTexture            colorBuffer;
        public RenderTexture            cloudBuffer;
        public RenderTexture            GBuffer0;
        public RenderTexture            GBuffer1;
        public RenderTexture            GBuffer2;
        public RenderTexture            GBuffer3;
        public uint                     numOfDirectionalLights;
        public uint                     numOfOtherTypeLights;

        public bool                     enableScreenTrace;
        public Vector4                  directlightingFactor;
        public Vector4                  skylightingFactor;
        public Vector4                  emissivelightingFactor;
        public Vector4                  indirectlightingFactor;
        /// <summary>
        /// A plain flag copied to native code.
        /// </summary>
        public bool                     accurateGbufferNormals;

        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForURP.h")]
        [StaticAccessor("TuanjieGI::GIForURP", StaticAccessorType.DoubleColon)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern RenderTexture GetDiffuseIndirectTexture(Camera camera);
        
        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForURP.h")]
        [StaticAccessor("TuanjieGI::GIForURP", StaticAccessorType.DoubleColon)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern RenderTexture GetSpecularIndirectTexture(Camera camera);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [StaticAccessor("TuanjieGI::GIForURP", StaticAccessorType.DoubleColon)]
        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForURP.h")]
        public static extern RenderTexture GetRoughSpecularIndirectTexture(Camera camera);

        /// <summary>
        /// Takes no camera, unlike the other getters, so one cubemap is returned regardless of
        /// view.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [StaticAccessor("TuanjieGI::GIForURP", StaticAccessorType.DoubleColon)]
        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForURP.h")]
        public static extern RenderTexture GetSkyboxCubemap();

        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForURP.h")]
        [StaticAccessor("TuanjieGI::GIForURP", StaticAccessorType.DoubleColon)]
        public static void Execute(ExecutionContextURP ectx) => Execute_Injected(ref ectx);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        private static extern void Execute_Injected(ref ExecutionContextURP ectx);

        [StaticAccessor("TuanjieGI::GIForURP", StaticAccessorType.DoubleColon)]
        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForURP.h")]
        public static void DrawFullScreenDebug(RenderTexture renderTarget, ExecutionContextURP ectx) => DrawFullScreenDebug_Injected(renderTarget, ref ectx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        private static extern void DrawFullScreenDebug_Injected(RenderTexture renderTarget, ref ExecutionContextURP ectx);
    }
}
