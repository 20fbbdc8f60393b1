// Stand-in for SFML.Net's SFML.Audio over CSFML (Debian's libcsfml-dev), since NuGet here serves no
// SFML.Net package: only the members this game calls, each handed on to csfml-audio.
using System.Runtime.InteropServices;
using SFML.System;

namespace SFML.Audio
{
    public class SoundBuffer
    {
        internal readonly IntPtr CPointer;

        public SoundBuffer(string filename)
        {
            CPointer = CSFML.Loaded(sfSoundBuffer_createFromFile(filename), filename);
        }

        [DllImport(CSFML.Audio)] private static extern IntPtr sfSoundBuffer_createFromFile(string filename);
    }

    public class Sound
    {
        private readonly IntPtr CPointer = sfSound_create();
        // Held so the buffer outlives the sound that plays it.
        private readonly SoundBuffer buffer;

        public Sound(SoundBuffer buffer)
        {
            this.buffer = buffer;
            sfSound_setBuffer(CPointer, buffer.CPointer);
        }

        public void Play() => sfSound_play(CPointer);

        ~Sound() => sfSound_destroy(CPointer);

        [DllImport(CSFML.Audio)] private static extern IntPtr sfSound_create();
        [DllImport(CSFML.Audio)] private static extern void sfSound_destroy(IntPtr sound);
        [DllImport(CSFML.Audio)] private static extern void sfSound_setBuffer(IntPtr sound, IntPtr buffer);
        [DllImport(CSFML.Audio)] private static extern void sfSound_play(IntPtr sound);
    }

    /// <summary>
    /// Streamed from its file while it plays.
    /// </summary>
    public class Music
    {
        private readonly IntPtr CPointer;

        public Music(string filename)
        {
            CPointer = CSFML.Loaded(sfMusic_createFromFile(filename), filename);
        }

        public bool Loop
        {
            get => sfMusic_getLoop(CPointer);
            set => sfMusic_setLoop(CPointer, value);
        }

        public void Play() => sfMusic_play(CPointer);

        public void Stop() => sfMusic_stop(CPointer);

        [DllImport(CSFML.Audio)] private static extern IntPtr sfMusic_createFromFile(string filename);
        [DllImport(CSFML.Audio)] private static extern void sfMusic_setLoop(IntPtr music, bool loop);
        [DllImport(CSFML.Audio)] private static extern bool sfMusic_getLoop(IntPtr music);
        [DllImport(CSFML.Audio)] private static extern void sfMusic_play(IntPtr music);
        [DllImport(CSFML.Audio)] private static extern void sfMusic_stop(IntPtr music);
    }
}
