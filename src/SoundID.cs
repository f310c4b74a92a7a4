/// <summary>
/// The sounds that BassAudioManager plays, by their index in its clip array. The paddle and wall
/// sounds are numbered 5 to 8.
/// </summary>
public enum SoundID
    {
        SongFail
    }
