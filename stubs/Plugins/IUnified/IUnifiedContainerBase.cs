// Stand-in for the IUnified plugin's container base: the serialized object field that an
// IUnifiedContainer<T> keeps its interface value in.
namespace IUnifiedContainerBase
{
    [System.Serializable]
    public abstract class IUnifiedContainerBase
    {
        protected UnityEngine.Object ObjectField;
    }
}
