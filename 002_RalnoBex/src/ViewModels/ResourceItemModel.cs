/*
 * Holds one resource entry for binding: its type, key and path, whether it is embedded, and
 * optional metadata read from a resource dictionary. Each observable field becomes a generated
 * property that raises change notifications, and the constructor fills the metadata by joining the
 * type with fixed suffixes.
 */
using System;
using System.Linq;
using System.Windows;

namespace RalnoBex.ViewModels;

public partial class ResourceItemModel : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
{
    
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private string _Type;
    
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private string _Key;
    
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private string _Path;
    
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private bool _IsEmbedded;
    
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private string _Author;
    
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private string _Name;
    
    /// <summary>
    /// Revision and Date are nullable, so an entry without those keys keeps null rather than zero
    /// or a default date.
    /// </summary>
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private int? _Revision;
    
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private DateTime? _Date;
    
    [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
    private string _ForVersion;

    public ResourceItemModel(string type, string key, string path, bool embedded, ResourceDictionary dict)
    {
        Type = type;
        Key = key;
        Path = path;
        IsEmbedded = embedded;
        // With a null dictionary, only the first four properties are set.
        if(dict is not null)
        {
            // Keys join the type text and a suffix: type "Theme" looks up "ThemeAuthor". A value
            // of the wrong kind, such as a revision stored as a string, is skipped.
            string typeKey = Type + "Author";
            if(dict.Contains(typeKey) && dict[typeKey] is string author) Author = author;
            typeKey = Type + "Name";
            if(dict.Contains(typeKey) && dict[typeKey] is string name) Name = name;
            typeKey = Type + "Revision";
            if(dict.Contains(typeKey) && dict[typeKey] is int revision) Revision = revision;
            typeKey = Type + "Date";
            if(dict.Contains(typeKey) && dict[typeKey] is DateTime date) Date = date;
            typeKey = Type + "ForVersion";
            if(dict.Contains(typeKey) && dict[typeKey] is string forversion) ForVersion = forversion;
        }
    }

}
