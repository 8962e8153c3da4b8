// Stand-in for the abp-dynamic-form tag helper of Volo.Abp.AspNetCore.Mvc.UI.Bootstrap (not served):
// renders a form with one labelled field per property of abp-model but its select-item lists; with
// submit-button, a post form with the antiforgery token and a save button, else the fields only (a filter form).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.Extensions.Localization;

namespace Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

[HtmlTargetElement("abp-dynamic-form")]
public class AbpDynamicFormTagHelper : TagHelper
{
    private readonly IHtmlGenerator _generator;
    private readonly IStringLocalizer _localizer;

    [HtmlAttributeName("abp-model")]
    public ModelExpression Model { get; set; }

    [HtmlAttributeName("submit-button")]
    public bool SubmitButton { get; set; }

    [ViewContext]
    [HtmlAttributeNotBound]
    public ViewContext ViewContext { get; set; }

    public AbpDynamicFormTagHelper(IHtmlGenerator generator, IStringLocalizer<AbpDynamicFormTagHelper> localizer)
    {
        _generator = generator;
        _localizer = localizer;
    }

    public override async Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
    {
        output.TagName = "form";
        output.TagMode = TagMode.StartTagAndEndTag;
        var content = output.Content;
        foreach (var explorer in Model.ModelExplorer.Properties)
        {
            var metadata = explorer.Metadata;
            var property = metadata.ContainerType.GetProperty(metadata.PropertyName);
            if (property.IsDefined(typeof(DynamicFormIgnore)) || typeof(IEnumerable<SelectListItem>).IsAssignableFrom(metadata.ModelType))
            {
                continue;
            }
            var name = string.IsNullOrEmpty(Model.Name) ? metadata.PropertyName : Model.Name + "." + metadata.PropertyName;
            var value = explorer.Model is DateTime date ? date.ToString("yyyy-MM-dd") : Convert.ToString(explorer.Model, CultureInfo.InvariantCulture);
            var field = new TagBuilder("input") { TagRenderMode = TagRenderMode.SelfClosing };
            var items = property.GetCustomAttribute<SelectItems>();
            var textArea = property.GetCustomAttribute<TextArea>();
            var hidden = metadata.TemplateHint == "HiddenInput";
            var checkbox = !hidden && items == null && textArea == null && metadata.ModelType == typeof(bool);
            if (items != null)
            {
                field = new TagBuilder("select");
                foreach (SelectListItem item in (IEnumerable)FindMember(items.ItemsListPropertyName))
                {
                    var option = new TagBuilder("option");
                    option.Attributes["value"] = item.Value;
                    if (item.Selected || item.Value == value)
                    {
                        option.Attributes["selected"] = "selected";
                    }
                    option.InnerHtml.Append(item.Text);
                    field.InnerHtml.AppendHtml(option);
                }
            }
            else if (textArea != null)
            {
                field = new TagBuilder("textarea");
                field.Attributes["rows"] = textArea.Rows.ToString();
                field.InnerHtml.Append(value ?? "");
            }
            else
            {
                field.Attributes["type"] = hidden ? "hidden" : checkbox ? "checkbox" : metadata.DataTypeName switch { "Date" => "date", "Upload" => "file", _ => "text" };
                field.Attributes["value"] = checkbox ? "true" : value;
                if (checkbox && true.Equals(explorer.Model))
                {
                    field.Attributes["checked"] = "checked";
                }
            }
            var id = TagBuilder.CreateSanitizedId(name, "_");
            field.Attributes["id"] = id;
            field.Attributes["name"] = name;
            if (property.IsDefined(typeof(ReadOnlyInput)))
            {
                field.Attributes["readonly"] = "readonly";
            }
            if (property.IsDefined(typeof(RequiredAttribute)))
            {
                field.Attributes["required"] = "required";
            }
            var size = property.GetCustomAttribute<FormControlSize>();
            if (size != null)
            {
                // This stub adds only the size class. ABP's own dynamic form also gives every
                // field the Bootstrap form-control class.
                field.AddCssClass("form-control-" + size.Size.ToString().ToLowerInvariant());
            }
            if (hidden)
            {
                content.AppendHtml(field);
                continue;
            }
            var label = new TagBuilder("label");
            label.Attributes["for"] = id;
            label.InnerHtml.Append(metadata.GetDisplayName());
            content.AppendHtml("<div>").AppendHtml(label).AppendHtml(field);
            if (checkbox)
            {
                // An unchecked box posts nothing, so false follows it.
                content.AppendHtml($"<input type=\"hidden\" name=\"{name}\" value=\"false\" />");
            }
            content.AppendHtml("</div>");
        }
        content.AppendHtml(await output.GetChildContentAsync());
        if (SubmitButton)
        {
            output.Attributes.SetAttribute("method", "post");
            content.AppendHtml(_generator.GenerateAntiforgery(ViewContext));
            content.AppendHtml($"<button type=\"submit\">{_localizer["Save"]}</button>");
        }
    }

    /// <summary>
    /// The select options: a property of that name on the page's (or view's) model, else on the form's model.
    /// </summary>
    private object FindMember(string name)
    {
        foreach (var owner in new[] { ViewContext.ViewData.Model, Model.Model })
        {
            var type = owner?.GetType();
            var value = type?.GetProperty(name)?.GetValue(owner);
            if (value != null)
            {
                return value;
            }
        }
        return Array.Empty<SelectListItem>();
    }
}
