using Xunit;

namespace SydeNex.Tests
{
    public class DataTreeTests
    {
        [Fact]
        public void MAVGroup_FollowsItsGroupsTriState_AndSetsThemAll()
        {
            // The groups hold no data items here: DataTreeData needs WPF's Brush, which these
            // tests cannot load. A group's own check still drives the top level's recount.
            var top = new DataTreeMAVGroup("top");
            var a = new DataTreeGroup("a");
            var b = new DataTreeGroup("b");
            top.Children.Add(a);
            top.Children.Add(b);

            a.IsSelected = true;
            Assert.Null(top.IsSelected);
            b.IsSelected = true;
            Assert.Equal(true, top.IsSelected);
            top.IsSelected = false;
            Assert.Equal(false, a.IsSelected);
            Assert.Equal(false, b.IsSelected);

            // A mixed group beside unchecked ones makes the top level mixed, whether it turns
            // mixed in place or is added so.
            a.IsSelected = null;
            Assert.Null(top.IsSelected);
            var other = new DataTreeMAVGroup("other");
            other.Children.Add(new DataTreeGroup("c"));
            other.Children.Add(a);
            Assert.Null(other.IsSelected);
        }
    }
}
