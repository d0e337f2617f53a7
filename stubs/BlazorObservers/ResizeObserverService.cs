// Stand-in for the BlazorObservers package: watches an element's size through a browser ResizeObserver.
using BlazorObservers.ObserverLibrary.JsModels;
using BlazorObservers.ObserverLibrary.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace BlazorObservers.ObserverLibrary.Services
{
    public class ResizeObserverService
    {
        private readonly IJSRuntime JSRuntime;

        public ResizeObserverService(IJSRuntime jsRuntime)
        {
            JSRuntime = jsRuntime;
        }

        public async Task<ResizeTask> RegisterObserver(Func<JsResizeObserverEntry[], Task> callback, ElementReference element)
        {
            ResizeTask task = new(callback);
            task.Observer = await JSRuntime.InvokeAsync<IJSObjectReference>("BlazorObservers.observe", task.Reference, element);
            return task;
        }

        public async Task DeregisterObserver(ResizeTask task)
        {
            await task.Observer.InvokeVoidAsync("disconnect");
            await task.Observer.DisposeAsync();
            task.Reference.Dispose();
        }
    }
}
