/*
 * Three slider kinds, numbered 0 to 2 in declaration order.
 */
namespace UIResources.Enums
{
    public enum SliderTypeEnum
    {
        Indicator, 
        Borderline, 
        Text 
    }
}
