/*
 * Renders each component of the library with bUnit and checks its markup, its two-way bindings and
 * its callbacks. JS interop runs in loose mode. The element measurement calls, whose answers shape
 * layout, are set up in each test so their values are known. The DataGrid resize test reads back
 * the object reference passed to the observer's observe call and invokes OnResize on it, as the
 * browser would. It then checks that disposing the grid disconnects the observer.
 */
using BlazorObservers.ObserverLibrary.Services;
using BlazorObservers.ObserverLibrary.Tasks;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using RALBEDEX.Models;
using System.Reflection;

namespace RALBEDEX.Components.Tests;

public class ComponentTests : BunitContext
{
    public record Person(string FirstName, string? Notes);

    private readonly List<DropdownOption> DropdownOptions = [new() { Value = "l", Text = "Light" }, new() { Value = "d", Text = "Dark" }];
    private readonly List<RadioGroupOption> RadioOptions = [new() { Value = "10", Text = "Ten" }, new() { Value = "25", Text = "Twenty-five" }];

    public ComponentTests()
    {
        // Loose mode makes any JS call that no handler matches return a default result instead of
        // failing the test, so components can make JS calls the tests do not check.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // DataGrid needs this service; its observe and disconnect calls then land in the recorded
        // JS invocations that the resize test reads.
        Services.AddScoped<ResizeObserverService>();
    }

    /// <summary>
    /// BoundingClientRect is nested in the generic DataGrid, so each item type needs its own setup.
    /// Matching any arguments answers every measurement call, and returning the handler lets a test
    /// change the width later.
    /// </summary>
    private JSRuntimeInvocationHandler<DataGrid<TItem>.BoundingClientRect> GridWidth<TItem>(double width)
    {
        var handler = JSInterop.Setup<DataGrid<TItem>.BoundingClientRect>("MyDOMGetBoundingClientRect", _ => true);
        handler.SetResult(new() { Width = width });
        return handler;
    }

    [Fact]
    public void DataGridShowsHeadersRowsAndEqualCellWidths()
    {
        // The test expects two columns in a grid reported as 411 pixels wide to give each cell
        // 200px, as the last assertion checks.
        GridWidth<Person>(411);
        var cut = Render<DataGrid<Person>>(p => p
            .Add(c => c.Data, [new("Ada", "first"), new("Bob", null)])
            .Add(c => c.Label, "People"));

        Assert.Equal("People", cut.Find(".grid-label").TextContent);
        Assert.Equal(["First Name", "Notes"], cut.FindAll(".grid-header-item").Select(e => e.TextContent));
        // Cells run row by row, and the null Notes of the second row renders as empty text.
        Assert.Equal(["Ada", "first", "Bob", ""], cut.FindAll(".grid-cell").Select(e => e.TextContent));
        Assert.All(cut.FindAll(".grid-cell"), e => Assert.Equal("width: 200px", e.GetAttribute("style")));
    }

    /// <summary>
    /// The cases cover splitting camel case, turning underscores into spaces with title case, and
    /// keeping an acronym whole before the next capitalised word.
    /// </summary>
    [Theory]
    [InlineData("FirstName", "First Name")]
    [InlineData("first_name", "First Name")]
    [InlineData("HTMLCode", "HTML Code")]
    public void FormatHeadersSpacesAndTitleCases(string name, string expected)
    {
        Assert.Equal(expected, new DataGrid<Person>().FormatHeaders(name));
    }

    [Fact]
    public async Task DataGridOfTypeWithoutPropertiesShowsOneColumnNamedAfterType()
    {
        GridWidth<int>(211);
        // A server circuit ends on any exception that the renderer's dispatcher reports here.
        object? unhandled = null;
        // The dispatcher's UnhandledException event is not public, so the test subscribes through
        // reflection to catch anything that the first render of a grid without Data raises.
        typeof(Dispatcher).GetEvent("UnhandledException", BindingFlags.Instance | BindingFlags.NonPublic)!.AddMethod!
            .Invoke(Renderer.Dispatcher, [new UnhandledExceptionEventHandler((_, e) => unhandled = e.ExceptionObject)]);
        var cut = Render<DataGrid<int>>();
        await cut.InvokeAsync(() => { });
        Assert.Null(unhandled);

        // Int32 has no public instance properties, so the grid shows one column headed by the full
        // type name and cells holding each item's text.
        cut.Render(p => p.Add(c => c.Data, [1, 2]));
        Assert.Equal("System.Int32", cut.Find(".grid-header-item").TextContent);
        Assert.Equal(["1", "2"], cut.FindAll(".grid-cell").Select(e => e.TextContent));
    }

    [Fact]
    public async Task DataGridResizesCellsWhenContainerResizesAndStopsObservingOnDispose()
    {
        var width = GridWidth<Person>(411);
        var cut = Render<DataGrid<Person>>(p => p.Add(c => c.Data, [new("Ada", "first")]));
        // The observe call gets the task's DotNetObjectReference as its first argument; reading it
        // back lets the test call OnResize in place of the browser.
        var task = (DotNetObjectReference<ResizeTask>)JSInterop.Invocations["BlazorObservers.observe"].Single().Arguments[0]!;

        // After widening to 811 and firing OnResize on the renderer's dispatcher, the grid should
        // measure again and give each of its two columns 400px.
        width.SetResult(new() { Width = 811 });
        await cut.InvokeAsync(() => task.Value.OnResize([]));
        Assert.Equal("width: 400px", cut.Find(".grid-cell").GetAttribute("style"));

        // Disposing the grid should deregister the observer, which calls disconnect on the JS
        // observer exactly once.
        await DisposeComponentsAsync();
        Assert.Single(JSInterop.Invocations["disconnect"]);
    }

    /// <summary>
    /// Answers the dropdown's measurement with a box whose bottom, left and width become the menu's
    /// top, left and width. It also binds Value, starting at l.
    /// </summary>
    private IRenderedComponent<Dropdown> RenderDropdown(Action<string?> changed)
    {
        JSInterop.Setup<Dropdown.BoundingClientRect>("MyDOMGetBoundingClientRect", _ => true)
            .SetResult(new() { Bottom = 30, Left = 5, Width = 100 });
        return Render<Dropdown>(p => p
            .Bind(c => c.Value, "l", changed)
            .Add(c => c.Options, DropdownOptions)
            .Add(c => c.Label, "Theme")
            .Add(c => c.Required, true));
    }

    [Fact]
    public void DropdownOpensBelowItsBoxOnClickAndPicksAnOption()
    {
        string? value = null;
        var cut = RenderDropdown(v => value = v);
        Assert.Equal("required", cut.Find("label").ClassName);
        Assert.Contains("hidden", cut.Find(".dropdown-menu").ClassName);

        // A click opens the menu, shown by the up arrow and by a style built from the measured
        // box.
        cut.Find(".dropdown").Click();
        Assert.Equal("▲", cut.Find(".arrow").TextContent.Trim());
        Assert.Equal("top: 30px; left: 5px; width: 100px", cut.Find(".dropdown-menu").GetAttribute("style"));
        // The option whose value matches the bound l is marked selected.
        Assert.Equal("Light", cut.Find(".dropdown-item.selected").TextContent);

        // Picking the second option reports d through the binding and closes the menu again.
        cut.FindAll(".dropdown-item")[1].Click();
        Assert.Equal("d", value);
        Assert.Contains("hidden", cut.Find(".dropdown-menu").ClassName);
    }

    [Fact]
    public void DropdownOpensAndPicksWithEnter()
    {
        string? value = null;
        var cut = RenderDropdown(v => value = v);

        // Enter opens the menu from the box, and NumpadEnter picks an item, so both keys count as
        // activating.
        cut.Find(".dropdown").KeyDown(new KeyboardEventArgs { Code = "Enter" });
        Assert.Contains("visible", cut.Find(".dropdown-menu").ClassName);
        cut.FindAll(".dropdown-item")[1].KeyDown(new KeyboardEventArgs { Code = "NumpadEnter" });
        Assert.Equal("d", value);
        Assert.Contains("hidden", cut.Find(".dropdown-menu").ClassName);
    }

    [Fact]
    public void RadioGroupSelectsOnClickAndEnter()
    {
        string? value = null;
        var cut = Render<RadioGroup>(p => p
            .Bind(c => c.Value, "10", v => value = v)
            .Add(c => c.Options, RadioOptions)
            .Add(c => c.Inline, true));
        // Inline lays the options out in a row.
        Assert.Contains("flex-direction: row", cut.Find(".radio-group").GetAttribute("style"));
        // The selected item draws two circle elements and an unselected item one, so the count
        // shows which option is checked.
        Assert.Equal(2, cut.FindAll(".radio-item")[0].QuerySelectorAll("circle").Length);

        cut.FindAll(".radio-item")[1].Click();
        Assert.Equal("25", value);
        Assert.Equal(2, cut.FindAll(".radio-item")[1].QuerySelectorAll("circle").Length);
        Assert.Single(cut.FindAll(".radio-item")[0].QuerySelectorAll("circle"));

        // Enter on the first item selects it again, reporting 10.
        cut.FindAll(".radio-item")[0].KeyDown(new KeyboardEventArgs { Code = "Enter" });
        Assert.Equal("10", value);
    }

    [Fact]
    public void TextFieldBindsEveryKeystrokeWithTypeAutocompleteAndRequired()
    {
        string? value = null;
        var cut = Render<TextField>(p => p
            .Bind(c => c.Value, "", v => value = v)
            .Add(c => c.Type, InputType.Password)
            .Add(c => c.Required, true));
        var input = cut.Find("input");
        // The enum name goes into the type attribute as written, and autocomplete is off unless
        // turned on.
        Assert.Equal("Password", input.GetAttribute("type"));
        Assert.Equal("off", input.GetAttribute("autocomplete"));
        Assert.True(input.HasAttribute("required"));

        // Input raises the input event, so the binding updates on each keystroke rather than on
        // change.
        input.Input("Ad");
        Assert.Equal("Ad", value);

        cut.Render(p => p.Add(c => c.Autocomplete, true));
        Assert.Equal("on", cut.Find("input").GetAttribute("autocomplete"));
    }

    [Fact]
    public void TextAreaBindsOnChangeWithSizeAndResizeStyle()
    {
        string? value = null;
        var cut = Render<TextArea>(p => p
            .Bind(c => c.Value, "", v => value = v)
            .Add(c => c.Width, "300px")
            .Add(c => c.Height, "80px")
            .Add(c => c.Resizable, false)
            .Add(c => c.Style, "color: red;"));
        // The style puts resize first, then width and height, with the caller's Style appended
        // last.
        Assert.Equal("resize: none; width: 300px; height: 80px; color: red;", cut.Find("textarea").GetAttribute("style"));

        // Change fires the change event, the one the text area's binding follows.
        cut.Find("textarea").Change("notes");
        Assert.Equal("notes", value);
    }

    [Fact]
    public void PrimaryButtonClickCallsCallbackAndShowsIcon()
    {
        int clicks = 0;
        var cut = Render<PrimaryButton>(p => p
            .Add(c => c.Text, "Add")
            .Add(c => c.IconName, "plus")
            .Add(c => c.OnClickCallback, () => clicks++));
        // IconName becomes a Font Awesome solid icon class on an i element.
        Assert.NotNull(cut.Find("i.fa-solid.fa-plus"));

        cut.Find("button").Click();
        Assert.Equal(1, clicks);

        // Rendering again with Disabled adds the disabled attribute to the button.
        cut.Render(p => p.Add(c => c.Disabled, true));
        Assert.True(cut.Find("button").HasAttribute("disabled"));
    }

    [Fact]
    public void ProgressBarFillsToPercentAndStopsAtHundred()
    {
        var cut = Render<ProgressBar>(p => p.Add(c => c.Percent, 40).Add(c => c.Label, "Progress"));
        // The title and the fill width both come from Percent.
        Assert.Equal("40%", cut.Find(".GrayPercentBar").GetAttribute("title"));
        Assert.Equal("width: 40%", cut.Find(".FillBar").GetAttribute("style"));

        // Percent above 100 is capped, so 120 shows as 100%.
        cut.Render(p => p.Add(c => c.Percent, 120));
        Assert.Equal("100%", cut.Find(".GrayPercentBar").GetAttribute("title"));
    }

    [Fact]
    public void InterfacePanelShowsHeaderWithIconOverContent()
    {
        var cut = Render<InterfacePanel>(p => p
            .Add(c => c.Header, "Entry")
            .Add(c => c.IconName, "pen")
            .AddChildContent("<p>body</p>"));
        Assert.Equal("Entry", cut.Find(".PanelHeader").TextContent.Trim());
        Assert.NotNull(cut.Find(".PanelHeader i.fa-pen"));
        Assert.Equal("body", cut.Find(".PanelBody p").TextContent);
    }

    [Fact]
    public void ErrorMessageReadsError()
    {
        var cut = Render<ErrorMessage>(p => p.Add(c => c.ErrorText, "Name is required"));
        // The box puts Error: in front of the message.
        Assert.Equal("Error: Name is required", cut.Find(".error-box").TextContent.Trim());
    }

    [Fact]
    public void ThemeControllerWrapsContentInThemeClass()
    {
        var cut = Render<ThemeController>(p => p
            .Add(c => c.Theme, ThemeController.Themes.Dark)
            .AddChildContent("<p>inside</p>"));
        // The theme's enum name becomes the class of the div that wraps the child content.
        Assert.Equal("inside", cut.Find("div.Dark > p").TextContent);
    }
}
