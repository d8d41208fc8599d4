/*
 * Mutable pair of points describing a straight segment; the dialog uses it to remember where its
 * separators were last drawn.
 */
using System.Drawing;

namespace Telbetra.Framework.ApplicationServices.Windows {
    #region Classes

    public class Line {
        #region Variablen

        /// <summary>
        /// Empty is a null reference, not a zero-length line.
        /// </summary>
        public static readonly Line Empty = null;
        #endregion
        #region Konstruktoren

        public Line() {}

        public Line(Point begin, Point end) {
            Begin = begin;
            End = end;
        }
        #endregion
        #region Eigenschaften

        public Point Begin {
            get { return m_Begin; }
            set { m_Begin = value; }
        }
        private Point m_Begin;
        public Point End {
            get { return m_End; }
            set { m_End = value; }
        }
        private Point m_End;
        #endregion
        #region Überschriebene Methoden

        /// <summary>
        /// Joins the two Point texts with "; ", e.g. "{X=0,Y=44}; {X=593,Y=44}".
        /// </summary>
        public override string ToString() {
            return Begin.ToString() + "; " + End.ToString();
        }
        #endregion
    }
    #endregion
}
