/* Stand-in for coredll.dll, the Windows CE system library that ObjMobile reaches through
   DllImport: SendMessage (AutoKeyBoardNumBox) and the wave-out volume (Sound.Beep). */
#include <stdint.h>

static uint32_t volume = 0xffffffff;

/* No CE window to message here: the call is accepted and answers 0. */
intptr_t SendMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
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
