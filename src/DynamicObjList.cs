/// <summary>
/// A list that DynamicList refreshes once a frame, after every Update.
/// </summary>
public abstract class DynamicObjList
{
    public abstract void OnUpdate();
}
