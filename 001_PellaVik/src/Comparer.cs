/*
 * Orders Pair objects by their name1 field only, ignoring name0, for non-generic IComparer
 * sorting.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections;

public class Comparer : IComparer
{
  int IComparer.Compare( Object x, Object y )  
  {
    // Non-Pair arguments throw InvalidCastException at these casts.
    Pair e = (Pair)x;
    Pair b = (Pair)y;

    return( String.Compare( e.name1, b.name1 ) );
  }
}
class Pair {
  public string name0;
  public string name1;
  public Pair( string n0, string n1) {
    name0 = n0;
    name1 = n1;
  }
}
