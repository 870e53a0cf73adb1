namespace PRIREREN.Enums
{
    /// <summary>
    /// Ids of strategic events (the first column of the events table) that scenarios name, e.g.
    /// to forbid drawing them with a StrategicEventPullingEvent restrictor. Conversion is event 42
    /// of StrategicEvent.ApplyIfPossible; the others are events that StrategicEvent does not
    /// handle, so forbidding them changes nothing until the events table and the code give them
    /// an effect.
    /// </summary>
    public enum BoardEventID
    {
        EID_TAXATION = 41,
        EID_CONVERSION = 42,
        EID_PROPAGANDA = 44,
        EID_INPUT_MANIPULATION = 45
    }
}
