/*
 * Checks the library's value types without a window or DC. It covers NativeColor packing,
 * conversions between Rect, Size, Point and the System.Drawing types, and the range checks in the
 * Point and Size setters.
 */
using System;
using Xunit;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;

namespace Valbenor.Native.Tests
{
	public class DrawingValueTests
	{
		[Fact]
		public void NativeColorPacksAsBgrAndGivesTheSameOpaqueColourBack()
		{
			Color				original	= Color.FromArgb( 0x12, 0x34, 0x56 );
			Drawing.NativeColor	color		= new Drawing.NativeColor( original );

			// Red 0x12, green 0x34 and blue 0x56 pack with red in the low byte and blue in the
			// third, giving 0x00563412. Alpha is dropped, so only an opaque colour comes back
			// unchanged from ToColor.
			Assert.Equal( 0x00563412, color.Value );
			Assert.Equal( color.Value, Drawing.NativeColor.FromColor( original ) );
			Assert.Equal( original.ToArgb(), color.ToColor().ToArgb() );
		}

		[Fact]
		public void RectAndSizeComeFromRectanglesAndPoints()
		{
			Drawing.Rect		rect		= new Drawing.Rect( new Rectangle( 10, 20, 30, 40 ) );

			// A Rectangle at (10,20) sized 30×40 gives Right 10+30=40 and Bottom 20+40=60, and
			// Width and Height come back as 30 and 40.
			Assert.Equal( new[] { 10, 20, 40, 60, 30, 40 }, new[] { rect.Left, rect.Top, rect.Right, rect.Bottom, rect.Width, rect.Height } );
			Assert.Equal( new Rectangle( 10, 20, 30, 40 ), rect.ToRectangle() );
			Assert.Equal( rect, new Drawing.Rect( new Drawing.Point( 10, 20 ), new Drawing.Size( 30, 40 ) ) );

			// The two-point Size is the difference of the points: (5−2, 8−3) gives 3 wide and 5
			// high.
			Drawing.Size		size		= new Drawing.Size( new Drawing.Point( 5, 8 ), new Drawing.Point( 2, 3 ) );
			Assert.Equal( new[] { 3, 5 }, new[] { size.Width, size.Height } );
		}

		[Fact]
		public void SettersStoreAPositiveValueAndRejectANegativeOne()
		{
			Drawing.Point		point		= new Drawing.Point();
			Drawing.Size		size		= new Drawing.Size();
			point.X		= 5;
			point.Y		= 6;
			size.Width	= 7;
			size.Height	= 8;

			Assert.Equal( new[] { 5, 6, 7, 8 }, new[] { point.X, point.Y, size.Width, size.Height } );
			// Negative values are rejected even for Point's X and Y.
			Assert.Throws<ArgumentOutOfRangeException>( () => point.X = -1 );
			Assert.Throws<ArgumentOutOfRangeException>( () => point.Y = -1 );
			Assert.Throws<ArgumentOutOfRangeException>( () => size.Width = -1 );
			Assert.Throws<ArgumentOutOfRangeException>( () => size.Height = -1 );
		}
	}
}
