/*
 * Feeds the native HDRP GI pass and reads back its results. A render pipeline fills an
 * ExecutionContextHDRP with the frame's command buffer, cameras, depth, normal, motion, color,
 * cloud and GBuffer targets, light counts, reflection switches and lighting factors. It then calls
 * Execute, or ExecuteTransparentSpecular, or DrawFullScreenDebug. Each public wrapper takes the
 * struct by value and passes a reference to that parameter copy into an internal call. The
 * diffuse, specular, rough specular and transparent specular textures are then fetched per camera
 * through static calls on the GIForHDRP accessor.
 */
using System.Runtime.CompilerServices;
using UnityEngine.Bindings;
using UnityEngine.Scripting;

namespace UnityEngine.TuanjieGI
{
    [UsedByNativeCode]
    [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForHDRP.h")]
    public struct ExecutionContextHDRP
    {
        /// <summary>
        /// Field order and types form the layout handed to native code by reference, so adding,
        /// removing or reordering fields changes what the native side reads.
        /// </summary>
        public Rendering.CommandBuffer  commandBuffer;
        public Camera                   camera;
        public Camera[] cameras;
        public RenderTexture            depthPyramid;
        public RenderTexture            depthBufferBind;
        public RenderTexture            normalBuffer;
        public RenderTexture            motionBuffer;
        public RenderTexture            colorBuffer;
        public RenderTexture            cloudBuffer;
        public RenderTexture            GBuffer0;
        public RenderTexture            GBuffer1;
        public RenderTexture            GBuffer2;
        public RenderTexture            GBuffer3;
        public Texture2DArray           blueNoise;
        public ComputeBuffer            depthMipOffset;
        /// <summary>
        /// Unsigned counts, so negative light counts cannot be expressed.
        /// </summary>
        public uint                     numOfDirectionalLights;
        public uint                     numOfOtherTypeLights;
        public bool                     transparencyPass;

        public bool                     enableReflection;
        public bool                     enableTransparencyReflection;
        public bool                     enableScreenTrace;
        /// <summary>
        /// Float threshold handed to native code as is; no clamping is done here.
        /// </summary>
        public float                    minSmoothnessReflcetion;
        /// <summary>
        /// The four lighting factors are full Vector4 values; no component is set or checked in
        /// managed code.
        /// </summary>
        public Vector4                  directlightingFactor;
        public Vector4                  skylightingFactor;
        public Vector4                  emissivelightingFactor;
        public Vector4                  indirectlightingFactor;
        public Vector4                  screenParams;

        /// <summary>
        /// Each getter is keyed by a Camera, so results are looked up per view rather than shared.
        /// </summary>
        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForHDRP.h")]
        [StaticAccessor("TuanjieGI::GIForHDRP", StaticAccessorType.DoubleColon)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern RenderTexture GetDiffuseIndirectTexture(Camera camera);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForHDRP.h")]
        [StaticAccessor("TuanjieGI::GIForHDRP", StaticAccessorType.DoubleColon)]
        public static extern RenderTexture GetSpecularIndirectTexture(Camera camera);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [StaticAccessor("TuanjieGI::GIForHDRP", StaticAccessorType.DoubleColon)]
        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForHDRP.h")]
        public static extern RenderTexture GetRoughSpecularIndirectTexture(Camera camera);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [StaticAccessor("TuanjieGI::GIForHDRP", StaticAccessorType.DoubleColon)]
        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForHDRP.h")]
        public static extern RenderTexture GetTransparentSpecularIndirectTexture(Camera camera);

        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForHDRP.h")]
        [StaticAccessor("TuanjieGI::GIForHDRP", StaticAccessorType.DoubleColon)]
        public static void Execute(ExecutionContextHDRP ectx) => Execute_Injected(ref ectx);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        private static extern void Execute_Injected(ref ExecutionContextHDRP ectx);

        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForHDRP.h")]
        [StaticAccessor("TuanjieGI::GIForHDRP", StaticAccessorType.DoubleColon)]
        public static void ExecuteTransparentSpecular(ExecutionContextHDRP ectx) => ExecuteTransparentSpecular_Injected(ref ectx);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        private static extern void ExecuteTransparentSpecular_Injected(ref ExecutionContextHDRP ectx);

        [NativeHeader("Modules/TuanjieGI/RenderPipeline/TuanjieGIForHDRP.h")]
        [StaticAccessor("TuanjieGI::GIForHDRP", StaticAccessorType.DoubleColon)]
        public static void DrawFullScreenDebug(RenderTexture renderTarget, ExecutionContextHDRP ectx) => DrawFullScreenDebug_Injected(renderTarget, ref ectx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        private static extern void DrawFullScreenDebug_Injected(RenderTexture renderTarget, ref ExecutionContextHDRP ectx);
    }
}
