using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelneVel.SubForms;
using Xunit;

namespace SelneVel.Tests
{
    /// <summary>The lists editor behind the "Rute" button, with rows dragged by CustomListBox's own mouse handling.</summary>
    [Collection("program")]
    public class ListsEditTests
    {
        private static ListBox OpenEditor()
        {
            Db.Run(Db.Main, "DELETE FROM Lists");
            Db.Run(Db.Main, "INSERT INTO Lists (Id, Name, LineType, SortOrder) VALUES (1, 'G1', 1, 0), (2, 'a', 2, 1), (3, 'b', 2, 2), (4, 'c', 2, 3), (5, 'G2', 1, 4), (6, 'd', 2, 5)");
            Ui.CloseChildren();
            Ui.Do(() => Ui.Named<ToolStrip>("_mainToolStrip").Items["_btnRutes"].PerformClick());
            return Ui.Get(() => Ui.Find<ListBox>(Ui.Main.MdiChildren.OfType<ListsEdit>().Single()));
        }

        private static void Mouse(ListBox list, string handler, Point point)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
        }

        private static Point Row(ListBox list, int index)
        {
            Rectangle bounds = list.GetItemRectangle(index);
            return new Point(bounds.X + 5, bounds.Y + bounds.Height / 2);
        }

        /// <summary>
        /// Selects rows 1 and 2 (a, b), presses on row 1, moves the mouse through the points the
        /// function gives and releases it at the last, each step a message of its own; the rows
        /// must then be painted again.
        /// </summary>
        private static string Drag(ListBox list, System.Func<Point[]> moves)
        {
            Ui.Do(() =>
            {
                list.SetSelected(1, true);
                list.SetSelected(2, true);
                Mouse(list, "OnMouseUp", Row(list, 2));
            });
            Ui.Do(() => Mouse(list, "OnMouseDown", Row(list, 1)));
            Point[] points = Ui.Get(moves);
            foreach (Point point in points)
                Ui.Do(() => Mouse(list, "OnMouseMove", point));
            int drawn = 0;
            Ui.Do(() =>
            {
                Mouse(list, "OnMouseUp", points.Last());
                list.DrawItem += (s, e) => drawn++;
            });
            // Every row is painted again once the drag has ended, not left in its dragging look.
            Assert.True(Ui.Wait(() => drawn >= list.Items.Count));
            return (string)Db.Run(Db.Main, "SELECT GROUP_CONCAT(Name ORDER BY SortOrder) FROM Lists");
        }

        [Fact]
        public void SelectedRowsDraggedLowerLandThereAsOneBlockAndTheOrderIsSaved()
        {
            ListBox list = OpenEditor();
            Assert.Equal(new[] { "G1", "a", "b", "c", "G2", "d" }, Ui.Get(() => list.Items.Cast<object>().Select(i => i.ToString()).ToArray()));
            Assert.Equal("G1,c,a,b,G2,d", Drag(list, () => new[] { Row(list, 1), Row(list, 2) }));

            Ui.Do(() => Ui.Named<ToolStrip>("_mainToolStrip").Items["_btnRutes"].PerformClick());
            Assert.Single(Ui.Get(() => Ui.Main.MdiChildren.OfType<ListsEdit>().ToArray()));
        }

        [Fact]
        public void RowsDroppedBelowTheLastOrAboveTheFirstGoToTheEndOrTheStart()
        {
            ListBox list = OpenEditor();
            Assert.Equal("G1,c,G2,d,a,b", Drag(list, () => new[] { Row(list, 2), new Point(5, list.PreferredHeight + 20) }));
            Assert.Equal("c,G2,G1,d,a,b", Drag(list, () => new[] { Row(list, 2), Row(list, 0), new Point(5, -10) }));
        }

        [Fact]
        public void PressBelowTheRowsMovesNothingAndRowsSkippedUpwardCountLikeOne()
        {
            ListBox list = OpenEditor();
            Ui.Do(() =>
            {
                Mouse(list, "OnMouseDown", Row(list, 1));
                list.SetSelected(1, true);
                Mouse(list, "OnMouseUp", Row(list, 1));
                Point below = new Point(5, list.PreferredHeight + 20);
                Mouse(list, "OnMouseDown", below);
                Mouse(list, "OnMouseUp", below);
            });
            Assert.Equal(new[] { "G1", "a", "b", "c", "G2", "d" }, Ui.Get(() => list.Items.Cast<object>().Select(i => i.ToString()).ToArray()));
            // From d straight up to c lands where a row-by-row drag (d, G2, c) does: after c.
            Assert.Equal("G1,c,a,b,G2,d", Drag(list, () => new[] { Row(list, 3), Row(list, 1) }));
        }
    }
}
