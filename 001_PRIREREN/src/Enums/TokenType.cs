/*
 * Nineteen token kinds with default numbering, so Event0 is 8 and Search0 is 15; the Event and
 * Search variants sit in consecutive values.
 */
namespace PRIREREN.Enums
{
    public enum TokenType
    {
        CorpsACorps,
        Rapide,
        Distance,
        Mystique,
        Tactique,
        Personnage,
        Bateau,
        Bomb,
        Event0,
        Event1,
        Event2,
        Event3,
        Event4,
        Key,
        Monster,
        Search0,
        Search1,
        Search2,
        Search3
    }
}
