/*
 * Wraps a native GI configuration object. The constructor passes the new managed instance to the
 * native Create so it can be bound to native state, and the enable flag is read and written on
 * that native side rather than held in a managed field.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine.Bindings;
using UnityEngine.Scripting;

namespace UnityEngine.TuanjieGI
{
    [RequiredByNativeCode]
    [NativeHeader("Modules/TuanjieGI/Public/TuanjieGIConfig.h")]
    public class TuanjieGIConfigObject : UnityEngine.Object
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        private static extern void Create([Writable] TuanjieGIConfigObject self);
        
        public extern bool enable {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        public TuanjieGIConfigObject()
        {
            // Runs on every construction, so each managed instance gets its own native Create call
            // before any access to enable.
            Create(this);
        }
    }
}
