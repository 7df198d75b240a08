/*
 * Builds a folder list from the subfolders of DatabaseLinks.Content.LocalPath, with one node per
 * subfolder holding its matching database files. Each FolderRootNode reads its folder once, when
 * it is constructed, so files added later do not appear. Clicking a folder raises the shared
 * selection-changed event with its first file node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DatabaseInterface.Default
{
  public class NNSystemFolderCollection : List<FolderRootNode>
  {
    public NNSystemFolderCollection()
    {
      foreach (var item in Directory.GetDirectories(DatabaseLinks.Content.LocalPath))
      {
        this.Add(new FolderRootNode(item));
      }
    }
  }

  public class FolderRootNode : NNViewModel.ViewModel
  {
    public FolderRootNode(string folder)
    {
      this.Folder = folder;
      this.Items = new ObservableCollection<FileRootNode>();
      // A file is listed only if its full path contains both ".sdf" and "Default",
      // case-sensitively. The test runs on the whole path, so a folder name can also satisfy it.
      foreach (var file in Directory.GetFiles(this.Folder).Where(x => x.Contains(".sdf")))
      {
        if (file.Contains("Default"))
          this.Items.Add(new FileRootNode(this.Name, file));
      }
      this.ClickCommand = new NNViewModel.Command(this.ClickCommandExecute);
      this.DoubleClickCommand = new NNViewModel.Command(this.DoubleClickCommandExecute);
    }

    public NNViewModel.Command ClickCommand { get; set; }
    public void ClickCommandExecute(object parameter)
    {
      // First() throws InvalidOperationException when the folder held no matching file.
      NNViewModel.PropertyCollection.FireSelectionChanged(this.Items.First());
    }

    public NNViewModel.Command DoubleClickCommand { get; set; }
    public void DoubleClickCommandExecute(object parameter)
    {

    }

    public string Name
    {
      get { return Path.GetFileName(this.Folder); }
    }

    public string Folder { get; }

    public ObservableCollection<FileRootNode> Items { get; set; }

  }

}
