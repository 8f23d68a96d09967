/*
 * Runs an external ffmpeg executable from a fixed path under the common application data folder to
 * inspect audio files, and can fetch that executable as a zip when it is missing. GetMp3Frequency
 * has ffmpeg render a grayscale spectrum bitmap into a temporary folder, reads the sample and bit
 * rate from ffmpeg's stderr, then scans the bitmap with AnalyzeSpectrumFile to estimate a
 * frequency in Hz. GetPeak runs the volumedetect filter and pulls max_volume out of stderr with
 * the generated regex. Both return null when the process fails or the output cannot be parsed.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace RalnoBex.Utilities;

static partial class FFmpegHelper
{
    // MARK: Settings Members

    public static bool Exist => File.Exists(FFMPEG_PATH);

    // MARK: Public Members

    public static void Download()
    {
        // The archive is saved next to ffmpeg.exe and extracted into that same folder; if the
        // download reports failure, nothing else is done.
        string zipPath = FFMPEG_PATH + ".zip";
        if (Utility.Download(FFMPEG_URL, zipPath) == false)
            return;

        ZipFile.ExtractToDirectory(zipPath, Path.GetDirectoryName(zipPath) ?? ".");

        // The zip is deleted only if extraction actually produced the executable.
        if (Exist)
            File.Delete(zipPath);
    }

    public static int? GetMp3Frequency(string path, out int sample, out int bitrate)
    {
        bitrate = -1;
        sample = -1;

        if (File.Exists(path) == false)
            return null;

        // A unique temp folder holds the bitmap, and the finally block deletes it on every path
        // after it is created.
        string folder = Path.GetTempPath() + "jmp_" + Path.GetRandomFileName() + "\\";

        try
        {
            Directory.CreateDirectory(folder);
        }
        catch
        {
            return null;
        }

        try
        {
            string bmpPath = folder + "1.bmp";

            using Process? proc = Process.Start(new ProcessStartInfo(FFMPEG_PATH)
            {
                ArgumentList = { "-nostats", "-y", "-i", path, "-filter_complex", "showspectrumpic=s=60x2205:legend=0,format=gray", bmpPath },
                UseShellExecute = false,
                RedirectStandardError = true,
                CreateNoWindow = true
            });
            Debug.Assert(proc is not null);
            // Reading stderr before waiting keeps ffmpeg from blocking on a full pipe. If ffmpeg
            // is still running after three seconds, the checks below are skipped and Result waits
            // for stderr to close.
            Task<string> stderrTask = proc.StandardError.ReadToEndAsync();

            proc.WaitForExit(1000 * 3);

            if (proc.HasExited)
            {
                if (proc.ExitCode != 0)
                    return null;

                if (stderrTask.IsCompletedSuccessfully == false || File.Exists(bmpPath) == false)
                    return null;
            }

            string result = stderrTask.Result;

            string[] lines = result.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in lines)
            {
                if (item.Length < 11)
                    continue;

                // Only the first line that starts with two spaces and "Stream #0" is parsed. For
                // example, the field " 44100 Hz" yields the six characters " 44100", so sample is
                // 44100, and " 128 kb/s" yields " 128", so bitrate is 128.
                if (item.AsSpan(0, 11).SequenceEqual("  Stream #0"))
                {
                    string[] args = item.Split(',');
                    if (args.Length < 2)
                        break;

                    foreach (string arg in args)
                    {
                        if (arg.EndsWith("Hz"))
                            int.TryParse(arg.AsSpan(0, 6), out sample);
                        else if (arg.EndsWith("kb/s"))
                            int.TryParse(arg.AsSpan(0, 4), out bitrate);
                    }

                    break;
                }
            }

            // The row index is multiplied by 10, which matches 2205 spectrum rows over the 22050
            // Hz half of a 44100 Hz rate. Other rates are rescaled: for a 48000 Hz file, row 1600
            // gives 16000, then 16000 * 48000 / 44100 = 17414 in integer math.
            int? frequency = AnalyzeSpectrumFile(bmpPath);
            if (frequency.HasValue == false)
                return null;

            frequency *= 10;
            if (sample != 44100)
                frequency = frequency * sample / 44100;

            return frequency;
        }
        catch (Exception)
        {
            return null;
        }
        finally
        {
            try
            {
                Directory.Delete(folder, true);
            }
            catch
            {
            }
        }
    }

    public static double? GetPeak(string file)
    {
        if (Exist == false || File.Exists(file) == false)
            return null;

        using Process? proc = Process.Start(new ProcessStartInfo(FFMPEG_PATH)
        {
            ArgumentList = { "-nostats", "-vn", "-i", file, "-af", "volumedetect", "-f", "null", "-" },
            UseShellExecute = false,
            RedirectStandardError = true,
            CreateNoWindow = true
        });

        Task<string> stderrTask = proc.StandardError.ReadToEndAsync();
        proc.WaitForExit(1000 * 3);

        if (proc.HasExited)
        {
            if (proc.ExitCode != 0)
                return null;

            if (stderrTask.IsCompletedSuccessfully == false)
                return null;
        }

        // A line such as "max_volume: -3.5 dB" captures "-3.5", and the invariant culture keeps
        // the dot as the decimal separator.
        Match match = PEAK_REG.Match(stderrTask.Result);
        if (match.Success == false)
            return null;

        double peak;
        if (double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out peak) == false)
            return null;

        return peak;
    }

    // MARK: Private Members

    [GeneratedRegex(@"max_volume:\s?([0-9.-]*)\s?dB")]
    private static partial Regex GeneratePeakRegex();

    /// <summary>
    /// Reads an 8-bit BMP and returns the index of the first pixel row, in file order, in which at
    /// least ratio of the pixels are darker than threshold. With width 60 and ratio 0.9, that means
    /// 54 pixels. Returns height when no row qualifies, and null on a wrong header or any read
    /// error.
    /// </summary>
    private static int? AnalyzeSpectrumFile(string path, byte threshold = 40, float ratio = 0.9f)
    {
        if (File.Exists(path) == false)
            return null;

        try
        {
            using FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            using BinaryReader br = new BinaryReader(fs);

            br.BaseStream.Seek(0, SeekOrigin.Begin);
            // 0x4d42 is the BMP "BM" signature read as a little-endian value.
            if (br.ReadUInt16() != 0x4d42)
                return null;

            // Offset 10 holds the start of the pixel data, followed by the DIB header size, the
            // width and the height.
            br.BaseStream.Seek(10, SeekOrigin.Begin);
            int headerSize = br.ReadInt32();
            br.ReadInt32(); // headerInfoSize
            int width = br.ReadInt32();
            int height = br.ReadInt32();

            int needThreshold = (int)(width * ratio);

            // Skips the two-byte plane count so that the next field read is bits per pixel.
            br.BaseStream.Seek(2, SeekOrigin.Current);

            if (br.ReadUInt16() != 0x0008)
                return null; // 8位图像

            // Each row is padded to a multiple of four bytes: width 61 gives 3 padding bytes,
            // width 60 gives none.
            int padding = (4 - width % 4) % 4;

            br.BaseStream.Seek(headerSize, SeekOrigin.Begin);
            for (int y = 0; y < height; y++)
            {
                int count = 0;
                for (int x = 0; x < width; x++)
                {
                    byte pixel = br.ReadByte();
                    if (pixel < threshold)
                    {
                        // Returns as soon as the count is reached, so the rest of that row is
                        // never read.
                        if (++count >= needThreshold)
                            return y;
                    }
                }

                br.BaseStream.Seek(padding, SeekOrigin.Current);
            }

            return height;
        }
        catch
        {
            return null;
        }
    }

    // MARK: Fields

    static readonly string FFMPEG_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Vendor Apps", "FFmpeg Audio", "ffmpeg.exe");
    static readonly Regex PEAK_REG = GeneratePeakRegex();
    const string FFMPEG_URL = "https://downloads.example/FFmpegAudio.zip";
}
