/*
 * Hosts the component library as an interactive server app, with one resize observer service per
 * circuit and static web assets served.
 */
using BlazorObservers.ObserverLibrary.Services;
using RALBEDEX.Example;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddScoped<ResizeObserverService>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
