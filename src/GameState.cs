/// <summary>
/// What the colouring screen is doing now; ColoringController routes taps, keys and buttons by it.
/// </summary>
public enum GameState
{
    COLORING,
    DIALOG_OPENED,
    SETTINGS_SCREEN_PRESENTED,
    COLORING_PAGES_BROWSER,
    COLOR_PICKER,
    PIPETTE_ENABLED,
    INFO_SCREEN_PRESENTED
}
