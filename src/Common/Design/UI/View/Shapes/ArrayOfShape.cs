/*
 * Ordered observable list of shapes. The last element counts as the top shape and the first as the
 * bottom. Lookups match a shape to a DesignObject by calling each shape's EqualsObjectData, not by
 * reference comparison. Removals go through ObservableCollection, so bound views are notified of
 * each change.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public class ArrayOfShape<T> : ObservableCollection<T> where T : ShapeBase
    {
        public bool HasShape
        {
            get { return (this.Count > 0); }
        }

        public T TopShape
        {
            get
            {
                // On an empty list this returns default(T), which is null because ShapeBase is a
                // class.
                if (!this.HasShape)
                    return default(T);

                return (this[this.Count - 1]);
            }
        }

        public T BottomShape
        {
            get
            {
                if (!this.HasShape)
                    return default(T);

                return (this[0]);
            }
        }

        /// <summary>
        /// Linear scan that returns the index of the first shape matching the data, or -1 when none
        /// match. With matches at 2 and 5, it returns 2.
        /// </summary>
        public int IndexOfEqualsData(DesignObject oObjectData)
        {
            int i = 0;

            foreach (T shape in this)
            {
                if (shape.EqualsObjectData(oObjectData))
                    return (i);

                i++;
            }

            return (-1);
        }

        public bool ContainsEqualsData(DesignObject oObjectData)
        {
            if (IndexOfEqualsData(oObjectData) == -1)
                return (false);

            return (true);
        }

        /// <summary>
        /// Does the same scan as IndexOfEqualsData but returns the shape itself, or null when
        /// nothing matches.
        /// </summary>
        public T GetShapeEqualsData(DesignObject oObjectData)
        {
            foreach (T shape in this)
            {
                if (shape.EqualsObjectData(oObjectData))
                    return (shape);
            }

            return default(T);
        }

        public void RemoveEqualsData(DesignObject oObjectData)
        {
            // Only the first matching shape is removed, and a missing match leaves the list
            // unchanged.
            int nIndex = IndexOfEqualsData(oObjectData);

            if (nIndex >= 0)
            {
                this.RemoveAt(nIndex);
            }
        }

        public void Remove(ArrayOfShape<T> oShapes)
        {
            if (oShapes == null) return;

            foreach (var oShape in
                from oShape in oShapes
                select oShape)
            {
                // Uses the base Remove, which compares shapes by equality rather than by
                // EqualsObjectData. Shapes that are not in this list are skipped.
                base.Remove(oShape);
            }
        }
    }
}
