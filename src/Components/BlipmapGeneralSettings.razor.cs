/*
 * Sends general visualizer settings, the active flag and the grid dimensions, from the injected
 * AppState to the same JavaScript module. The module is imported after the first render and
 * disposed with the component. Each handler forwards one setting, and each setter returns null
 * while the module is not yet loaded.
 */
using Blipmap.Feature;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Blipmap.Components;

public partial class BlipmapGeneralSettings : ComponentBase, IAsyncDisposable
{
    [Inject]
    protected AppState _appState { get; set; } = null!;

    [Inject]
    private IJSRuntime JS { get; set; } = null!;

    private IJSObjectReference? blipmapVisualizerJsModule;
    private string? result;

    /// <summary>
    /// Skips disposal when the import never finished.
    /// </summary>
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
            blipmapVisualizerJsModule = await JS.InvokeAsync<IJSObjectReference>("import", "./js/BlipmapVisualizerJs.js");
        }
    }

    public async ValueTask<string?> SetActive()
    {
        return blipmapVisualizerJsModule is null ? null : await blipmapVisualizerJsModule.InvokeAsync<string>("setActive", _appState.IsActive);
    }

    public async ValueTask<string?> SetGridSize()
    {
        // Rows and columns travel as one anonymous object serialized to JSON, e.g. 10 rows and 20
        // columns arrive as {"rows":10,"cols":20}.
        return blipmapVisualizerJsModule is null ? null : await blipmapVisualizerJsModule.InvokeAsync<string>("setGridSize", new{ rows = _appState.Rows, cols = _appState.Columns});
    }

    private async void HandleGridConfigSave()
    {
        await SetGridSize();
    }

    private async void HandleSaveActive()
    {
        await SetActive();
    }
}
