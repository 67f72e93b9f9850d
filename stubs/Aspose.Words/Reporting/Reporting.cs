// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
namespace Aspose.Words.Reporting
{
    /// <summary>
    /// Callers still name this namespace in a using directive; the merge types are in
    /// Aspose.Words.MailMerging.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
