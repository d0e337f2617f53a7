window.MyDOMGetBoundingClientRect = element => element.getBoundingClientRect();
