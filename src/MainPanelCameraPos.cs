// ReSharper disable once CheckNamespace


public static class MainPanelCameraPos
{
    /// <summary>
    /// A static field, so the index is shared across the app and outlives any one panel.
    /// </summary>
    public static int defaultIndex;
}
