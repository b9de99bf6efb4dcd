/// <summary>
/// NewSoundManager only declares a field of this type.
/// </summary>
public class SoundHelper
{
}
