/*
 * Bit flags for audio formats that can be combined; All sets all six.
 */
namespace RalnoBex;

[Flags]
public enum MediaType
{
    None = 0,
    Flac = 1,
    Midi = 2,
    Mpeg = 4,
    Ogg = 8,
    Wave = 16,
    Wma = 32,
    All = Flac | Midi | Mpeg | Ogg | Wave | Wma
}
