// Stand-in for EasyStorage (an outside XNA library no registry serves): a save device that also writes files.
namespace EasyStorage
{
    public interface IAsyncSaveDevice : ISaveDevice
    {
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
    }
}
