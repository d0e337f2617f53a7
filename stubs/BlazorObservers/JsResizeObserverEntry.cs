// Stand-in for the BlazorObservers package: one entry of a browser ResizeObserver's report.
namespace BlazorObservers.ObserverLibrary.JsModels
{
    public class JsResizeObserverEntry
    {
    }
}
