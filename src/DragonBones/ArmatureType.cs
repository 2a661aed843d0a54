/*
 * Armature kinds, with None at -1 so real kinds start at zero.
 */
namespace DragonBones
{
    public enum ArmatureType
    {
        None = -1,
        Armature = 0,
        MovieClip = 1,
        Stage = 2
    }
}
