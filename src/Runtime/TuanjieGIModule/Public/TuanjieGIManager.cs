/*
 * Exposes the native GI manager to scripts as static members. Each one is an internal call that
 * the class-level StaticAccessor resolves through the manager's GetInstance singleton. The
 * exceptions are the two pooled-name lists and SetTestTexture, which override the accessor to
 * reach the native texture and buffer pool singletons. Scripts can read the current state, pick a
 * pipeline and debug texture, tune the fullscreen debug value range, and fetch pooled GPU
 * resources by index or name.
 */
using System.Runtime.CompilerServices;
using UnityEngine.Bindings;
using UnityEngine.Scripting;

namespace UnityEngine.TuanjieGI
{
    [UsedByNativeCode]
    [NativeHeader("Modules/TuanjieGI/Public/TuanjieGIManager.h")]
    [StaticAccessor("TuanjieGI::TuanjieGIManager::GetInstance()", StaticAccessorType.Arrow)]
    public class Manager
    {
        /// <summary>
        /// Read-only from managed code, so scripts can query whether GI is on but cannot switch it
        /// here.
        /// </summary>
        public static extern bool enabled {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        public static extern int debugTextureIndex
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        public static extern PipelineType pipelineType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// The min and max fullscreen debug ranges are two independent native properties; nothing
        /// here keeps min at or below max.
        /// </summary>
        public static extern float fullscreenDebugMinRange
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        public static extern float fullscreenDebugMaxRange
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        public static extern bool fullscreenDebugComputeRangeTag
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// This override sends the getter to the texture pool singleton, not the GI manager; each
        /// read returns the native name list as a new managed array.
        /// </summary>
        [NativeHeader("Runtime/Oceanus/rhi/resources/PooledRenderTexture.h")]
        [StaticAccessor("oceanus::GraphicsTexturesPool::GetInstance()", StaticAccessorType.Arrow)]
        public static extern string[] pooledTextureNames
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Reads from the buffer pool singleton, not the GI manager.
        /// </summary>
        [NativeHeader("Runtime/Oceanus/rhi/resources/PooledGraphicsBuffer.h")]
        [StaticAccessor("oceanus::GraphicsBufferPool::GetInstance()", StaticAccessorType.Arrow)]
        public static extern string[] pooledBufferNames
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Unlike the name lists, this and the two texture lookups below carry no accessor
        /// override, so they resolve through the GI manager singleton rather than the pool
        /// singletons.
        /// </summary>
        [NativeMethod("GetBufferByIndex")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern GraphicsBuffer GetBufferByIndex(int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [NativeMethod("GetTextureByIndex")]
        public static extern RenderTexture GetTextureByIndex(int index);

        [NativeMethod("GetTextureByName")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern RenderTexture GetTextureByName(string name);

        /// <summary>
        /// Uses the texture pool singleton, so it reaches a different native object than
        /// GetTextureByName.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [NativeHeader("Runtime/Oceanus/rhi/resources/PooledRenderTexture.h")]
        [StaticAccessor("oceanus::GraphicsTexturesPool::GetInstance()", StaticAccessorType.Arrow)]
        [NativeMethod("SetTestTexture")]
        public static extern void SetTestTexture(string name);
    }
}
