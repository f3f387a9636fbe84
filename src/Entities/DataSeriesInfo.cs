namespace HTControlViewer.Entities
{
    /// <summary>
    /// Named by MainViewModel's using lines; nothing uses it yet.
    /// </summary>
    class DataSeriesInfo
    {
    }
}
