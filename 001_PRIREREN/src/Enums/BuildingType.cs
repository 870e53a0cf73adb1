/*
 * Five building kinds as enum constants, numbered from zero upward.
 */
namespace PRIREREN.Enums
{
    public enum BuildingType
    {
        Caserne,
        Ecurie,
        Fort,
        Temple,
        Tir
    }
}
