/*
 * Template categories, with All as the zero default value.
 */
namespace TelleBex.Enums
{
    internal enum TemplateType
    {
        All,
        Project,
        Item,
        Other
    }
}
