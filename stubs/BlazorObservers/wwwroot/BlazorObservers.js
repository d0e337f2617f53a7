// Stand-in for the BlazorObservers package: a browser ResizeObserver that reports to ResizeTask.OnResize.
window.BlazorObservers = {
    observe: (dotNetReference, element) => {
        const observer = new ResizeObserver(entries => dotNetReference.invokeMethodAsync("OnResize", entries.map(() => ({}))));
        observer.observe(element);
        return observer;
    }
};
