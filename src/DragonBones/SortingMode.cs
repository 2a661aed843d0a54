/*
 * Two sorting choices, by Z or by order, numbered 0 and 1.
 */
namespace DragonBones
{
    public enum SortingMode
    {
        SortByZ = 0,
        SortByOrder = 1
    }
}
