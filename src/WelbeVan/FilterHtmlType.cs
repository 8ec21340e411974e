/*
 * Lists three HTML filter targets, Head, Header and Body, implicitly numbered 0 to 2.
 */
namespace WelbeVan
{
    public enum FilterHtmlType
    {
        Head,
        Header,
        Body
    }
}
