namespace PRIREREN.Enums
{
    /// <summary>
    /// Key of a scenario's startup soundtrack (BoardDualAudioPlayer.StartPlaying): 0, the default
    /// of free-mode scenarios, lets the playing civilisation pick a random ambiance; a campaign
    /// scenario names its track, the Value of the pair indexing the western list.
    /// </summary>
    public enum SoundtrackType
    {
        IN_GAME_CAMPAIGN_SCENARIO = 1
    }
}
