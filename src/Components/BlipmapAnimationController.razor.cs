/*
 * Pushes animation settings from the injected AppState into a JavaScript module that is imported
 * once, after the first render. Each setter reads one AppState value, passes it to the matching
 * module function and returns that function's string reply, or null while the module is not yet
 * loaded. HandleSave runs all three setters, and disposal releases the module reference.
 */
using Blipmap.Feature;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Blipmap.Components;

public partial class BlipmapAnimationController : ComponentBase, IAsyncDisposable
{
    [Inject]
    protected AppState _appState { get; set; } = null!;

    [Inject]
    private IJSRuntime JS { get; set; } = null!;
    /// <summary>
    /// Stays null until the first-render import finishes, which is why every setter checks it
    /// before calling into JavaScript.
    /// </summary>
    private IJSObjectReference? blipmapVisualizerJsModule;
    private string? result;

    async ValueTask IAsyncDisposable.DisposeAsync()
    {
        if (blipmapVisualizerJsModule is not null)
        {
            await blipmapVisualizerJsModule.DisposeAsync();
        }
    }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Guarded by firstRender, so the module is imported once per component instance rather
            // than on every re-render.
            blipmapVisualizerJsModule = await JS.InvokeAsync<IJSObjectReference>("import", "./js/BlipmapVisualizerJs.js");
        }
    }

    public async ValueTask<string?> SetFramerate()
    {
        return blipmapVisualizerJsModule is null ? null : await blipmapVisualizerJsModule.InvokeAsync<string>("setFramerate", _appState.Framerate);
    }

    public async ValueTask<string?> SetAnimationActive()
    {
        return blipmapVisualizerJsModule is null ? null : await blipmapVisualizerJsModule.InvokeAsync<string>("setAnimationActive", _appState.IsAnimationActive);
    }

    public async ValueTask<string?> SetColorShiftRate()
    {
        return blipmapVisualizerJsModule is null ? null : await blipmapVisualizerJsModule.InvokeAsync<string>("setColorShiftRate", _appState.ColorShiftRate);
    }

    /// <summary>
    /// Each setter is awaited in turn, so the module receives the framerate, then the active flag,
    /// then the color shift rate.
    /// </summary>
    private async void HandleSave()
    {
        await SetFramerate();
        await SetAnimationActive();
        await SetColorShiftRate();
    }
}
