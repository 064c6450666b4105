// Stand-in for EasyStorage (an outside XNA library no registry serves): a device that holds saved files.
namespace EasyStorage
{
    public interface ISaveDevice
    {
        bool IsReady { get; }
        bool FileExists(string containerName, string fileName);
        void Load(string containerName, string fileName, FileAction loadAction);
    }
}
