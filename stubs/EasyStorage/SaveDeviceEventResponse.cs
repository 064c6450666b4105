// Stand-in for EasyStorage (an outside XNA library no registry serves): how the game answers a save device event.
namespace EasyStorage
{
    public enum SaveDeviceEventResponse
    {
        Nothing,
        Force
    }
}
