// Stand-in for Unity's UI module (UnityEngine.UI): a file of the project names the namespace and uses none of it.
namespace UnityEngine.UI
{
    public static class Namespace { }
}
