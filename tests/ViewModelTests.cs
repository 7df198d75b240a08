/*
 * Tests WindowViewModel through the Probe subclass, whose overrides record every notification,
 * with the value read at that moment, and every apply call. Both property forms must use one
 * store, apply must run only when ApplyData is set, and key checks must fail.
 */
using System.Collections.Generic;
using DatabaseInterface.Views;
using NNViewModel;
using Xunit;

namespace Tests
{
    public class ViewModelTests
    {
        class Probe : WindowViewModel
        {
            public readonly List<string> Notified = new List<string>();
            public readonly List<object> Applied = new List<object>();
            public string Name { get => Getstring(); set => SetValue(value); }
            public string Other { get => GetValue<string>("Other"); set => SetValue("Other", value); }
            /// <summary>
            /// Reads the value while the notification is raised, so the recorded entry shows
            /// whether the value was already stored.
            /// </summary>
            protected override void NotifyPropertyChanged(string info)
            {
                base.NotifyPropertyChanged(info);
                Notified.Add(info + "=" + Getstring(info));
            }
            protected override void ApplyExecute(object parameter) { Applied.Add(parameter); base.ApplyExecute(parameter); }
            public bool CheckKey() => AppKeyValid();
        }

        [Fact]
        public void BothSetValueFormsShareOneStoreAndNotifyAfterStoringOnlyOnAChange()
        {
            var vm = new Probe { Name = "a" };
            vm.Other = "b";
            // Setting the same value again raises no notification, so only two entries are
            // recorded.
            vm.Name = "a";
            Assert.Equal(new[] { "Name=a", "Other=b" }, vm.Notified);
            Assert.Equal("b", vm.Other);
            Assert.True(vm.HasPropertyChanged);
        }

        [Fact]
        public void CloseAppliesOnlyWhenApplyIsAllowedAndNeedsNoWindow()
        {
            var vm = new Probe();
            vm.CloseExecute(null);
            Assert.Empty(vm.Applied);
            vm.ApplyData = true;
            vm.CloseExecute(null);
            // CloseExecute passes the string "CloseExecute" to ApplyExecute, then clears
            // ApplyData.
            Assert.Equal(new object[] { "CloseExecute" }, vm.Applied);
            Assert.False(vm.ApplyData);
        }

        [Fact]
        public void TheApplicationKeyIsRefusedAndNoKeyIsIssued()
        {
            var vm = new Probe { AppCode = "PC1", AppKey = "any key" };
            Assert.False(vm.CheckKey());
            vm.CreateKey();
            // CreateKey leaves AppKey null.
            Assert.Null(vm.AppKey);
        }
    }
}
