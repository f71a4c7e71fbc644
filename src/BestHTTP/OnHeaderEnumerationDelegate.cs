namespace BestHTTP
{
    /// <summary>
    /// Callback to enumerate over the headers.
    /// </summary>
    public delegate void OnHeaderEnumerationDelegate(string header, System.Collections.Generic.List<string> values);
}
