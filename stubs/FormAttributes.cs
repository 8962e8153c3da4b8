// Stand-in for the form attributes of Volo.Abp.AspNetCore.Mvc.UI.Bootstrap (not served); AbpDynamicFormTagHelper reads them.
using System;

namespace Volo.Abp.AspNetCore.Mvc.UI.Bootstrap.TagHelpers.Form;

/// <summary>
/// Marker and value attributes for view-model properties; each one only stores what it is given.
/// </summary>
public enum AbpFormControlSize
{
    Default,
    Small,
    Medium,
    Large
}

[AttributeUsage(AttributeTargets.Property)]
public class ReadOnlyInput : Attribute
{
}

[AttributeUsage(AttributeTargets.Property)]
public class DynamicFormIgnore : Attribute
{
}

[AttributeUsage(AttributeTargets.Property)]
public class SelectItems : Attribute
{
    public string ItemsListPropertyName { get; }

    public SelectItems(string itemsListPropertyName)
    {
        ItemsListPropertyName = itemsListPropertyName;
    }
}

[AttributeUsage(AttributeTargets.Property)]
public class FormControlSize : Attribute
{
    public AbpFormControlSize Size { get; }

    public FormControlSize(AbpFormControlSize size)
    {
        Size = size;
    }
}

[AttributeUsage(AttributeTargets.Property)]
public class TextArea : Attribute
{
    public int Rows { get; set; }
}
