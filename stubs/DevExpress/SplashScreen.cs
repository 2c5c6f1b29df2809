// Stand-in for DevExpress XtraSplashScreen: the code imports the namespace only.
namespace DevExpress.XtraSplashScreen
{
    /// <summary>Keeps the namespace present in the compiled assembly: the code imports it but uses none of its types.</summary>
    public static class NamespaceInfo { }
}
