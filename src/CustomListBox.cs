using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MobosPC.Common;

namespace SelneVel {
    // definira event za drop item-a
    internal class DropData : EventArgs {
        public List<ItemElement> elements  = new List<ItemElement>();
        public int droppedAfterIdx;
    }

    internal class CustomListBox : ListBox {
        // Pomocne promenljive za event handlere
        bool mouseDown, lockRefresh;
        int currIndex, prevIndex;
        Point mousePosition;

        ItemElement element;
        ItemElement mouseDownElement;

        // posmeta stanje dal se item uhvatio za drap and drop
        bool moving;

        /// <summary>
        /// Prosledjuje listu selektovanih itema i indeks iza koga je izvrsen drop
        /// </summary>
        public event EventHandler Drop;

        /// <summary>
        /// Odbacivanje itema (Poziva se kod MouseUp da se itemi smeste na svoje mesto)
        /// </summary>
        /// <param name="DropPosition">Kod koje se pozicije desio drop</param>
        protected void OnDrop(int DropPosition) {
            if (Drop != null) {
                DropData de = new DropData();
                de.droppedAfterIdx = dropPosition;
                // Listeners receive the DropData as the sender, not as the event args, so handlers
                // must cast sender to read the moved rows and position.
                de.elements = selectedItems;
                Drop(de, EventArgs.Empty);

            }
        }

        ItemElement currElement;
        ItemElement prevElement;

        /// <summary>
        /// Lista selektovanih itema
        /// </summary>
        private List<ItemElement> selectedItems = new List<ItemElement>();

        public int groupType = -1;
        public int elementType = -1;

        private LinearGradientBrush gradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(130, 0),
                                                                            Color.White, Color.LightBlue);
        Rectangle rectangle = new Rectangle(0, 0, 0, 0), oldRectangle = new Rectangle(0, 0, 0, 0);
        int direction = 1;
        /// <summary>
        /// -65535 marks that no drop position has been computed yet.
        /// </summary>
        int dropPosition = -65535; //65535

        int retValue = -65535;
        private int numOfMoved = -1;

        /// <summary>
        /// Handluje event prilikom pritisnutog tastera misa
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e) {
            mouseDown = true;
            moving = false;
            mousePosition = new Point(e.X, e.Y); //where the mouse clicked.
            int clickedIndex = IndexFromPoint(mousePosition);
            // Both NoMatches (-1) and 65535 are treated as "no row under the cursor".
            if (clickedIndex != NoMatches && clickedIndex != 65535) {
                mouseDownElement = (ItemElement) this.Items[clickedIndex];
            }
            else {
                mouseDownElement = null; // a press below the rows starts no drag
            }

            // The base handler runs after the pressed row is read but before the drag check, so it
            // may already have changed the ListBox selection. The drag test uses the copy in
            // selectedItems.
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left) {
                if (selectedItems.Count > 0 && !moving) {
                    // Ukoliko je cursor preko selektovanih itema
                    if (selectedItems.Contains(mouseDownElement)) {
                        numOfMoved = selectedItems.Count;
                        moving = true;
                        System.Windows.Forms.Cursor.Current = Cursors.HSplit;
                        foreach (ItemElement item in selectedItems) {
                            // The dragged rows leave Items at mouse down and are inserted again on
                            // mouse up. Between the two, indexes from IndexFromPoint refer to the
                            // list without them.
                            Items.Remove(item);
                        }
                    }
                    else { // Ukoliko nisu selektovani itemi nista se ne desava
                        moving = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handluje event na otpustanju sa taster misa
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e) {
            mouseDown = false;

            base.OnMouseUp(e);

            if (moving) {
                int i = 0;
                // After a move upward, by one row or by several skipped between move events, the
                // position is bumped so the block lands after the marked row rather than before it.
                if (direction < 0) dropPosition++;

                // Rows go in at consecutive positions from dropPosition, so the dragged rows keep
                // their selection order as one block.
                foreach (ItemElement it in selectedItems) {
                    // A position of zero or below (for example -1 from dragging above the top)
                    // puts the block at the start of the list.
                    if (dropPosition > 0)
                        if (dropPosition + i > this.Items.Count) // ako je izvrseno spustanje i kada je lista u fazi de se osvezava ce se desiti greska
                            Items.Insert(this.Items.Count, it);
                        else
                            Items.Insert(dropPosition + i, it);
                    else {
                            Items.Insert(i, it);
                    }
                    i++;
                }

                // Drop is raised only when some rows stayed put. If every row was selected, the
                // list is rebuilt in place and no event fires.
                if (selectedItems.Count < this.Items.Count) OnDrop(dropPosition);

                moving = false;
                selectedItems.Clear();
                this.SelectedItems.Clear(); //ciscenje stanja
            }
            else { // ako nemo item-a ponisti selekciju i izabe nove
                moving = false;
                selectedItems.Clear();
                // With no drag in progress, the copy of the selection is rebuilt from the ListBox
                // so the next mouse down can start a drag.
                foreach (ItemElement it in this.SelectedItems) {
                    selectedItems.Add(it);
                }
            }

            // podsla da je vraceno stanje gde je cursor
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Handluje event prilikom pomeranja misa
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                mousePosition = new Point(e.X, e.Y);

                currIndex = IndexFromPoint(mousePosition);

                // Below the rows, the position is set to the last index once. lockRefresh stops a
                // repaint on every move until the cursor is over a row again.
                if (mousePosition.Y > this.PreferredHeight && !lockRefresh) {
                    dropPosition = this.Items.Count - 1;
                    lockRefresh = true;
                    this.Refresh();
                }

                // Above the rows, the position is set to -1 once in the same way, so the rows go
                // to the top even when the list is not painted again while the cursor is there.
                if (mousePosition.Y < 0 && !lockRefresh) {
                    dropPosition = -1;
                    lockRefresh = true;
                    this.Refresh();
                }

                // Work is done only when the cursor enters a different row, so plain moves within
                // one row cause no repaint.
                if (currIndex != NoMatches && currIndex != 65535 &&
                    prevIndex != currIndex) {
                    lockRefresh = false;
                    //pomocna promenljiva koja sadrzi K od drag-ovanog item-a
                    currElement = (ItemElement) Items[currIndex];

                    prevElement = (ItemElement) Items[currIndex];

                    element = (ItemElement) Items[currIndex];


                    // Only the sign of this difference is used later: a negative value means the
                    // drag is heading up.
                    direction = currIndex - prevIndex;

                    prevIndex = currIndex;
                    this.Refresh();
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Handluje event prilikom iscrtavanja itema
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawItemEventArgs e) {
            // ukoliko je item selektovan a nije moving
            if ((e.Index != -1) && !moving) {
                // The state flags are matched by their text names, so "Selected" is found even
                // when combined with other flags.
                if (e.State.ToString().Contains(DrawItemState.Selected.ToString())) {
                    if (((ItemElement) this.Items[e.Index]).LineType == groupType) {
                        e.Graphics.FillRectangle(InterFormCommunication.Singleton.StandardListBoxSelectedGroupColor, e.Bounds);

                        e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, Brushes.Black, e.Bounds);

                        Rectangle r1 = e.Bounds;
                        r1.Width = 20;
                        // The "G" tag sits in a 20-pixel strip at the right edge. For a
                        // 200-pixel-wide row it starts at x = 180.
                        r1.X = e.Bounds.Width - 20;

                        e.Graphics.DrawString("G", InterFormCommunication.Singleton.StandardGrupaFont, Brushes.Red, r1);
                    }
                    else {
                        e.Graphics.FillRectangle(InterFormCommunication.Singleton.StandardListBoxSelectedColor, e.Bounds);

                        e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, Brushes.Black,
                                              e.Bounds);
                    }
                }
                else {
                    // Errors while drawing an unselected row are swallowed, and the row is left as
                    // it was drawn so far.
                    try {
                        if (((ItemElement) Items[e.Index]).LineType == groupType) {
                            e.Graphics.FillRectangle(InterFormCommunication.Singleton.StandardListBoxGroupTypeColor, e.Bounds);

                            e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, Brushes.Black, e.Bounds);

                            Rectangle r1 = e.Bounds;
                            r1.Width = 20;
                            r1.X = e.Bounds.Width - 20;

                            e.Graphics.DrawString("G", InterFormCommunication.Singleton.StandardGrupaFont,
                                                  Brushes.Red, r1);
                        }
                        else {
                            e.Graphics.FillRectangle(Brushes.White, e.Bounds);

                            e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, Brushes.Black,
                                                  e.Bounds);
                        }
                    }
                    catch {
                    }
                }
            }
            else if (e.Index != -1 && mousePosition.Y > 0) {
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);

                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, Brushes.Black, e.Bounds);
            }

            base.OnDrawItem(e);

            // iscrtavanje ostalih itema koji nisu direktno selektovani
            if (currIndex != NoMatches || mousePosition.Y < 0 || mousePosition.Y > this.PreferredHeight) {
                if (mouseDown && moving) {
                    gradientBrush.Dispose();
                    gradientBrush = new LinearGradientBrush(new Point(this.Width, 0), new Point(0, 0),
                                                            Color.White, Color.Blue);
                    rectangle = new Rectangle(new Point(-1, 1),
                                              new Size(this.Width, 1));
                    

                        if (mousePosition.Y < 0) {
                            rectangle = new Rectangle(new Point(-1, 1),
                                                      new Size(this.Width, 1));
                            // -1 means the cursor is above the list, so the rows go to the top.
                            dropPosition = -1;
                        }
                        else {
                            rectangle = new Rectangle(new Point(-1, mousePosition.Y),
                                                      new Size(this.Width, 1));
                            dropPosition = currIndex;
                        }

                        if (mousePosition.Y > PreferredHeight) {
                            rectangle = new Rectangle(new Point(-1, PreferredHeight - 6),
                                                      new Size(this.Width, 1));
                            // Below the rows, the position becomes Count, which the insert clamps
                            // to the end. The marker is drawn 6 pixels above the preferred height.
                            dropPosition = Items.Count;
                        }

                        // The previous marker is painted over in white before the new one is
                        // drawn, so only one line shows.
                        e.Graphics.FillRectangle(Brushes.White, oldRectangle);
                        e.Graphics.FillRectangle(gradientBrush, rectangle);
                        oldRectangle = rectangle;
                    
                }
            }
        }
    }
}
