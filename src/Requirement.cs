/// <summary>
/// One entry of CheckRequirement's list; nothing in the project reads its contents.
/// </summary>
public struct Requirement
{
}
