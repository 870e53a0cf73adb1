/*
 * Languages carry fixed integer codes, so casting to int yields these numbers, not 0 to 3.
 */
namespace PRIREREN.Enums
{
    public enum LocaleID : int
    {
        English = 1033,
        French = 1036,
        German = 1031,
        Russian = 1038
    };
}
