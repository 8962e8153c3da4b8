// Registers the stand-ins of this folder: the JSON localization, the object mapper, Volo.Abp.Core's lazy
// service provider and the sign-in stand-in (cookie authentication with Pages/Account/Login).
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Localization;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.AspNetCore.Mvc.UI.Bootstrap;

public static class AbpStandInServiceCollectionExtensions
{
    public static IServiceCollection AddAbpStandIns(this IServiceCollection services, string localizationFile)
    {
        services.AddSingleton<IStringLocalizerFactory>(new JsonStringLocalizer(localizationFile));
        services.AddLocalization();
        services.AddSingleton<IObjectMapper, MapsterObjectMapper>();
        services.AddTransient<IAbpLazyServiceProvider, AbpLazyServiceProvider>();
        services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
            .AddCookie(options => options.LoginPath = "/Account/Login");
        return services;
    }
}
