/*
 * Registers server-interactive Razor components, MudBlazor services and a scoped AppState, then
 * maps static assets and the App root component and runs.
 */
using Blipmap.Components;
using Blipmap.Feature;
using MudBlazor.Services;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
builder.Services.AddScoped<AppState>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
