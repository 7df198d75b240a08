using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DatabaseInterface;
using NNSkinEditor.DataTables;

namespace NNSkinEditor
{
    /// <summary>A picture a layout shows.</summary>
    public class SkinImage
    {
        public string Name { get; set; }
        public byte[] ImageBytes { get; set; }
    }

    /// <summary>One layout: its view as a WPF script, its view model as a C# script, and its picture.</summary>
    public class SkinLayout : IDataRow
    {
        [Description("PRIMARY KEY"), DisplayName("ID")]
        public int ID { get; set; } = -1;

        [DisplayName("Name")]
        public string Name { get; set; } = string.Empty;

        [DisplayName("WPF Script")]
        public string WpfScript { get; set; } = string.Empty;

        [DisplayName("C# Script")]
        public string CScript { get; set; } = string.Empty;

        [DisplayName("Image Name")]
        public string ImageName { get; set; } = string.Empty;

        [DisplayName("Image")]
        public byte[] ImageBytes { get; set; } = new byte[0];

        public List<SkinImage> ImageItems =>
            string.IsNullOrEmpty(ImageName) ? new List<SkinImage>() : new List<SkinImage> { new SkinImage { Name = ImageName, ImageBytes = ImageBytes } };

        /// <summary>The C# script as the editor's one item; an edit of the item is the layout's script.</summary>
        public CScriptItem[] CScriptItems => new[] { new CScriptItem(Name, CScript, x => CScript = x) };
    }

    /// <summary>
    /// The layouts table. The layouts the exam screens load by name are stored when missing.
    /// </summary>
    public class SkinLayouts : DatabaseModel<SkinLayout>
    {
        public SkinLayouts(IDatabaseContext db) : base("SkinLayouts", db)
        {
            foreach (var layout in DefaultSkins.Layouts.Where(x => !Data.Any(d => d.Name == x.Name)))
                SetItem(layout);
        }
    }
}
