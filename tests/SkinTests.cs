/*
 * Tests skin layouts and their C# scripts. The first Model<SkinLayouts>() call on a school stores
 * the layouts the exam screens load, and a second reader must see each of them once. A script tab
 * edit is what SetItem saves, and a failing script gives a null control and an error. A good
 * script gives a view model built at run time, which is reached through reflection. The exam sheet
 * test saves marks per subject through the static MVVMControl that every AssesmentSheetTreeNode
 * shares. The last test checks that building a PropertyItem leaves number values unchanged.
 */
using System.Linq;
using DatabaseInterface;
using NNSkinEditor;
using NNSkinEditor.DataTables;
using NNSkinEditor.Script;
using Xunit;

namespace Tests
{
    public class SkinTests
    {
        [Fact]
        public void TheLayoutsTheExamScreensLoadAreStoredOnce()
        {
            School.Open(School.Local);
            // This first call stores the layouts. A second SkinLayouts on the same context must
            // then read exactly two names, not copies.
            DatabaseFactory.Model<SkinLayouts>();
            var again = new SkinLayouts(DatabaseFactory.ActiveContext);
            var names = again.GetItems().Select(x => x.Name).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { "AssesmentView", "ClassDescription" }, names);
            Assert.Equal("RendaRixLogo", again.Data.Single(x => x.Name == "AssesmentView").ImageItems.Single().Name);

            // An edit in the editor's C# tab is what Save stores, built or not.
            var node = new NNSkinEditor.Editor.ScriptTreeNode(again.Data.Single(x => x.Name == "ClassDescription"));
            node.Tabs.Single().Text = "public class Edited : SkinViewModel { }";
            again.SetItem(node.SkinLayout);
            Assert.Equal("public class Edited : SkinViewModel { }", new SkinLayouts(DatabaseFactory.ActiveContext).Data.Single(x => x.Name == "ClassDescription").CScript);
        }

        [Fact]
        public void AScriptThatDoesNotCompileReportsItsErrorAndAGoodOneMakesItsViewModel()
        {
            var broken = new CScript(new[] { new CScriptItem("Broken", "public class Broken : NoSuchBase { }") });
            // A script that fails to compile gives no control, and Error names the unknown base
            // type.
            Assert.Null(broken.GetControl(null));
            Assert.Contains("NoSuchBase", broken.Error);

            School.Open(School.Local);
            var layout = DatabaseFactory.Model<SkinLayouts>().Data.Single(x => x.Name == "ClassDescription");
            var control = new MVVMControl(layout);
            // GetControl compiles the layout's script. Error stays null for this layout.
            control.Model.GetControl(null);
            Assert.Null(control.Model.Error);
            var allocated = new SelnoNor.ClassAllocation.AllocatedClass { Name = "Class A" };
            control.ViewModel.UpdateView(allocated);
            // The view model type exists only after compiling, so its Class property is read by
            // reflection. UpdateView puts the given class object there itself.
            Assert.Same(allocated, control.ViewModel.GetType().GetProperty("Class").GetValue(control.ViewModel));
        }
        [Fact]
        public void EachSubjectsMarksAreSavedOnceAgainstTheirOwnSheets()
        {
            School.Open(School.Local);
            var year = "2024 - 2025";
            var exam = new SelnoNor.Calendar.AcademicDates { AcademicYearRef = year, StartDate = new System.DateTime(2025, 1, 6), EndDate = new System.DateTime(2025, 1, 10) };
            var allocated = new SelnoNor.ClassAllocation.AllocatedClass { ClassRef = "ClREF00001", Name = "Class A", AcademicYear = year };
            var people = DatabaseFactory.Model<SelnoNor.Profile.AllocatePersonClasses>();
            people.SetItem(new SelnoNor.Profile.AllocatedStudent("ClREF00001", "StREF00001", year) { Name = "Amina" });
            people.SetItem(new SelnoNor.Profile.AllocatedStudent("ClREF00001", "StREF00002", year) { Name = "Bilal" });
            var sheets = DatabaseFactory.Model<SelnoNor.Exams.AssesmentSheets>();
            sheets.SetItem(new SelnoNor.Exams.AssesmentSheet { ClassRef = "ClREF00001", NameRef = "StREF00001", AcademicYear = year, AssesmentDate = new System.DateTime(2025, 1, 7), Topics = "Tajweed", Column1Value = 5 });
            var hifz = new SelnoNor.Exams.AssesmentSheet { ClassRef = "ClREF00001", NameRef = "StREF00001", AcademicYear = year, AssesmentDate = new System.DateTime(2025, 1, 8), Topics = "Hifz", Column1Value = 9 };
            sheets.SetItem(hifz);

            var layout = DatabaseFactory.Model<SkinLayouts>().Data.Single(x => x.Name == "AssesmentView");
            // Model is static: every AssesmentSheetTreeNode, including the empty one on the next
            // lines, works through this one control.
            DrasaRo.Examination.AssesmentSheetTreeNode.Model = new MVVMControl(layout);
            DrasaRo.Examination.AssesmentSheetTreeNode.Model.Model.GetControl(null);
            var node = new DrasaRo.Examination.AssesmentSheetTreeNode(exam, allocated, new SelnoNor.Syllabus.CourseObjectiveDetail { Subject = "Hifz" });
            var shown = new[] { new SelnoNor.Exams.AssesmentSheet { Topics = "Tajweed" } };
            // A node made with no arguments only pushes the given sheets into the shared view
            // model. Apply later leaves them on screen.
            new DrasaRo.Examination.AssesmentSheetTreeNode().UpdateView(shown);
            node.Apply();
            node.Apply();
            // The sheet on screen is still the one shown before Apply.
            var model = DrasaRo.Examination.AssesmentSheetTreeNode.Model.ViewModel;
            Assert.Same(shown[0], ((System.Collections.Generic.List<SelnoNor.Exams.AssesmentSheet>)model.GetType().GetProperty("Sheets").GetValue(model)).Single());

            var stored = sheets.GetItems().ToList();
            // Three sheets are the two stored before, plus one Hifz sheet for the second student.
            // It is made once even though Apply ran twice. The existing Hifz mark stays 9, and the
            // Tajweed sheet of another subject keeps 5.
            Assert.Equal(3, stored.Count);
            Assert.Equal(9, stored.Single(x => x.ID == hifz.ID).Column1Value);
            Assert.Equal(5, stored.Single(x => x.Topics == "Tajweed").Column1Value);
            Assert.Single(stored, x => x.NameRef == "StREF00002" && x.Topics == "Hifz");

            // Opening another year keeps the layout that holds the edits.
            DatabaseFactory.SelectedUser = new DatabaseInterface.Model.UserLoginDetail { AppCode = "Administrator" };
            DrasaRo.Examination.ClassExaminations.Reset();
            DrasaRo.Examination.ClassExaminations.Initialize(year);
            var shared = DrasaRo.Examination.AssesmentSheetTreeNode.Model;
            DrasaRo.Examination.ClassExaminations.Initialize("2025 - 2026");
            // Initializing a second year reuses the same static Model and does not replace it.
            Assert.Same(shared, DrasaRo.Examination.AssesmentSheetTreeNode.Model);
        }

        /// <summary>
        /// A negative int, a fractional float and a nullable int with a value, so signs, decimal
        /// points and nullables are all present.
        /// </summary>
        class Numbers
        {
            public int Whole { get; set; } = -5;
            public float Part { get; set; } = 1.5f;
            public int? Maybe { get; set; } = 3;
        }

        [Fact]
        public void ThePropertyGridKeepsSignsPointsAndNullableNumbers()
        {
            var numbers = new Numbers();
            // Building a PropertyItem for each property must leave the object's values exactly as
            // they were.
            foreach (var property in typeof(Numbers).GetProperties())
                new PropertyItem(numbers, property);
            Assert.Equal((-5, 1.5f, (int?)3), (numbers.Whole, numbers.Part, numbers.Maybe));
        }
    }
}
