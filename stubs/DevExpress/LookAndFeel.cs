// Stand-in for DevExpress LookAndFeel: the code imports the namespace only (skins and styles are not used).
namespace DevExpress.LookAndFeel
{
    /// <summary>Keeps the namespace present in the compiled assembly: the code imports it but uses none of its types.</summary>
    public static class NamespaceInfo { }
}
