/* Stand-in for coredll.dll, the Windows CE system library that ObjMobile reaches through
   DllImport: SendMessage (AutoKeyBoardNumBox) and the wave-out volume (Sound.Beep).
   SendMessage does EM_SETSEL on Mono's WinForms control through Mono's embedding API, which
   the mono process that loads this library exports. */
#include <stddef.h>
#include <stdint.h>

typedef struct _MonoImage MonoImage;
typedef struct _MonoClass MonoClass;
typedef struct _MonoMethod MonoMethod;
typedef struct _MonoObject MonoObject;

MonoImage *mono_image_loaded(const char *name);
MonoClass *mono_class_from_name(MonoImage *image, const char *name_space, const char *name);
MonoMethod *mono_class_get_method_from_name(MonoClass *klass, const char *name, int param_count);
MonoObject *mono_runtime_invoke(MonoMethod *method, void *obj, void **params, MonoObject **exc);
MonoObject *mono_object_isinst(MonoObject *obj, MonoClass *klass);

#define EM_SETSEL 0xB1

static uint32_t volume = 0xffffffff;

/* EM_SETSEL selects from wParam to lParam in the up-down control of hWnd:
   Control.FromHandle(hWnd), then UpDownBase.Select(start, length). Other messages answer 0. */
intptr_t SendMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
    MonoImage *forms;
    MonoClass *control, *updown;
    MonoObject *target, *exc = NULL;
    int length = lParam - wParam;
    void *handle[1], *range[2];

    if (msg != EM_SETSEL || (forms = mono_image_loaded("System.Windows.Forms")) == NULL)
        return 0;
    control = mono_class_from_name(forms, "System.Windows.Forms", "Control");
    updown = mono_class_from_name(forms, "System.Windows.Forms", "UpDownBase");
    handle[0] = &hWnd;
    target = mono_runtime_invoke(mono_class_get_method_from_name(control, "FromHandle", 1), NULL, handle, &exc);
    if (target == NULL || exc != NULL || mono_object_isinst(target, updown) == NULL)
        return 0;
    range[0] = &wParam;
    range[1] = &length;
    mono_runtime_invoke(mono_class_get_method_from_name(updown, "Select", 2), target, range, &exc);
    return 0;
}

int waveOutGetVolume(intptr_t hwo, uint32_t *dwVolume)
{
    *dwVolume = volume;
    return 0;
}

int waveOutSetVolume(intptr_t hwo, uint32_t dwVolume)
{
    volume = dwVolume;
    return 0;
}
