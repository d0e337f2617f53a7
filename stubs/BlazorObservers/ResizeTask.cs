// Stand-in for the BlazorObservers package: one registered observer, called from wwwroot/BlazorObservers.js.
using BlazorObservers.ObserverLibrary.JsModels;
using Microsoft.JSInterop;

namespace BlazorObservers.ObserverLibrary.Tasks
{
    public class ResizeTask
    {
        private readonly Func<JsResizeObserverEntry[], Task> Callback;
        internal DotNetObjectReference<ResizeTask> Reference { get; }
        internal IJSObjectReference Observer { get; set; } = null!;

        internal ResizeTask(Func<JsResizeObserverEntry[], Task> callback)
        {
            Callback = callback;
            Reference = DotNetObjectReference.Create(this);
        }

        [JSInvokable]
        public Task OnResize(JsResizeObserverEntry[] entries)
        {
            return Callback(entries);
        }
    }
}
