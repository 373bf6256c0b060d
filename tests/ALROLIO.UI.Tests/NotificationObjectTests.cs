using System.Collections.Generic;
using ALROLIO.Common;
using Xunit;

namespace ALROLIO.UI.Tests
{
    public class NotificationObjectTests
    {
        private class Model : NotificationObject
        {
            private string _name;

            public string Name
            {
                get { return _name; }
                set { SetProperty(ref _name, value); }
            }

            public bool SetName(string value)
            {
                return SetProperty(ref _name, value, () => Name);
            }
        }

        [Fact]
        public void SetProperty_RaisesPropertyChangedOnlyWhenTheValueChanges()
        {
            var model = new Model();
            var raised = new List<string>();
            model.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            model.Name = "a";
            model.Name = "a";
            Assert.False(model.SetName("a"));
            Assert.True(model.SetName("b"));

            Assert.Equal(new[] { "Name", "Name" }, raised);
            Assert.Equal("b", model.Name);
        }
    }
}
