// Stand-in for Volo.Abp.AspNetCore.Mvc.UI.RazorPages.AbpPageModel and Volo.Abp.ObjectMapping (not served):
// services through Volo.Abp.Core's lazy service provider, object mapping handed on to Mapster, and a post
// whose model state is invalid answered 400 with the errors.
using Mapster;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
    }

    public class MapsterObjectMapper : IObjectMapper
    {
        public TDestination Map<TSource, TDestination>(TSource source) => source.Adapt<TSource, TDestination>();
    }
}

namespace Volo.Abp.AspNetCore.Mvc.UI.RazorPages
{
    public abstract class AbpPageModel : PageModel
    {
        public IAbpLazyServiceProvider LazyServiceProvider => HttpContext.RequestServices.GetRequiredService<IAbpLazyServiceProvider>();

        protected IObjectMapper ObjectMapper => LazyServiceProvider.LazyGetRequiredService<IObjectMapper>();

        protected NoContentResult NoContent() => new();

        public override void OnPageHandlerExecuting(PageHandlerExecutingContext context)
        {
            if (HttpMethods.IsPost(Request.Method) && !ModelState.IsValid)
            {
                context.Result = BadRequest(ModelState);
            }
        }
    }
}
