using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace DatabaseInterface.Default
{
  /// <summary>
  /// One node per subfolder of the local content path; throws if that path does not exist.
  /// </summary>
  public class NNSystemFolderCollection1 : List<FolderRootMode1>
  {
    public NNSystemFolderCollection1()
    {
      foreach (var item in Directory.GetDirectories(DatabaseLinks.Content.LocalPath))
      {
        this.Add(new FolderRootMode1(item));
      }
    }
  }

  public class FolderRootMode1 : NNViewModel.ViewModel
  {
    public FolderRootMode1(string folder)
    {
      this.Folder = folder;
      this.Items = new ObservableCollection<FileRootMode1>();
      // Keeps only files whose path contains both ".sdf" and "Default".
      foreach (var file in Directory.GetFiles(this.Folder).Where(x => x.Contains(".sdf")))
      {
        if (file.Contains("Default"))
          this.Items.Add(new FileRootMode1(this.Name, file));
      }
      this.ClickCommand = new NNViewModel.Command(this.ClickCommandExecute);
      this.DoubleClickCommand = new NNViewModel.Command(this.DoubleClickCommandExecute);
    }

    public NNViewModel.Command ClickCommand { get; set; }
    /// <summary>
    /// Throws when the folder has no matching files, since First() needs at least one item.
    /// </summary>
    public void ClickCommandExecute(object paraneter)
    {
      NNViewModel.PropertyCollection.FireSelectionChanged(this.Items.First());
    }

    public NNViewModel.Command DoubleClickCommand { get; set; }
    public void DoubleClickCommandExecute(object paraneter)
    {

    }

    public string Name
    {
      get { return Path.GetFileName(this.Folder); }
    }

    public string Folder { get; }

    public ObservableCollection<FileRootMode1> Items { get; set; }

  }

}
