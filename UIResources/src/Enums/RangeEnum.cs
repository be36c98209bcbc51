/*
 * Three range states, numbered 0 to 2 in declaration order.
 */
namespace UIResources.Enums
{
    public enum RangeEnum
    {
        InRange,
        OutOfRange,
        NeerRange
    }
}
