/*
 * Contract for saveable objects: GetData returns their state, and SetData restores it from a
 * string.
 */
namespace AFramework
{
    public interface ISaveData
    {
        object GetData();

        void SetData(string data);

        void RegisterSaveData();
    }
}
