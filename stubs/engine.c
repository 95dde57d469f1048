/* Stand-in for the Tuanjie engine's native side and its GI renderer, which are not rebuilt here.
 * It embeds Mono the way the engine hosts scripts, serves the TuanjieGI module's internal calls with
 * the engine's bookkeeping (configuration, options, pooled resources) and renders nothing.
 * Usage: engine ASSEMBLY [ARGS...] runs the assembly's Main and exits with its code.
 * The function serving Class::member is named Class_member. */
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <mono/jit/jit.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/mono-config.h>
#include <mono/metadata/mono-gc.h>

#define COUNT(table) (int)(sizeof(table) / sizeof(table[0]))

static MonoClass *module_class(const char *name)
{
    return mono_class_from_name(mono_image_loaded("UnityEngine.TuanjieGIModule"), "UnityEngine.TuanjieGI", name);
}

static MonoClass *engine_class(const char *name)
{
    return mono_class_from_name(mono_image_loaded("UnityEngine"), "UnityEngine", name);
}

/* Address of a field in an object or, with header 0, in a struct's data, which has no object header. */
static void *field(void *data, MonoClass *k, const char *name, int header)
{
    return (char *)data + mono_field_get_offset(mono_class_get_field_from_name(k, name)) - (header ? 0 : sizeof(MonoObject));
}

static void store(void *slot, void *value) { mono_gc_wbarrier_generic_store(slot, (MonoObject *)value); }
static MonoString *string(const char *s) { return mono_string_new(mono_domain_get(), s); }

/* The name of a UnityEngine.Object, to be freed with mono_free. */
static char *object_name(MonoObject *o)
{
    return mono_string_to_utf8(*(MonoString **)field(o, engine_class("Object"), "name", 1));
}

/* GI configuration: the native object behind each TuanjieGIConfigObject, the last created being current. */
typedef struct { MonoBoolean enable; } Config;
static Config *current_config;

static Config **native(MonoObject *self) { return field(self, engine_class("Object"), "m_CachedPtr", 1); }
static void TuanjieGIConfigObject_Create(MonoObject *self) { *native(self) = current_config = calloc(1, sizeof(Config)); }
static MonoBoolean TuanjieGIConfigObject_get_enable(MonoObject *self) { return (*native(self))->enable; }
static void TuanjieGIConfigObject_set_enable(MonoObject *self, MonoBoolean on) { (*native(self))->enable = on; }
static MonoBoolean Manager_get_enabled(void) { return current_config && current_config->enable; }

/* Manager properties that the engine keeps as set. */
#define PROPERTY(type, name, initial) static type name = initial; \
    static type Manager_get_##name(void) { return name; } \
    static void Manager_set_##name(type value) { name = value; }
PROPERTY(int, pipelineType, 0)
PROPERTY(int, debugTextureIndex, 0)
PROPERTY(float, fullscreenDebugMinRange, 0)
PROPERTY(float, fullscreenDebugMaxRange, 1)
PROPERTY(MonoBoolean, fullscreenDebugComputeRangeTag, 0)

/* GI options and visualize options, each id being its place in its table. */
enum { BOOL, INT, FLOAT };
typedef struct { int type; const char *name, *desc; int advanced; union { MonoBoolean b; int i; float f; } value; } Option;
static Option options[] = {
    { BOOL, "ScreenTrace", "Trace the screen before the scene", 0, { .b = 1 } },
    { INT, "RaysPerPixel", "Rays traced for each pixel", 0, { .i = 1 } },
    { FLOAT, "MaxTraceDistance", "Farthest distance a ray travels", 0, { .f = 100 } },
    { INT, "TemporalHistory", "Frames kept by the temporal filter", 1, { .i = 8 } },
};
static Option visualize_options[] = {
    { BOOL, "ShowDiffuseIndirect", "Show the diffuse indirect lighting" },
    { BOOL, "ShowSpecularIndirect", "Show the specular indirect lighting" },
};
static MonoBoolean filtered;
static Option none, ignored; /* what an unknown id reads, and where what is set for it goes */

static Option *find(Option *table, int count, int id, Option *otherwise) { return id >= 0 && id < count ? &table[id] : otherwise; }

#define OPTION_ACCESSORS(Kind, type, member, table) \
    static void TuanjieGIOption_Set##Kind(int id, type value) { find(table, COUNT(table), id, &ignored)->value.member = value; } \
    static type TuanjieGIOption_Get##Kind(int id) { return find(table, COUNT(table), id, &none)->value.member; }
OPTION_ACCESSORS(BoolOption, MonoBoolean, b, options)
OPTION_ACCESSORS(IntOption, int, i, options)
OPTION_ACCESSORS(FloatOption, float, f, options)
OPTION_ACCESSORS(VisualizeOption, MonoBoolean, b, visualize_options)

static MonoArray *marshal(Option *table, int count, int skip_advanced)
{
    MonoClass *k = module_class("TuanjieGIOption");
    int n = 0, size = mono_class_value_size(k, NULL);
    for (int id = 0; id < count; id++) n += !(skip_advanced && table[id].advanced);
    MonoArray *array = mono_array_new(mono_domain_get(), k, n);
    for (int id = 0, i = 0; id < count; id++) {
        if (skip_advanced && table[id].advanced) continue;
        char *e = mono_array_addr_with_size(array, size, i++);
        *(int *)field(e, k, "type", 0) = table[id].type;
        *(int *)field(e, k, "id", 0) = id;
        store(field(e, k, "name", 0), string(table[id].name));
        store(field(e, k, "desc", 0), string(table[id].desc));
    }
    return array;
}

static MonoArray *TuanjieGIOption_MarshalOptions(void) { return marshal(options, COUNT(options), filtered); }
static MonoArray *TuanjieGIOption_MarshalVisualizeOptions(void) { return marshal(visualize_options, COUNT(visualize_options), 0); }
static MonoBoolean TuanjieGIOption_GetFilteredOptionsStatus(void) { return filtered; }
static void TuanjieGIOption_SwitchFilteredOptionsStatus(void) { filtered = !filtered; }

/* The engine's GraphicsTexturesPool and GraphicsBufferPool: named objects in the order they were made. */
typedef struct { int count; char **names; uint32_t *handles; } Pool;
static Pool textures, buffers;

static int pool_find(Pool *pool, const char *name)
{
    for (int i = 0; i < pool->count; i++)
        if (!strcmp(pool->names[i], name)) return i;
    return -1;
}

static MonoObject *pool_at(Pool *pool, int index)
{
    return index >= 0 && index < pool->count ? mono_gchandle_get_target(pool->handles[index]) : NULL;
}

static void pool_make(Pool *pool, const char *class_name, const char *name)
{
    if (pool_find(pool, name) >= 0) return;
    MonoClass *k = engine_class(class_name);
    MonoObject *o = mono_object_new(mono_domain_get(), k);
    mono_runtime_object_init(o);
    store(field(o, k, "name", 1), string(name));
    pool->names = realloc(pool->names, (pool->count + 1) * sizeof(char *));
    pool->handles = realloc(pool->handles, (pool->count + 1) * sizeof(uint32_t));
    pool->names[pool->count] = strdup(name);
    pool->handles[pool->count++] = mono_gchandle_new(o, 0);
}

static MonoArray *pool_names(Pool *pool)
{
    MonoArray *array = mono_array_new(mono_domain_get(), mono_get_string_class(), pool->count);
    for (int i = 0; i < pool->count; i++) mono_array_setref(array, i, string(pool->names[i]));
    return array;
}

static int texture_index(MonoString *name)
{
    char *s = mono_string_to_utf8(name);
    int index = pool_find(&textures, s);
    mono_free(s);
    return index;
}

static MonoArray *Manager_get_pooledTextureNames(void) { return pool_names(&textures); }
static MonoArray *Manager_get_pooledBufferNames(void) { return pool_names(&buffers); }
static MonoObject *Manager_GetTextureByIndex(int index) { return pool_at(&textures, index); }
static MonoObject *Manager_GetBufferByIndex(int index) { return pool_at(&buffers, index); }

static MonoObject *Manager_GetTextureByName(MonoString *name) { return pool_at(&textures, texture_index(name)); }

static void Manager_SetTestTexture(MonoString *name)
{
    int index = texture_index(name);
    if (index >= 0) debugTextureIndex = index;
}

/* A camera's own resource is named "<camera name>/<kind>". */
static const char *camera_resource(MonoObject *camera, const char *kind)
{
    static char name[256];
    char *camera_name = object_name(camera);
    snprintf(name, sizeof name, "%s/%s", camera_name, kind);
    mono_free(camera_name);
    return name;
}

/* The GI passes: the context comes by ref, so its fields are read without an object header. */
static MonoObject *context_camera(void *ectx, const char *context)
{
    return *(MonoObject **)field(ectx, module_class(context), "camera", 0);
}

static void execute(void *ectx, const char *context)
{
    MonoObject *camera = context_camera(ectx, context);
    if (!camera) return;
    pool_make(&textures, "RenderTexture", camera_resource(camera, "DiffuseIndirect"));
    pool_make(&textures, "RenderTexture", camera_resource(camera, "SpecularIndirect"));
    pool_make(&textures, "RenderTexture", camera_resource(camera, "RoughSpecularIndirect"));
    pool_make(&buffers, "GraphicsBuffer", camera_resource(camera, "Lights"));
}

static void ExecutionContextHDRP_Execute_Injected(void *ectx) { execute(ectx, "ExecutionContextHDRP"); }

static void ExecutionContextURP_Execute_Injected(void *ectx)
{
    execute(ectx, "ExecutionContextURP");
    pool_make(&textures, "RenderTexture", "SkyboxCubemap");
}

static void ExecutionContextHDRP_ExecuteTransparentSpecular_Injected(void *ectx)
{
    MonoObject *camera = context_camera(ectx, "ExecutionContextHDRP");
    if (camera) pool_make(&textures, "RenderTexture", camera_resource(camera, "TransparentSpecularIndirect"));
}

static MonoObject *pooled_texture(const char *name) { return pool_at(&textures, pool_find(&textures, name)); }

#define CAMERA_TEXTURE(Getter, kind) static MonoObject *Getter(MonoObject *camera) { return pooled_texture(camera_resource(camera, kind)); }
CAMERA_TEXTURE(GetDiffuseIndirectTexture, "DiffuseIndirect")
CAMERA_TEXTURE(GetSpecularIndirectTexture, "SpecularIndirect")
CAMERA_TEXTURE(GetRoughSpecularIndirectTexture, "RoughSpecularIndirect")
CAMERA_TEXTURE(GetTransparentSpecularIndirectTexture, "TransparentSpecularIndirect")
static MonoObject *ExecutionContextURP_GetSkyboxCubemap(void) { return pooled_texture("SkyboxCubemap"); }

static void DrawFullScreenDebug_Injected(MonoObject *target, void *ectx)
{
    const char *texture = debugTextureIndex >= 0 && debugTextureIndex < textures.count ? textures.names[debugTextureIndex] : "none";
    char *target_name = target ? object_name(target) : NULL;
    printf("debug view: %s range [%g, %g] computed %s -> %s\n", texture, fullscreenDebugMinRange, fullscreenDebugMaxRange,
           fullscreenDebugComputeRangeTag ? "yes" : "no", target_name ? target_name : "none");
    fflush(stdout);
    mono_free(target_name);
}

#define CALL(class, member) { "UnityEngine.TuanjieGI." #class "::" #member, class##_##member }
#define ACCESSORS(class, property) CALL(class, get_##property), CALL(class, set_##property)
#define SHARED(class, member) { "UnityEngine.TuanjieGI." #class "::" #member, member }
#define PASS_CALLS(class) SHARED(class, GetDiffuseIndirectTexture), SHARED(class, GetSpecularIndirectTexture), \
    SHARED(class, GetRoughSpecularIndirectTexture), SHARED(class, DrawFullScreenDebug_Injected), CALL(class, Execute_Injected)

static const struct { const char *name; const void *method; } internal_calls[] = {
    CALL(TuanjieGIConfigObject, Create), ACCESSORS(TuanjieGIConfigObject, enable),
    CALL(Manager, get_enabled), ACCESSORS(Manager, pipelineType), ACCESSORS(Manager, debugTextureIndex),
    ACCESSORS(Manager, fullscreenDebugMinRange), ACCESSORS(Manager, fullscreenDebugMaxRange),
    ACCESSORS(Manager, fullscreenDebugComputeRangeTag), CALL(Manager, get_pooledTextureNames),
    CALL(Manager, get_pooledBufferNames), CALL(Manager, GetTextureByIndex), CALL(Manager, GetTextureByName),
    CALL(Manager, GetBufferByIndex), CALL(Manager, SetTestTexture),
    CALL(TuanjieGIOption, GetFilteredOptionsStatus), CALL(TuanjieGIOption, SwitchFilteredOptionsStatus),
    CALL(TuanjieGIOption, MarshalOptions), CALL(TuanjieGIOption, MarshalVisualizeOptions),
    CALL(TuanjieGIOption, SetVisualizeOption), CALL(TuanjieGIOption, GetVisualizeOption),
    CALL(TuanjieGIOption, SetBoolOption), CALL(TuanjieGIOption, GetBoolOption), CALL(TuanjieGIOption, SetIntOption),
    CALL(TuanjieGIOption, GetIntOption), CALL(TuanjieGIOption, SetFloatOption), CALL(TuanjieGIOption, GetFloatOption),
    PASS_CALLS(ExecutionContextHDRP), SHARED(ExecutionContextHDRP, GetTransparentSpecularIndirectTexture),
    CALL(ExecutionContextHDRP, ExecuteTransparentSpecular_Injected),
    PASS_CALLS(ExecutionContextURP), CALL(ExecutionContextURP, GetSkyboxCubemap),
};

int main(int argc, char **argv)
{
    if (argc < 2) {
        fprintf(stderr, "usage: %s ASSEMBLY [ARGS...]\n", argv[0]);
        return 2;
    }
    char config[4096], path[4096];
    snprintf(config, sizeof config, "%s.config", argv[1]);
    snprintf(path, sizeof path, "%s", argv[1]);
    mono_config_parse(NULL);
    MonoDomain *domain = mono_jit_init(argv[1]);
    mono_domain_set_config(domain, dirname(path), config);
    for (int i = 0; i < COUNT(internal_calls); i++) mono_add_internal_call(internal_calls[i].name, internal_calls[i].method);
    MonoAssembly *assembly = mono_domain_assembly_open(domain, argv[1]);
    if (!assembly) return 2;
    int code = mono_jit_exec(domain, assembly, argc - 1, argv + 1);
    mono_jit_cleanup(domain);
    return code;
}
