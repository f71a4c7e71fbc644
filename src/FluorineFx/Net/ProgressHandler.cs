/*
 * Progress signature that reports a downloaded count against a total length, both as int.
 */
namespace FluorineFx.Net
{
    public delegate void ProgressHandler(object sender, int downloaded, int length);
}
