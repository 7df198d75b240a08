/*
 * Wraps default login entries in view-model nodes for a selectable list and marks the first node
 * as the selected item. Each DefaultDetailRootNode copies its entry's IsSelected flag into the
 * view-model value store and writes later changes back to the entry. While a node is the selected
 * item, its property changes raise the shared selection-changed event with that node.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DatabaseInterface.Default
{
  public class DefaultDetailCollection : List<DefaultDetailRootNode>
  {
    public DefaultDetailCollection(IEnumerable<DefaultLogin> defaultDetails)
    {
      foreach (var item in defaultDetails)
      {
        this.Add(new DefaultDetailRootNode(item));
      }
      // With no entries, nothing is marked selected.
      if (this.Count > 0)
        this.First().IsItemSelected = true;
    }
  }

  public class DefaultDetailRootNode : NNViewModel.ViewModel
  {
    public DefaultDetailRootNode(DefaultLogin defaultDetail)
    {
      this.Property = defaultDetail;
      // Seeds the value store that the IsSelected getter reads, so the node starts with the
      // entry's flag.
      this.SetValue("IsSelected", this.Property.IsSelected);
    }

    protected override void NotifyPropertyChanged(string info)
    {
      base.NotifyPropertyChanged(info);

      // A changed IsSelected is pushed back to the entry. When entry and node already agree, the
      // method returns early, so a notice that changes nothing does not raise the selection event.
      if (info == "IsSelected")
      {
        if (this.Property.IsSelected != this.IsSelected)
          this.Property.IsSelected = this.IsSelected;
        else
          return;

      }
      // A real IsSelected change and every other property change reach this point, but only the
      // node marked as the selected item raises the event.
      if (this.IsItemSelected)
      {
        NNViewModel.PropertyCollection.FireSelectionChanged(this);
      }

    }

    public string Name
    {
      get
      {
        // For example, ID 3 with source "db\Main.sdf" gives "3 Main.sdf", and an empty source
        // gives "3 not set".
        return string.IsNullOrEmpty(this.Property?.DataSource) ? $"{this.Property?.ID} not set" : $"{this.Property.ID} {System.IO.Path.GetFileName(this.Property.DataSource)}";
      }
    }
    public bool IsSelected
    {
      get { return this.GetValue<bool>("IsSelected"); }
      set { this.SetValue("IsSelected", value); }
    }
    public bool IsItemSelected
    {
      get { return this.GetValue<bool>("IsItemSelected"); }
      set { this.SetValue("IsItemSelected", value); }
    }
    public bool PropertyHasChanged { get; set; }
    public DefaultLogin Property { get; }
  }
}
