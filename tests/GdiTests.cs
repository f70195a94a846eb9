/*
 * Exercises the GDI wrappers on memory DCs from CreateCompatibleDC, so no window is needed. Each
 * test creates its own DC and objects, asserts the Win32 return values and deletes the DC at the
 * end. The checks cover the rules for selecting and deleting objects, DC brush and pen colours,
 * shape and text drawing, blits and blends, and the rectangle helpers.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using Color = System.Drawing.Color;

namespace Valbenor.Native.Tests
{
	public class GdiTests
	{
		[Fact]
		public void ObjectsAreCreatedSelectedAndFreed()
		{
			IntPtr				dc			= Drawing.CreateCompatibleDC( IntPtr.Zero );
			IntPtr				bitmap		= Drawing.CreateCompatibleBitmap( dc, 64, 32 );
			IntPtr				pen			= Drawing.CreatePen( Drawing.PenStyle.Dash, 2, new Drawing.NativeColor( Color.Red ) );
			IntPtr[]			brushes		= { Drawing.CreateSolidBrush( new Drawing.NativeColor( Color.Blue ) ), Drawing.CreateHatchBrush( Drawing.HatchBrushStyle.Cross, new Drawing.NativeColor( Color.Green ) ), Drawing.CreatePatternBrush( bitmap ), Drawing.GetSysColorBrush( 5 ) };
			Assert.DoesNotContain( IntPtr.Zero, new[] { dc, bitmap, pen, brushes[0], brushes[1], brushes[2], brushes[3] } );

			// SelectObject returns the object it replaces, here the DC's starting pen, which
			// equals stock object 7.
			Assert.Equal( Drawing.GetStockObject( 7 ), Drawing.SelectObject( dc, pen ) );
			Assert.NotEqual( IntPtr.Zero, Drawing.SelectObject( dc, bitmap ) );
			// A pen still selected into a DC can't be deleted. Selecting the stock object back
			// returns the pen and lets DeleteObject free it.
			Assert.False( Drawing.DeleteObject( pen ) );
			Assert.Equal( pen, Drawing.SelectObject( dc, Drawing.GetStockObject( 7 ) ) );
			Assert.True( Drawing.DeleteObject( pen ) );
			// Deleting a stock object returns false.
			Assert.False( Drawing.DeleteObject( Drawing.GetStockObject( 0 ) ) );

			// SetDCBrushColor returns the previous colour, and GetDCBrushColor reads the new one
			// back in BGR order, so red is 0x000000FF; blue below reads as 0x00FF0000.
			Assert.Equal( 0x00FFFFFF, Drawing.SetDCBrushColor( dc, new Drawing.NativeColor( Color.Red ) ) );
			Assert.Equal( 0x000000FF, Drawing.GetDCBrushColor( dc ) );
			// The import types the previous pen colour as IntPtr, so a starting colour of zero is
			// compared as IntPtr.Zero.
			Assert.Equal( IntPtr.Zero, Drawing.SetDCPenColor( dc, new Drawing.NativeColor( Color.Blue ) ) );
			Assert.Equal( 0x00FF0000, Drawing.GetDCPenColor( dc ) );

			Drawing.Size		dimension	= new Drawing.Size( 1, 1 );
			// The ref argument receives the bitmap's previous dimension, so the 1×1 passed in is
			// overwritten with the starting 0×0.
			Assert.True( Drawing.SetBitmapDimensionEx( bitmap, 10, 20, ref dimension ) );
			Assert.Equal( new Drawing.Size( 0, 0 ), dimension );
			Assert.True( Drawing.GetBitmapDimensionEx( bitmap, out dimension ) );
			Assert.Equal( new Drawing.Size( 10, 20 ), dimension );
			Assert.Equal( 96, Drawing.GetDeviceCaps( dc, 88 ) );

			Assert.True( Drawing.DeleteDC( dc ) );
			Assert.True( Drawing.DeleteObject( bitmap ) );
		}

		[Fact]
		public void ShapesAreDrawnOnADC()
		{
			IntPtr				dc			= Drawing.CreateCompatibleDC( IntPtr.Zero );
			IntPtr				brush		= Drawing.GetStockObject( 4 );
			Drawing.Rect		rect		= new Drawing.Rect( 10, 10, 50, 40 );

			Assert.NotEqual( 0, Drawing.FillRect( dc, ref rect, brush ) );
			Assert.NotEqual( 0, Drawing.FrameRect( dc, ref rect, brush ) );
			Assert.True( Drawing.InvertRect( dc, ref rect ) );
			Assert.True( Drawing.DrawFocusRect( dc, ref rect ) );
			Assert.NotEqual( 0, Drawing.DrawCaption( IntPtr.Zero, dc, ref rect, Drawing.DrawCaptionStyle.Active | Drawing.DrawCaptionStyle.Text ) );
			Assert.True( Drawing.Rectangle( dc, 10, 10, 50, 40 ) );
			Assert.True( Drawing.RoundRect( dc, 10, 10, 50, 40, 4, 4 ) );

			// With TopLeft and Adjust, only the left and top edges are drawn and rect shrinks past
			// them: (10,10,50,40) becomes (12,12,50,40).
			Assert.True( Drawing.DrawEdge( dc, ref rect, Drawing.EdgeStyle.EdgeRaised, Drawing.BorderType.TopLeft | Drawing.BorderType.Adjust ) );
			Assert.Equal( new Drawing.Rect( 12, 12, 50, 40 ), rect );
			Drawing.DeleteDC( dc );
		}

		[Fact]
		public void TextIsMeasuredWithCalcRect()
		{
			IntPtr				dc			= Drawing.CreateCompatibleDC( IntPtr.Zero );
			Drawing.Rect		one			= new Drawing.Rect( 0, 0, 0, 0 );
			Drawing.Rect		two			= one;
			// With SingleLine the newline doesn't break the text, so one line's height comes back
			// and the empty rect grows to that height and the text's width.
			int					height		= Drawing.DrawText( dc, "ab\ncde", -1, ref one, Drawing.DrawTextStyle.CalcRect | Drawing.DrawTextStyle.SingleLine );

			Assert.True( height > 0 && one.Width > 0 );
			Assert.Equal( height, one.Height );
			// Without SingleLine the newline splits the text into two lines, which doubles the
			// measured height.
			Assert.Equal( 2 * height, Drawing.DrawText( dc, "ab\ncde", -1, ref two, Drawing.DrawTextStyle.CalcRect ) );

			Drawing.DrawTextParameters	parameters	= new Drawing.DrawTextParameters { APISize = (uint)Marshal.SizeOf( typeof( Drawing.DrawTextParameters ) ), LeftMargin = 3, RightMargin = 4 };
			Drawing.Rect		margins		= new Drawing.Rect( 0, 0, 0, 0 );
			Assert.Equal( height, Drawing.DrawTextEx( dc, "ab\ncde", -1, ref margins, Drawing.DrawTextStyle.CalcRect | Drawing.DrawTextStyle.SingleLine, ref parameters ) );
			// Margins of 3 and 4 widen the measured box by 3+4=7, and LengthDrawn counts all six
			// characters of the text.
			Assert.Equal( one.Width + 7, margins.Width );
			Assert.Equal( 6u, parameters.LengthDrawn );

			// An APISize of zero makes DrawTextEx fail and return 0.
			parameters.APISize	= 0;
			Assert.Equal( 0, Drawing.DrawTextEx( dc, "ab", -1, ref margins, Drawing.DrawTextStyle.CalcRect, ref parameters ) );
			Drawing.DeleteDC( dc );
		}

		[Fact]
		public void BlitsAndBlendsTakeASourceDC()
		{
			IntPtr				target		= Drawing.CreateCompatibleDC( IntPtr.Zero );
			IntPtr				source		= Drawing.CreateCompatibleDC( IntPtr.Zero );

			Assert.True( Drawing.BitBlt( target, 0, 0, 10, 10, source, 0, 0, Drawing.RasterOperation.SourceCopy ) );
			// Blackness ignores the source, so a zero source DC works; SourceCopy reads the source
			// and fails without one.
			Assert.True( Drawing.BitBlt( target, 0, 0, 10, 10, IntPtr.Zero, 0, 0, Drawing.RasterOperation.Blackness ) );
			Assert.False( Drawing.BitBlt( target, 0, 0, 10, 10, IntPtr.Zero, 0, 0, Drawing.RasterOperation.SourceCopy ) );
			Assert.True( Drawing.StretchBlt( target, 0, 0, 20, 20, source, 0, 0, 10, 10, Drawing.RasterOperation.SourceInvert ) );
			Assert.True( Drawing.TransparentBlt( target, 0, 0, 10, 10, source, 0, 0, 10, 10, 0x00FF00FF ) );

			Drawing.BlendFunction	blend	= new Drawing.BlendFunction { BlendOperation = Drawing.BlendOperations.SourceAlpha, SourceConstantAlpha = 128, AlphaFormat = Drawing.AlphaFormats.SourceAlpha };
			Assert.True( Drawing.AlphaBlend( target, 0, 0, 10, 10, source, 0, 0, 10, 10, blend ) );
			// An AlphaFormat of 7 is not one of the enum's values and makes AlphaBlend fail.
			blend.AlphaFormat	= (Drawing.AlphaFormats)7;
			Assert.False( Drawing.AlphaBlend( target, 0, 0, 10, 10, source, 0, 0, 10, 10, blend ) );

			// The two vertices are opposite corners of a 10×10 rectangle, red at the first and
			// blue at the second.
			Drawing.TriVertex[]		vertices	= { new Drawing.TriVertex { X = 0, Y = 0, Red = 0xFF00 }, new Drawing.TriVertex { X = 10, Y = 10, Blue = 0xFF00 } };
			Drawing.GradientRect[]	gradients	= { new Drawing.GradientRect { UpperLeft = 0, LowerRight = 1 } };
			Assert.True( Drawing.GradientFill( target, vertices, 2, gradients, 1, Drawing.GradientStyle.Horizontal ) );
			// Index 2 is past the end of the two-entry vertex array, so GradientFill fails.
			gradients[0].LowerRight	= 2;
			Assert.False( Drawing.GradientFill( target, vertices, 2, gradients, 1, Drawing.GradientStyle.Vertical ) );
			Drawing.DeleteDC( target );
			Drawing.DeleteDC( source );
		}

		[Fact]
		public void InflateRectGrowsEachSideAndPtInRectExcludesTheFarEdges()
		{
			Drawing.Rect		rect		= new Drawing.Rect( 10, 10, 20, 20 );

			Assert.True( Drawing.InflateRect( ref rect, 2, 3 ) );
			// Each side moves out by the given amount: left 10−2=8, top 10−3=7, right 20+2=22,
			// bottom 20+3=23.
			Assert.Equal( new Drawing.Rect( 8, 7, 22, 23 ), rect );
			// PtInRect counts the left and top edges as inside and the right and bottom edges as
			// outside, so (8,7) is in while x=22 or y=23 is out.
			Assert.True( Drawing.PtInRect( ref rect, new Drawing.Point( 8, 7 ) ) );
			Assert.False( Drawing.PtInRect( ref rect, new Drawing.Point( 22, 10 ) ) );
			Assert.False( Drawing.PtInRect( ref rect, new Drawing.Point( 10, 23 ) ) );
		}
	}
}
