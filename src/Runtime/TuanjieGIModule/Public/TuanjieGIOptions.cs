/*
 * Describes one native GI tuning option and gives static calls to list and edit options.
 * MarshalOptions and MarshalVisualizeOptions return arrays of these structs. The type field says
 * which typed Get/Set pair matches an entry, and id is the key those calls take. No option values
 * are stored in this struct; every read and write goes straight to native code.
 */
using System.Runtime.CompilerServices;
using UnityEngine.Bindings;
using UnityEngine.Scripting;

namespace UnityEngine.TuanjieGI
{
    [UsedByNativeCode]
    [NativeHeader("Modules/TuanjieGI/Public/TuanjieGIOptions.h")]
    public struct TuanjieGIOption
    {
        /// <summary>
        /// Chooses which typed accessor pair, Bool, Int or Float, fits an option.
        /// </summary>
        public enum Type
        {
            BOOL,
            INT,
            FLOAT,
        }

        public Type   type;
        public string name;
        public string desc;
        /// <summary>
        /// Key passed as the id argument of the Set and Get calls below.
        /// </summary>
        public int    id;

        /// <summary>
        /// Native state behind these two calls is global, as neither takes an id or an instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern bool GetFilteredOptionsStatus();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern void SwitchFilteredOptionsStatus();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern TuanjieGIOption[] MarshalOptions();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern TuanjieGIOption[] MarshalVisualizeOptions();

        /// <summary>
        /// A separate pair from SetBoolOption and GetBoolOption, though both pairs take an int id
        /// and a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern void SetVisualizeOption(int id, bool option);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern bool GetVisualizeOption(int id);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern void SetBoolOption(int id, bool option);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern bool GetBoolOption(int id);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern void SetIntOption(int id, int option);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern int GetIntOption(int id);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern void SetFloatOption(int id, float option);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern float GetFloatOption(int id);
    }
}
