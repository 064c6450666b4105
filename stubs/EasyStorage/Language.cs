// Stand-in for EasyStorage (an outside XNA library no registry serves): the languages of its prompts.
namespace EasyStorage
{
    public enum Language
    {
        English
    }
}
