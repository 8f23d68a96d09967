/*
 * Handles shared UI chores: reusable open and save dialogs for playlist files, message and
 * question boxes whose text may be a resource key, and loading of resource dictionaries either
 * from a loose XAML file or from an entry already in the application resources.
 */
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using IOPath = System.IO.Path;

namespace RalnoBex;

internal static class Utility
{
    private const string SAVE_FILTER
        = "Advanced stream redirector|*.asx"
        + "|Extended M3U|*.m3u"
        + "|Media Player Classic Playlist|*.mpcpl"
        + "|museArc Playlist|*.pls"
        + "|Windows Media Player Playlist|*.wpl"
        + "|XML Shareable Playlist|*.xspf"
        + "|General Playlist|*.txt"
        ;

    private const string LOAD_FILTER
        = "All supported formats|*.asx;*.m3u;*.m3u8;*.mpcpl;*.pls;*.wpl;*.xspf;*.txt"
        + "|Advanced stream redirector|*.asx"
        + "|Extended M3U|*.m3u"
        + "|Media Player Classic Playlist|*.mpcpl"
        + "|museArc Playlist|*.pls"
        + "|Windows Media Player Playlist|*.wpl"
        + "|XML Shareable Playlist|*.xspf"
        + "|General Playlist|*.txt"
        ;

    /// <summary>
    /// One dialog instance is reused, so the last chosen name carries over between calls unless a
    /// file is passed in; FilterIndex is 1-based, so saving starts on Extended M3U.
    /// </summary>
    private static readonly SaveFileDialog SAVE_DIALOG = new()
    {
        Filter = SAVE_FILTER,
        FilterIndex = 2
    };

    private static readonly OpenFileDialog LOAD_DIALOG = new()
    {
        Filter = LOAD_FILTER
    };

    public static string? ShowOpenFileDialog(string? file = null) => ShowWin32Dialog(LOAD_DIALOG, file);
    public static string? ShowSaveFileDialog(string? file = null) => ShowWin32Dialog(SAVE_DIALOG, file);

    public static void ShowDialog(string message, bool resource, MessageBoxImage icon = default)
    {
        // With resource set, the message is looked up as a key; if no string resource exists, the
        // key text itself is shown.
        if (resource && Application.Current.Resources[message] is string s)
            message = s;

        JTool.Dialogs.MessageDialog.Show(message, null, Application.Current.MainWindow, icon);
    }

    public static MessageBoxResult ShowQuestionDialog(string question, bool resource)
    {
        if (resource && Application.Current.Resources[question] is string s)
            question = s;

        return JTool.Dialogs.MessageDialog.Show(question,
                null,
                Application.Current.MainWindow,
                MessageBoxImage.Question,
                MessageBoxButton.YesNoCancel,
                MessageBoxResult.Cancel);
    }

    /// <summary>
    /// Returns null when the dialog is cancelled or closed, otherwise the chosen path.
    /// </summary>
    private static string? ShowWin32Dialog(FileDialog d, string? f)
    {
        if (f != null)
            d.FileName = f;

        if (d.ShowDialog() != true)
            return null;

        return d.FileName;
    }

    /// <summary>
    /// Tries, in order, a file named type.name.xaml resolved against the current directory, which
    /// OnStartup sets to the app folder; then the key type.name; then defaultKey. For example, type
    /// Theme with an empty name and defaultName Dark tries Theme.Dark.xaml, then the key
    /// Theme.Dark. A match is appended to MergedDictionaries, where later dictionaries win for the
    /// same keys, and false is returned only when every step fails.
    /// </summary>
    public static bool ApplyResource(string type, string name, string defaultName, string defaultKey)
    {
        var res = Application.Current.Resources;

        // デフォルト値の挿入
        if (string.IsNullOrWhiteSpace(name))
            name = defaultName;

        // ファイル形式で読み込みを試みる
        try
        {
            if (LoadXamlResource($"{type}.{name}.xaml") is ResourceDictionary resf)
            {
                res.MergedDictionaries.Add(resf);
                return true;
            }
        }
        catch
        {
            // 普通に無視
        }

        // 念のために存在するか確認
        string key = type + '.' + name;

        if (!res.Contains(key))
            key = defaultKey;

        // リソース辞書で読み込みを試みる
        if (res.Contains(key) && res[key] is ResourceDictionary r)
        {
            res.MergedDictionaries.Add(r);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null when the file is missing, the XAML fails to parse or its root is not a
    /// ResourceDictionary, since the cast sits inside the try.
    /// </summary>
    public static ResourceDictionary? LoadXamlResource(string file)
    {
        if (!File.Exists(file))
            return null;

        try
        {
            using FileStream fs = new(file, FileMode.Open, FileAccess.Read);
            return (ResourceDictionary)XamlReader.Load(fs);
        }
        catch
        {
            return null;
        }
    }
}
