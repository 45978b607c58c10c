namespace DCS_100.Model
{
    /// <summary>
    /// Which text the music file name shows: no USB disk, disk present, recording.
    /// </summary>
    public enum UIStringTag
    {
        MUSIC_ND,
        MUSIC_GD,
        MUSIC_REC
    }
}
