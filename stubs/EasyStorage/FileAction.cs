// Stand-in for EasyStorage (an outside XNA library no registry serves): the action a save device runs on a file's stream.
using System.IO;

namespace EasyStorage
{
    public delegate void FileAction(Stream stream);
}
