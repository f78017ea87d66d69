// Stand-in for Plugin.XamarinFormsIconFont. Our code only imports the namespace
// Plugin.XamarinFormsIconFont.Abstractions (its icon fonts are our own IconFontBase), so the
// namespace is all this assembly gives; the internal type below only makes the namespace exist.
namespace Plugin.XamarinFormsIconFont.Abstractions
{
    internal static class NamespaceMarker
    {
    }
}
