// Stand-in for the Tuanjie engine's managed core (UnityEngine.dll), which is not rebuilt here:
// only the types and members that the TuanjieGI module, the stand-in engine, the example and the tests use.
using System;

namespace UnityEngine.Bindings
{
    public enum StaticAccessorType { Arrow, DoubleColon }
    public class NativeHeaderAttribute : Attribute { public NativeHeaderAttribute(string header) {} }
    public class NativeMethodAttribute : Attribute { public NativeMethodAttribute(string name) {} }
    public class StaticAccessorAttribute : Attribute { public StaticAccessorAttribute(string name, StaticAccessorType type) {} }
    public class WritableAttribute : Attribute {}
}

namespace UnityEngine.Scripting
{
    public class RequiredByNativeCodeAttribute : Attribute {}
    public class UsedByNativeCodeAttribute : Attribute {}
}

namespace UnityEngine.Rendering
{
    public class CommandBuffer {}
}

namespace UnityEngine
{
    /// <summary>
    /// No == overload here, so unlike Unity a destroyed object never equals null.
    /// </summary>
    public class Object
    {
        // The native object that the engine binds to this one.
        internal IntPtr m_CachedPtr;
        public string name;
    }

    public class Camera : Object {}
    public class RenderTexture : Object {}
    public class Texture2DArray : Object {}
    public class GraphicsBuffer : Object {}
    public class ComputeBuffer {}

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }
}
