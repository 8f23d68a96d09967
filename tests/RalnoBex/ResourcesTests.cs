extern alias RalnoBex4;

using System.Collections;
using System.Globalization;
using RalnoBex4::RalnoBex;

namespace Tests;

public class ResourcesTests
{
    // The start (MainModel.LoadOrDefault) reads the string table this way; a wrong manifest name stops it.
    [Fact]
    public void TheStartFindsTheProgramsStrings()
    {
        var set = Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true)!;
        Assert.Contains(set.Cast<DictionaryEntry>(), e => (string)e.Key == nameof(Resources.PlaylistLoadedStatus) && e.Value is string { Length: > 0 });
    }
}
