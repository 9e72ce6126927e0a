/*
 * Bundles a Graphics, its device-context handle and a GDI font handle so they are released
 * together. In GDI mode the constructor takes a Graphics for the desktop (a zero window handle)
 * and its HDC. Dispose deletes any font handle set through FontHandle, releases the HDC and then
 * disposes the Graphics.
 */
using System;
using System.Drawing;
using TELRIVIA.MLV5.Win32APIs;

namespace TELRIVIA.MLV5
{
	public class GDIContext : IDisposable
	{

		#region プロパティ
		private Graphics graphics;

		public Graphics Graphics
		{
			get
			{
				return this.graphics;
			}
			set
			{
				this.graphics = value;
			}
		}
		private IntPtr hdc = IntPtr.Zero;

		public IntPtr Hdc
		{
			get { return this.hdc; }
			set { this.hdc = value; }
		}

		private IntPtr fontPtr = IntPtr.Zero;

		public IntPtr FontHandle
		{
			get { return this.fontPtr; }
			set { this.fontPtr = value; }
		}
		#endregion

		public GDIContext(bool isGDIMode)
		{
			if (isGDIMode)
			{
				// デスクトップのグラフィックからHDCを取得する
				graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);

				hdc = graphics.GetHdc();
			}
		}

		#region IDisposable メンバ
		public void Dispose()
		{
			if (fontPtr != IntPtr.Zero)
			{
				GDI32.DeleteObject(fontPtr);
			}

			if (graphics != null)
			{
				// The HDC is released before the Graphics is disposed, since GDI+ cannot use a
				// Graphics while its HDC is held.
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Dispose();
			}
		}
		#endregion
	}
}
