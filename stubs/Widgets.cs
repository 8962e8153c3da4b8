// Stand-in for Volo.Abp.AspNetCore.Mvc's AbpViewComponent and the Widget attribute of Volo.Abp.AspNetCore.Mvc.UI.Widgets
// (not served). WidgetScripts renders the script files of a widget into the page that shows it.
using System;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;

namespace Volo.Abp.AspNetCore.Mvc
{
    public abstract class AbpViewComponent : ViewComponent
    {
    }
}

namespace Volo.Abp.AspNetCore.Mvc.UI.Widgets
{
    [AttributeUsage(AttributeTargets.Class)]
    public class WidgetAttribute : Attribute
    {
        public string[] ScriptFiles { get; set; } = Array.Empty<string>();

        public static IHtmlContent WidgetScripts(Type widgetType) => new HtmlString(string.Concat(
            widgetType.GetCustomAttribute<WidgetAttribute>().ScriptFiles.Select(file => $"<script src=\"{file}\"></script>")));
    }
}
