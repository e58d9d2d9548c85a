/*
 * Lets a borderless form be resized by dragging its right or bottom edge. SetSizeble removes the
 * border and hooks the mouse handlers. Moving near an edge picks a resize cursor, and holding the
 * button down changes the size by each mouse step.
 */
namespace privirex.Forms
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;

  /// <summary>
  /// Форма изменяющая размер
  /// </summary>
  public class SizableForm : Form
  {
    public void SetSizeble()
    {
      FormBorderStyle = FormBorderStyle.None;
      
      MouseMove += new MouseEventHandler(formMouseMove);
      MouseDown += new MouseEventHandler(formMouseDown);
      MouseUp   += new MouseEventHandler(formMouseUp);
    }
    
    bool resizing = false;
    Point last = new Point(0, 0);
    
    public void formMouseMove(object sender, MouseEventArgs e)
    {
      if(!resizing) {
        // An edge is the last 8 pixels inside the right or bottom side; the top and left sides
        // never act as sizing zones.
        bool horEdge = (e.X > this.Width - 8);
        bool verEdge = (e.Y > this.Height - 8);

        if(horEdge && verEdge)
          this.Cursor = Cursors.SizeNWSE;
        else if(horEdge)
          this.Cursor = Cursors.SizeWE;
        else if(verEdge)
          this.Cursor = Cursors.SizeNS;
        else
          this.Cursor = Cursors.Default;
      }
      else { 
        int New_FormWidth  = this.Size.Width;
        int New_FormHeight = this.Size.Height;
        
        // The cursor chosen before the press sets the direction, and the size grows by the mouse
        // step: last.X 100 and e.X 110 add 10 pixels to the width. With the Default cursor the
        // size stays.
        if(this.Cursor.Equals(Cursors.SizeNWSE)) {
          this.Size = new Size(New_FormWidth  + (e.Location.X - last.X), 
                               New_FormHeight + (e.Location.Y - last.Y));
        }
        else if(this.Cursor.Equals(Cursors.SizeWE)) {
          this.Size = new Size(New_FormWidth  + (e.Location.X - last.X), 
                               New_FormHeight);
        }
        else if(this.Cursor.Equals(Cursors.SizeNS)) {
          this.Size = new Size(New_FormWidth, 
                               New_FormHeight + (e.Location.Y - last.Y));
        }

        last = e.Location;
      }
    }
    
    void formMouseDown(object sender, MouseEventArgs e)
    {
      resizing = true;
      last = e.Location;
    }
    
    void formMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      resizing = false;
    }
  }
}
