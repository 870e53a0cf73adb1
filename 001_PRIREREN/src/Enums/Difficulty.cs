/*
 * Three difficulty levels whose integer values rise from Easy to Hard.
 */
namespace PRIREREN.Enums
{
    public enum Difficulty
    {
        Easy,
        Medium,
        Hard
    }
}
