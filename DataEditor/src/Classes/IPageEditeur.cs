/*
 * Contract for editor pages: a close notification and a title.
 */
namespace DataEditor.Classes
{
    public interface IPageEditeur
    {
        void Closed();
        string GetTitle();
    }
}
