/*
 * Builds the preview bitmap and keeps the shape size in step with the print method for a
 * Design.Data.Graphic. UpdateBitmap decodes PrintGraphicData into a BitmapSource, but only when
 * the shape is not in edit mode and preview is allowed. UpdateGraphicSize first stores the new
 * size as DefaultSize and then sizes the shape according to PrintMethod. UpdatePrintMethod sets
 * AreaShapeSize and, for Rate, works the ratios back out from the current size against that
 * DefaultSize, so it relies on DefaultSize having been set earlier.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common.Design.Data;


namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
	/// ビットマップ
	/// </summary>
    public class GraphicViewModelBase : ShapesViewModelBase
    {
        public GraphicViewModelBase(TELRIVIA.MLV5.Common.Design.Data.Graphic oObjectData) : base(oObjectData)
        {
        }

        /// <summary>
        /// The "as" cast yields null when ObjectData is not a Design.Data.Graphic, and every member
        /// below reads MyData without a check, so ObjectData must be of that type.
        /// </summary>
        public Design.Data.Graphic MyData
        {
            get
            {
                return this.ObjectData as Design.Data.Graphic;
            }
        }
        /// <summary>
        /// The base always answers false; subclasses may override it.
        /// </summary>
        public virtual bool HasGlobal
        {
            get { return (false); }
        }
        /// <summary>
        /// Returns true when preview mode applies (not editing and CanPreview), even if no bitmap
        /// was built; false means oBitmap stays null. sBitmapError is always empty here.
        /// </summary>
        public virtual bool UpdateBitmap(out BitmapSource oBitmap, out string sBitmapError)
        {
            oBitmap = null;
            sBitmapError = String.Empty;

            if (this.IsEditMode == false && this.MyData.CanPreview == true)
            {
                // Null or empty print data still counts as preview mode: the method returns true
                // with a null bitmap.
                if (this.MyData.PrintGraphicData != null && this.MyData.PrintGraphicData.Length > 0)
                {
                    // Only the None method (no conversion) yields 32 bpp print data; every other
                    // method is read as 1 bpp.
                    if (this.MyData.ActualConvertMethod == EnumConvertMethod.None)
                    {
                        oBitmap = LibImage.GetBitmapSourceFrom32bppPixels(this.MyData.PrintPixelWidth, this.MyData.PrintPixelHeight, this.MyData.PrintGraphicData, true);
                    }
                    else
                    {
                        oBitmap = LibImage.GetBitmapSourceFrom1bppPixels(this.MyData.PrintPixelWidth, this.MyData.PrintPixelHeight, this.MyData.PrintGraphicData);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// DefaultSize is stored before the switch for every print method, so the Rate branch
        /// scales from the size just passed in.
        /// </summary>
        public virtual void UpdateGraphicSize(IntSize oSize, bool bResize = false)
        {
            this.MyData.DefaultSize = oSize;

            switch (this.MyData.PrintMethod)
            {
                // Printer: the shape takes the given size as is, with no resizing.
                case EnumPrintMethod.Printer:
                    this.MyData.UpdateNonResizeShapeSize(oSize);
                    break;

                case EnumPrintMethod.Size:
                case EnumPrintMethod.Area:
                    // In preview mode the shape is fixed to SizeWidth x SizeHeight; otherwise it
                    // changes only when bResize is set, adjusting the image for Rotation before
                    // resizing the shape. In edit mode without bResize, only DefaultSize changes.
                    if (this.IsEditMode == false && this.MyData.CanPreview == true)
                    {
                        this.MyData.UpdateNonResizeShapeSize(new IntSize(this.MyData.SizeWidth, this.MyData.SizeHeight));
                    }
                    else if (bResize == true)
                    {
                        this.MyData.AdjustImageSize(new IntSize(this.MyData.SizeWidth, this.MyData.SizeHeight), this.MyData.Rotation);
                        this.MyData.UpdateResizeShapeSize(new IntSize(this.MyData.SizeWidth, this.MyData.SizeHeight));
                    }

                    break;
                case EnumPrintMethod.Rate:
                    if (bResize == true)
                    {
                        double nWidth, nHeight;
                        int nWidthResult, nHeightResult;
                        IntSize oDefaultSize = this.MyData.DefaultSize;
                        // Example: DefaultSize 150 x 80, RatioWidth 200, RatioHeight 100 gives
                        // 300.0 x 80.0.
                        nWidth = oDefaultSize.Width * (this.MyData.RatioWidth / 100);
                        nHeight = this.MyData.DefaultSize.Height * (this.MyData.RatioHeight / 100);
                        // Math.Round with no mode uses banker's rounding, so 2.5 becomes 2. The
                        // whole-number text is then parsed into an int; if the parse fails, the
                        // out value is 0.
                        double nWidthResultcalc = Math.Round(nWidth, 0);
                        Int32.TryParse(nWidthResultcalc.ToString(), out nWidthResult);
                        Int32.TryParse(Math.Round(nHeight, 0).ToString(), out nHeightResult);

                        this.MyData.UpdateResizeShapeSize(new IntSize(nWidthResult, nHeightResult));
                    }
                    else
                    {
                        // Without bResize the size is left alone and the current ratios are handed
                        // on.
                        this.MyData.UpdateResizeRatio(this.MyData.RatioWidth, this.MyData.RatioHeight);
                    }
                    break;
            }
        }
        /// <summary>
        /// Sets AreaShapeSize for the active print method. Only Printer uses the given size; the
        /// other methods use SizeWidth x SizeHeight.
        /// </summary>
        public virtual void UpdatePrintMethod(IntSize oSize)
        {
            switch (this.MyData.PrintMethod)
            {
                case EnumPrintMethod.Printer:
                    this.MyData.AreaShapeSize = oSize;
                    break;
                case EnumPrintMethod.Size:
                    this.MyData.AreaShapeSize = new IntSize(this.MyData.SizeWidth, this.MyData.SizeHeight);
                    break;
                case EnumPrintMethod.Rate:
                    // The casts force floating-point division. Example: SizeWidth 100 against
                    // DefaultSize.Width 300 gives 33.333..., rounded to 33.3 below. A zero
                    // DefaultSize gives an infinite or NaN ratio, which goes on to the range
                    // check.
                    double nRatioWidth = ((double)this.MyData.SizeWidth / (double)this.MyData.DefaultSize.Width) * 100;
                    double nRatioHeight = ((double)this.MyData.SizeHeight / (double)this.MyData.DefaultSize.Height) * 100;

                    // Ratios are rounded to one decimal and then passed through the range checks
                    // before being stored.
                    this.MyData.RatioWidth = this.MyData.CheckRangeRatioWidth(Math.Round(nRatioWidth, 1));
                    this.MyData.RatioHeight = this.MyData.CheckRangeRatioHeight(Math.Round(nRatioHeight, 1));
                    this.MyData.AreaShapeSize = new IntSize(this.MyData.SizeWidth, this.MyData.SizeHeight);
                    break;
                case EnumPrintMethod.Area:
                    this.MyData.AreaShapeSize = new IntSize(this.MyData.SizeWidth, this.MyData.SizeHeight);
                    break;
            }
        }
    }
}
