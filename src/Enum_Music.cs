/// <summary>
/// Music identifiers; only the none value is defined.
/// </summary>
public enum Enum_Music
{
    none,
}
