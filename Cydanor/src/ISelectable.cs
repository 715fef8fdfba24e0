/*
 * Item with a settable selected flag, read by the calendar controls.
 */
namespace Cydanor
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
