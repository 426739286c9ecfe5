/*
 * Holds one 32-bit unsigned value inside a struct of its own.
 */
namespace FFmpeg.AutoGen
{
    public struct size_t
    {
        public uint value;
    }
}
