/*
 * Mutable settings for the selected animation, on/off flags, timing, color shift and grid size,
 * with defaults from property initializers.
 */
namespace Blipmap.Feature;

public class AppState
{
    public string SelectedAnimationId { get; set; } = "Lights";
    public bool IsActive {get; set;} = true;
    public bool IsAnimationActive {get; set;} = true;
    /// <summary>
    /// Brightness, Bpm and Delay have no initializer, so they start at zero.
    /// </summary>
    public int Brightness { get; set; }
    public int Framerate { get; set; } = 5;
    public int Bpm { get; set; }
    public int Delay { get; set; }
    public double ColorShiftRate { get; set; } = 0.5;
    public int Rows { get; set; } = 5;
    public int Columns { get; set; } = 5;

}
