/*
 * Contract for a search result tree node: name, change flag, person details and view.
 */
using SelnoNor.Profile.Common;
using System.Windows.Controls;

namespace DrasaRo.Search
{    
    public interface ISearchTreeNode
    {
        bool IsChanged { get; set; }
        string Name { get; set; }
        IPersonName Person { get; }
        ContentControl View { get; }
    }
}
