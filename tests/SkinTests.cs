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
            DatabaseFactory.Model<SkinLayouts>();
            var again = new SkinLayouts(DatabaseFactory.ActiveContext);
            var names = again.GetItems().Select(x => x.Name).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { "AssesmentView", "ClassDescription" }, names);
            Assert.Equal("RendaRixLogo", again.Data.Single(x => x.Name == "AssesmentView").ImageItems.Single().Name);
        }

        [Fact]
        public void AScriptThatDoesNotCompileReportsItsErrorAndAGoodOneMakesItsViewModel()
        {
            var broken = new CScript(new[] { new CScriptItem("Broken", "public class Broken : NoSuchBase { }") });
            Assert.Null(broken.GetControl(null));
            Assert.Contains("NoSuchBase", broken.Error);

            School.Open(School.Local);
            var layout = DatabaseFactory.Model<SkinLayouts>().Data.Single(x => x.Name == "ClassDescription");
            var control = new MVVMControl(layout);
            control.Model.GetControl(null);
            Assert.Null(control.Model.Error);
            var allocated = new SelnoNor.ClassAllocation.AllocatedClass { Name = "Class A" };
            control.ViewModel.UpdateView(allocated);
            Assert.Same(allocated, control.ViewModel.GetType().GetProperty("Class").GetValue(control.ViewModel));
        }
    }
}
