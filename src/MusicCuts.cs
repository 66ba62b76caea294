/// <summary>
/// Node in a chain of music cuts, each holding a cut id and beat.
/// </summary>
public class MusicCuts
{
    public string id;
    public int beat;
    public MusicCuts nextMusicCuts;

    public MusicCuts(string id, int beat)
    {
        this.id = id;
        this.beat = beat;
    }
}
