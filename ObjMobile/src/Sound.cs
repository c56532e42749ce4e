//
// Attention, il y a une ambiguité sur le nom System.Media de part et d'autre !!!
//

using System.Runtime.InteropServices;
using System.Media;

namespace ObjMobile
{
    public class Sound
    {
        public const uint VolumeMax = 0xffffffff;

        [DllImport("coredll.dll")]
        public extern static int waveOutGetVolume(System.IntPtr hwo, out uint dwVolume);

        [DllImport("coredll.dll")]
        public extern static int waveOutSetVolume(System.IntPtr hwo, uint dwVolume);

        /// <summary>
        /// Raises wave-out volume to the maximum, plays the embedded ding.wav, then restores the
        /// volume read before.
        /// </summary>
        public static void Beep()
        {
            // Sauvegarder le volume en cours
            uint dwSave;
            waveOutGetVolume(System.IntPtr.Zero, out dwSave);

            waveOutSetVolume(System.IntPtr.Zero, Sound.VolumeMax);

            //
            // Directement depuis le ManifestResourceStream
            //

            System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The resource name is the default namespace, then the folder, then the file name.
            // Renaming any of these breaks the lookup.
            using (System.IO.Stream sample = currentAssembly.GetManifestResourceStream("ObjMobile.Ressources.ding.wav"))
            using (SoundPlayer soundPlayer = new SoundPlayer(sample))
                soundPlayer.PlaySync();

            waveOutSetVolume(System.IntPtr.Zero, dwSave);
        }
    }
}
