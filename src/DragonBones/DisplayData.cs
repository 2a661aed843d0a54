/*
 * Display and bounding-box kinds; both set None to -1, so the defined kinds count up from zero.
 */
namespace DragonBones
{
    /** @private */
    public enum DisplayType
    {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3,
        Path = 4
    }

    public enum BoundingBoxType
    {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2
    }
}
