// Stand-in for the framework's JSON localization (not served): every key resolves from one JSON file of
// texts; a missing key shows as itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.Extensions.Localization;

namespace Volo.Abp.Localization;

public class JsonStringLocalizer : IStringLocalizer, IStringLocalizerFactory
{
    private readonly Dictionary<string, string> _texts;

    public JsonStringLocalizer(string path)
    {
        _texts = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
    }

    public LocalizedString this[string name] =>
        _texts.TryGetValue(name, out var text) ? new LocalizedString(name, text) : new LocalizedString(name, name, true);

    public LocalizedString this[string name, params object[] arguments] => new(name, string.Format(this[name].Value, arguments));

    public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => _texts.Select(text => new LocalizedString(text.Key, text.Value));

    public IStringLocalizer Create(Type resourceSource) => this;

    public IStringLocalizer Create(string baseName, string location) => this;
}
