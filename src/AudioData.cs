/// <summary>
/// Bundles a music selection with a restart flag and a playback volume.
/// </summary>
public class AudioData
{
	public Enum_Music m_music;

	public bool m_restart;

	public float m_volume;

	public AudioData()
	{
		this.m_music = Enum_Music.none;
		this.m_restart = false;
		this.m_volume = 1f;
	}
}
