/*
 * Three graphics quality levels whose integer values rise from Low to High.
 */
namespace PRIREREN.Enums
{
    public enum GraphicsQuality
    {
        Low,
        Medium,
        High
    }
}
