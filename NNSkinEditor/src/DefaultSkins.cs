/*
 * Supplies the built-in skin layouts. Each layout pairs a XAML view with a C# script that defines
 * its view model. The script is compiled at run time, so its usings name the program's assemblies,
 * and its class derives from SkinViewModel. The XAML binds to the properties that class declares.
 */
using System;

namespace NNSkinEditor
{
    /// <summary>
    /// The layouts the program ships, in their plainest working form; the logo is a blank picture.
    /// </summary>
    static class DefaultSkins
    {
        /// <summary>
        /// Put on each view's root element; without it the XAML elements belong to no namespace,
        /// and the WPF types cannot be resolved.
        /// </summary>
        const string Wpf = "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"";

        /// <summary>
        /// Decoded once, on the class's first use, and the same array is given to every layout that
        /// is read.
        /// </summary>
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        /// <summary>
        /// Each read builds new SkinLayout objects, so a caller may change one without touching
        /// later reads, though all of them share the one image array. The class description layout
        /// has no picture and shows Class.Name, CourseTitle and AcademicYear. Its script sets Class
        /// by an as-cast, so an item of any other type leaves Class null and the text blocks empty.
        /// </summary>
        public static SkinLayout[] Layouts => new[]
        {
            new SkinLayout
            {
                // The grid's bindings must match the script's Sheets and the members of each
                // AssesmentSheet: Name, Topics, Column1Value to Column4Value and Comment. WPF
                // leaves a mismatched binding empty instead of failing. The script turns an
                // AssesmentSheet array into the list and anything else into an empty list. It
                // reports a change whenever the list has rows, and its Save writes every row back
                // through the data model.
                Name = "AssesmentView",
                ImageName = "RendaRixLogo",
                ImageBytes = BlankPng,
                WpfScript = "<DockPanel " + Wpf + "><TextBlock DockPanel.Dock=\"Top\" Text=\"Assessment\" FontSize=\"20\"/>" +
                    "<DataGrid ItemsSource=\"{Binding Sheets}\" AutoGenerateColumns=\"False\"><DataGrid.Columns>" +
                    "<DataGridTextColumn Header=\"Name\" Binding=\"{Binding Name}\" IsReadOnly=\"True\"/>" +
                    "<DataGridTextColumn Header=\"Subject\" Binding=\"{Binding Topics}\" IsReadOnly=\"True\"/>" +
                    "<DataGridTextColumn Header=\"Mark 1\" Binding=\"{Binding Column1Value}\"/>" +
                    "<DataGridTextColumn Header=\"Mark 2\" Binding=\"{Binding Column2Value}\"/>" +
                    "<DataGridTextColumn Header=\"Mark 3\" Binding=\"{Binding Column3Value}\"/>" +
                    "<DataGridTextColumn Header=\"Mark 4\" Binding=\"{Binding Column4Value}\"/>" +
                    "<DataGridTextColumn Header=\"Comment\" Binding=\"{Binding Comment}\"/>" +
                    "</DataGrid.Columns></DataGrid></DockPanel>",
                CScript = @"using System.Collections.Generic;
using System.Linq;
using DatabaseInterface;
using NNSkinEditor;
using SelnoNor.Exams;

public class AssesmentViewModel : SkinViewModel
{
    public override void UpdateView<T>(T item)
    {
        Sheets = (item as AssesmentSheet[])?.ToList() ?? new List<AssesmentSheet>();
    }

    public List<AssesmentSheet> Sheets { get => GetValue<List<AssesmentSheet>>(); set => SetValue(value); }

    public override bool HasChanged => Sheets != null && Sheets.Count > 0;

    public override void Save()
    {
        foreach (var sheet in Sheets)
            DatabaseFactory.Model<AssesmentSheets>().SetItem(sheet);
    }
}",
            },
            new SkinLayout
            {
                Name = "ClassDescription",
                WpfScript = "<StackPanel " + Wpf + "><TextBlock Text=\"{Binding Class.Name}\" FontSize=\"20\"/>" +
                    "<TextBlock Text=\"{Binding Class.CourseTitle}\"/><TextBlock Text=\"{Binding Class.AcademicYear}\"/></StackPanel>",
                CScript = @"using NNSkinEditor;
using SelnoNor.ClassAllocation;

public class ClassDescriptionViewModel : SkinViewModel
{
    public override void UpdateView<T>(T item)
    {
        Class = item as AllocatedClass;
    }

    public AllocatedClass Class { get => GetValue<AllocatedClass>(); set => SetValue(value); }
}",
            },
        };
    }
}
