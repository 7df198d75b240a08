/*
 * Contract for a course syllabus tree node exposing the syllabus, its reference and title, a name,
 * change flag, backing view model, default view and views by name.
 */
using System.Windows.Controls;
using SelnoNor.Syllabus;
using DrasaRo.Syllabus.Controls;

namespace DrasaRo.Syllabus
{
    
    public interface ICourseSyllabusNode
    {
        CourseSyllabus Course { get; }
        CourseSyllabusViewModel DataContext { get; }
        bool IsChanged { get; set; }
        string Name { get; }
        string SyllabusRef { get; }
        string Title { get; }
        ContentControl View { get; }

        ContentControl GetView(string view);
    }
}
