/*
 * Seven region kinds; None is last (6), so default(RegionType) is Sea, not None.
 */
namespace PRIREREN.Enums
{
    public enum RegionType
    {
        Sea,
        City,
        VDLM,
        Search,
        Monster,
        Capital,
        None
    }
}
