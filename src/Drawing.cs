/*
 * Declares P/Invoke signatures for GDI, User32 and Msimg32 drawing calls, with the enums and
 * structs they take. Rect, Point, Size and NativeColor keep their fields in native order, so they
 * cross into native code by value or by ref with no conversion. Managed Rectangle and Color values
 * go in through their constructors and come back out through ToRectangle and ToColor. Handles come
 * in pairs: brushes, pens and bitmaps from the Create calls are freed with DeleteObject,
 * CreateCompatibleDC contexts with DeleteDC, and GetDC or GetWindowDC contexts with ReleaseDC. The
 * class holds no state.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using msg = System.Windows.Forms.Message;
using DrawingColor = System.Drawing.Color;
using DrawingRectangle = System.Drawing.Rectangle;

namespace Valbenor.Native
{
	public class Drawing
	{
		/// <summary>
		/// Private, so the class is never instantiated; it only holds nested types and static
		/// native calls.
		/// </summary>
		private Drawing()
		{
		}

		// Alpha Blend enums and struct
		// 
		public enum BlendOperations : byte
		{
			/// <summary>
			/// Zero is the only operation AlphaBlend accepts, which lays the source over the
			/// destination. The byte base keeps BlendFunction at four bytes.
			/// </summary>
			SourceAlpha     = 0x00
		}

		public enum AlphaFormats : byte
		{
			/// <summary>
			/// Set this when the source bitmap has per-pixel alpha, which AlphaBlend expects to be
			/// premultiplied. Leave it zero to use only SourceConstantAlpha.
			/// </summary>
			SourceAlpha = 0x01,
		}

		/// <summary>
		/// Four one-byte fields in native order. AlphaBlend takes it by value, so the field order
		/// and the byte-sized enums must stay as they are.
		/// </summary>
		public struct BlendFunction
		{
			public BlendOperations	BlendOperation;
			/// <summary>
			/// Must be zero.
			/// </summary>
			public byte				BlendFlags;
			/// <summary>
			/// Applied to the whole source: 255 keeps it as it is, 128 draws it about half
			/// transparent, and 0 draws nothing.
			/// </summary>
			public byte				SourceConstantAlpha;
			public AlphaFormats		AlphaFormat;
		}

		// Hatch Brush enums
		// 
		public enum HatchBrushStyle
		{
			Horizontal          = 0,            /* ----- */
			Vertical            = 1,            /* ||||| */
			ForwardDiagonal     = 2,            /* \\\\\ */
			BackwardDiagonal    = 3,            /* ///// */
			Cross               = 4,            /* +++++ */
			DiagonalCross       = 5,            /* xxxxx */
		}

		// Pen enums and helpers
		// 
		public enum PenStyle
		{
			/// <summary>
			/// Values go unchanged to CreatePen. The dashed and dotted styles stay styled only for
			/// a pen one unit wide; wider pens of these styles draw solid.
			/// </summary>
			Solid       = 0,
			Dash        = 1,       /* -------  */
			Dot         = 2,       /* .......  */
			DashDot     = 3,       /* _._._._  */
			DashDotDot  = 4,       /* _.._.._  */
			Null        = 5,
			/// <summary>
			/// For pens wider than one unit, this keeps the stroke inside the figure's bounds
			/// instead of centring it on them.
			/// </summary>
			InsideFrame = 6,
		}

		/// <summary>
		/// Holds a colour as one int in 0x00BBGGRR order, so it marshals as the plain 32-bit colour
		/// that the native colour parameters take.
		/// </summary>
		public struct NativeColor : ICloneable
		{
			internal	int color;

			public		NativeColor( int color )							{ this.color = color;							}
			public		NativeColor( DrawingColor color )					{ this.color = Drawing.NativeColor.FromColor(color);	}

			public		int	Value
			{
				set																						{ this.color = value;							}
				get																						{ return this.color;							}
			}

			/// <summary>
			/// Red goes in the lowest byte and blue in the third, the reverse of Color.ToArgb. Pure
			/// red gives 0x0000FF and pure blue gives 0xFF0000; alpha is dropped.
			/// </summary>
			public		static int FromColor(DrawingColor color)											{ return color.B << 16 | color.G << 8 | color.R;	}
			/// <summary>
			/// FromWin32 reads the same byte order back and returns an opaque colour, so
			/// translucency does not survive a round trip through FromColor.
			/// </summary>
			public		DrawingColor ToColor()																{ return System.Drawing.ColorTranslator.FromWin32( this.color );			}

			object		ICloneable.Clone()																{ return new Drawing.NativeColor( this.color );	}
		}
		/// <summary>
		/// Two ints in x, y order, the native point layout, so it passes by value to PtInRect and
		/// sits inside Messages.Msg.
		/// </summary>
		public struct Point : ICloneable
		{
			internal	int	x;
			internal	int y;

			public		Point( int x, int y )															{ this.x = x; this.y = y;						}
			public		Drawing.Point Clone()											{ return new Drawing.Point( this.X, this.Y );	}

			public		int	X
			{
				set																						{ if ( value < 0 ) throw new ArgumentOutOfRangeException( "X", value, "X cannot be less than zero" ); this.x = value;	}
				get																						{ return this.x;								}
			}

			public		int	Y
			{
				set																						{ if ( value < 0 ) throw new ArgumentOutOfRangeException( "Y", value, "Y cannot be less than zero" ); this.y = value;	}
				get																						{ return this.y;								}
			}

			object		ICloneable.Clone()																{ return new Drawing.Point( this.X, this.Y );	}
		}
		/// <summary>
		/// Edges are stored in left, top, right, bottom order, the native rectangle layout, so
		/// User32 calls that take ref Rect read and write it in place. Right and bottom are edges,
		/// not sizes.
		/// </summary>
		public struct Rect : ICloneable
		{
			internal	int	left;
			internal	int top;
			internal	int right;
			internal	int bottom;

			/// <summary>
			/// Rectangle.Right is Left+Width, so a Rectangle at (10,20) sized 30×40 gives edges
			/// 10,20,40,60.
			/// </summary>
			public		Rect( System.Drawing.Rectangle rectangle )
			{
				this.left			= rectangle.Left;
				this.top			= rectangle.Top;
				this.right			= rectangle.Right;
				this.bottom			= rectangle.Bottom;
			}

			public		Rect( int left, int top, int right, int bottom )
			{
				this.left			= left;
				this.top			= top;
				this.right			= right;
				this.bottom			= bottom;
			}

			public		Rect( Drawing.Point topLeft, Drawing.Size size )
			{
				this.left			= topLeft.X;
				this.top			= topLeft.Y;
				this.right			= topLeft.X + size.Width;
				this.bottom			= topLeft.Y + size.Height;
			}

			public		Rect( Drawing.Point topLeft, Drawing.Point bottomRight )
			{
				this.left			= topLeft.X;
				this.top			= topLeft.Y;
				this.right			= bottomRight.X;
				this.bottom			= bottomRight.Y;
			}

			public		int	Bottom
			{
				set																						{ if ( value < 0 ) throw new ArgumentOutOfRangeException( "Bottom", value, "Bottom cannot be less than zero" ); this.bottom = value;		}
				get																						{ return this.bottom;						}
			}

			public		Drawing.Rect Clone()										{ return new Drawing.Rect( this.Left, this.Top, this.Right, this.Bottom );	}

			public		int	Height
			{
				get																						{ return this.Bottom - this.Top; }
			}

			public		int		Left
			{
				set																						{ if ( value < 0 ) throw new ArgumentOutOfRangeException( "Left", value, "Left cannot be less than zero" ); this.left = value;		}
				get																						{ return this.left;							}
			}

			public		int		Right
			{
				set																						{ if ( value < 0 ) throw new ArgumentOutOfRangeException( "Right", value, "Right cannot be less than zero" ); this.right = value;	}
				get																						{ return this.right;						}
			}

			public		int		Top
			{
				set																						{ if ( value < 0 ) throw new ArgumentOutOfRangeException( "Top", value, "Top cannot be less than zero" );  this.top = value;		}
				get																						{ return this.top;							}
			}

			/// <summary>
			/// The inverse of the Rectangle constructor: edges 10,20,40,60 give a Rectangle at
			/// (10,20) sized 30×40.
			/// </summary>
			public		System.Drawing.Rectangle ToRectangle()
			{
				return new DrawingRectangle(this.left, this.top, this.Width, this.Height);
			}
			public		int Width
			{
				get																						{ return this.Right - this.Left;	}
			}

			object		ICloneable.Clone()																{ return new Drawing.Rect( this.Left, this.Top, this.Right, this.Bottom );	}
		}
		public struct Size : ICloneable
		{
			internal	int	width;
			internal	int	height;

			public		Size(Drawing.Rect rect)
			{
				this.width			= rect.Right - rect.Left;
				this.height			= rect.Bottom - rect.Top;
			}

			public		Size(int width, int height)
			{
				this.width			= width;
				this.height			= height;
			}

			/// <summary>
			/// Absolute differences let the points come in either order: (5,10) and (2,4) give
			/// width 3 and height 6.
			/// </summary>
			public		Size(Drawing.Point p1, Drawing.Point p2)
			{
				this.height			= Math.Abs(p2.Y - p1.Y);
				this.width = Math.Abs(p2.X - p1.X);
			}

			public Drawing.Size Clone()										{ return new Drawing.Size( this.Width, this.Height ); }

			public int Height
			{
				set																						{ if ( value < 0 ) throw new ArgumentOutOfRangeException( "Height", value, "Height cannot be less than zero" ); this.height = value;	}
				get																						{ return this.height;		}
			}

			public  int Width
			{
				set																						{ if ( value < 0 ) throw new ArgumentOutOfRangeException( "Width", value, "Width cannot be less than zero" ); this.width = value;		}
				get																						{ return this.width;		}
			}

			object		ICloneable.Clone()																{ return new Drawing.Size( this.Width, this.Height );	}
		}

		/// <summary>
		/// Native parameter block for DrawTextEx. APISize must hold the struct's size before the
		/// call, which is 20 bytes for these five fields.
		/// </summary>
		public struct DrawTextParameters
		{
			public		uint	APISize;
			public		int		TabLength;
			public		int		LeftMargin;
			public		int		RightMargin;
			public		uint	LengthDrawn;
		}

		/// <summary>
		/// Two indexes into GradientFill's TriVertex array, naming the corners the fill runs
		/// between.
		/// </summary>
		public struct GradientRect
		{
			public		uint	UpperLeft;
			public		uint	LowerRight;
		}

		public struct TriVertex
		{
			public		int		X;
			public		int		Y;
			/// <summary>
			/// Channels are 16 bits wide with the 8-bit value in the high byte, so full intensity
			/// is 0xFF00.
			/// </summary>
			public		ushort	Red;
			public		ushort	Green;
			public		ushort	Blue;
			public		ushort	Alpha;
		}

		[Flags]
		public enum DrawCaptionStyle
		{
			Active				=        0x0001,
			SmallCap			=        0x0002,
			Icon				=        0x0004,
			Text				=        0x0008,
			InButton			=        0x0010,
			Gradient			=        0x0020,
			Buttons				=  4096, // 0x1000
		}

		[Flags]
		public enum EdgeStyle
		{
			RaisedOuter     = 0x0001,
			SunkenOuter     = 0x0002,
			RaisedInner     = 0x0004,
			SunkenInner     = 0x0008,
			BorderOuter     = RaisedOuter | SunkenOuter,
			BorderInner     = RaisedInner | SunkenInner,
			BorderRaised    = RaisedOuter | RaisedInner,
			BorderSunken    = SunkenOuter | SunkenInner,
			EdgeRaised      = BorderRaised,
			EdgeSunken      = BorderSunken,
			/// <summary>
			/// Mixing inner and outer bits gives the etched and bump looks: 2|4 = 6 for etched and
			/// 1|8 = 9 for bump.
			/// </summary>
			EdgeEtched      = SunkenOuter | RaisedInner,
			EdgeBump        = RaisedOuter | SunkenInner,
		}

		/// <summary>
		/// Corner and diagonal values are sums of the single edge bits. For example, Diagonal(16)
		/// with TopRight(6) gives 22.
		/// </summary>
		[Flags]
		public enum BorderType
		{
			Left                    =      1,
			Top                     =      2,
			Right                   =      4,
			Bottom                  =      8,
			TopLeft                 =      3,
			TopRight                =      6,
			BottomLeft              =      9,
			BottomRight             =      12,
			Rect                    =      15,
			Diagonal                =      16,
			DiagonalEndTopRight     =      Diagonal | TopRight,
			DiagonalEndTopLeft      =      Diagonal | TopLeft,
			DiagonalEndBottomLeft   =      Diagonal | BottomLeft,
			DiagonalEndBottomRight  =      Diagonal | BottomRight,
			Middle                  =      2048, // 0x800
			Soft                    =      4096, // 0x1000
			/// <summary>
			/// Makes DrawEdge shrink the ref Rect to the area left inside the border, ready for
			/// drawing the contents.
			/// </summary>
			Adjust                  =      8192, // 0x2000
			Flat                    =      16384,// 0x4000
			Mono                    =      32768,// 0x8000
		} 

		/// <summary>
		/// Not marked as flags, yet the values are bits combined with | for DrawText. Top and Left
		/// are zero, so they apply whenever no vertical or horizontal alignment bit is set.
		/// </summary>
		public enum DrawTextStyle
		{
			Top                   =      0x00000000,
			Left                  =      0x00000000,
			Center                =      0x00000001,
			Right                 =      0x00000002,
			VerticalCenter        =      0x00000004,
			Bottom                =      0x00000008,
			WordBreak             =      0x00000010,
			SingleLine            =      0x00000020,
			ExpandTabs            =      0x00000040,
			TabStop               =      0x00000080,
			NoClip                =      0x00000100,
			ExternalLeading       =      0x00000200,
			/// <summary>
			/// Measures instead of drawing: the needed bottom edge, and for single lines the right
			/// edge, is written back into the ref Rect.
			/// </summary>
			CalcRect              =      0x00000400,
			NoPrefix              =      0x00000800,
			Internal              =      0x00001000,
			EditControl           =      0x00002000,
			PathEllipsis          =      0x00004000,
			EndEllipsis           =      0x00008000,
			ModifyString          =      0x00010000,
			RtlReading            =      0x00020000,
			WordEllipsis          =      0x00040000,
			NoFullWidthCharBreak  =      0x00080000,
			HidePrefix            =      0x00100000,
			PrefixOnly            =      0x00200000,
		}

		public enum GradientStyle
		{
			Horizontal      = 0x00000000,
			Vertical        = 0x00000001,
			Triangle        = 0x00000002,
		}
		/// <summary>
		/// Backed by uint because NoMirrorBitmap uses the top bit. Each code tells BitBlt and
		/// StretchBlt how to combine the source, the destination and the brush.
		/// </summary>
		public enum RasterOperation : uint
		{
			SourceCopy       = 0x00CC0020, /* dest = source                   */
			SourcePaint      = 0x00EE0086, /* dest = source OR dest           */
			SourceAnd        = 0x008800C6, /* dest = source AND dest          */
			SourceInvert     = 0x00660046, /* dest = source XOR dest          */
			SourceErase      = 0x00440328, /* dest = source AND (NOT dest )   */
			NotSourceCopy    = 0x00330008, /* dest = (NOT source)             */
			NotSourceErase   = 0x001100A6, /* dest = (NOT src) AND (NOT dest) */
			MergeCopy        = 0x00C000CA, /* dest = (source AND pattern)     */
			MergePaint       = 0x00BB0226, /* dest = (NOT source) OR dest     */
			PatternCopy      = 0x00F00021, /* dest = pattern                  */
			PatternPaint     = 0x00FB0A09, /* dest = DPSnoo                   */
			PatternInvert    = 0x005A0049, /* dest = pattern XOR dest         */
			DestinationInvert= 0x00550009, /* dest = (NOT dest)               */
			Blackness        = 0x00000042, /* dest = BLACK                    */
			Whiteness        = 0x00FF0062, /* dest = WHITE                    */
			/// <summary>
			/// This value and CaptureBlit are flags added with | to one of the codes above.
			/// </summary>
			NoMirrorBitmap   = 0x80000000,
			CaptureBlit      = 0x40000000, /* Includes layered windows        */
		}

		[DllImport("msimg32.dll", SetLastError = true)]
		public static extern bool AlphaBlend(IntPtr destinationDeviceContext, int horizontalDestination, int verticalDestination, int destinationWidth, int destinationHeight, IntPtr sourceDeviceContext, int horizontalSource, int verticalSource, int sourceWidth, int sourceHeight, BlendFunction blendFunc);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern bool BitBlt(IntPtr destinationDeviceContext, int horizontalDestination, int verticalDestination, int destinationWidth, int destinationHeight, IntPtr sourceDeviceContext, int horizontalSource, int verticalSource, RasterOperation operation);

		/// <summary>
		/// The bitmap matches the colour format of the given context. A fresh context from
		/// CreateCompatibleDC would give a monochrome bitmap, so pass the screen or window context
		/// instead. Free the bitmap with DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr deviceContext, int width, int height);

		/// <summary>
		/// This brush, like those from CreatePen and CreateSolidBrush, belongs to the caller until
		/// it is passed to DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern IntPtr CreateHatchBrush(HatchBrushStyle hatchStyle, NativeColor forgroundColor);

		/// <summary>
		/// Deleting the brush does not delete the bitmap, so each handle needs its own
		/// DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreatePatternBrush(IntPtr bitmapHandle);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern IntPtr CreatePen(PenStyle style, int width, NativeColor color);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern IntPtr CreateSolidBrush(NativeColor color);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern bool DeleteDC(IntPtr deviceContext);

		/// <summary>
		/// Fails for an object that is still selected into a context, so first select back what
		/// SelectObject returned. Stock and system objects are not deleted.
		/// </summary>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern bool DeleteObject(IntPtr objectHandle);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern int DrawCaption(IntPtr windowHandle, IntPtr deviceContext, ref Drawing.Rect rectangle, DrawCaptionStyle captionStyle);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern bool DrawEdge(IntPtr deviceContext, ref Rect rectangle, EdgeStyle edge, BorderType type);

		/// <summary>
		/// Drawn with XOR, so calling again with the same rectangle removes it.
		/// </summary>
		[DllImport("User32.dll", SetLastError = true)]
		public static extern bool DrawFocusRect(IntPtr deviceContext, ref Rect rectangle);

		/// <summary>
		/// Returns the text height, or zero on failure. With CharSet.Auto the wide version is used,
		/// so textLength counts UTF-16 chars and text.Length fits.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern int DrawText(IntPtr deviceContext, string text, int textLength, ref Drawing.Rect rectangle, DrawTextStyle textStyle);

		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern int DrawTextEx(IntPtr deviceContext, string text, int textLength, ref Drawing.Rect rectangle, DrawTextStyle textStyle, ref Drawing.DrawTextParameters parameters);

		/// <summary>
		/// Stops short of the right and bottom edges: edges 0,0,10,10 fill pixels 0 to 9 in each
		/// direction.
		/// </summary>
		[DllImport("User32.dll", SetLastError = true)]
		public static extern int FillRect(IntPtr deviceContext, ref Drawing.Rect rectangle, IntPtr brushHandle);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern int FrameRect(IntPtr deviceContext, ref Drawing.Rect rectangle, IntPtr brushHandle);

		/// <summary>
		/// Reports what SetBitmapDimensionEx stored, in 0.1 mm units rather than pixels, and zero
		/// if nothing was ever set.
		/// </summary>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern bool GetBitmapDimensionEx(IntPtr bitmapHandle, out Size dimension);

		[DllImport("gdi32.dll")]
		public static extern int GetDCBrushColor(IntPtr deviceContext);

		[DllImport("gdi32.dll")]
		public static extern int GetDCPenColor(IntPtr deviceContext);

		/// <summary>
		/// Covers the whole window, caption and borders included. Give it back with ReleaseDC.
		/// </summary>
		[DllImport("User32.dll", SetLastError = true)]
		public static extern IntPtr GetWindowDC(IntPtr windowHandle);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern int GetDeviceCaps(IntPtr deviceContext, int index);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern IntPtr GetStockObject(int nIndex);

		[DllImport("user32.dll")]
		public static extern IntPtr GetSysColorBrush(int nIndex);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern bool GetWindowRect(IntPtr windowHandle, out Rect rectangle);

		/// <summary>
		/// The counts must match the array lengths. With two vertices, the single GradientRect
		/// holds indexes 0 and 1.
		/// </summary>
		[DllImport("Msimg32.dll", SetLastError = true)]
		public static extern bool GradientFill(IntPtr deviceContext, TriVertex[] vertices, uint numberOfVertices, GradientRect[] gradients, uint numberOfGradients, GradientStyle style);

		/// <summary>
		/// Edges 10,10,20,20 inflated by 2 and 3 become 8,7,22,23; negative values shrink the
		/// rectangle.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern bool InflateRect(ref Rect rectangle, int widthAdjustment, int heightAdjustment);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern bool InvertRect(IntPtr deviceContext, ref Rect rectangle);

		/// <summary>
		/// Left and top count as inside, right and bottom do not: in edges 0,0,10,10 the point
		/// (10,5) is outside.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern bool PtInRect(ref Rect rectangle, Point position);


		[DllImport("gdi32.dll")]
		public static extern bool Rectangle(IntPtr deviceContext, int leftRect, int topRect, int rightRect, int bottomRect);

		[DllImport("User32.dll")]
		public static extern int ReleaseDC(IntPtr windowHandle, IntPtr deviceContext);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern bool RoundRect(IntPtr deviceContext, int left, int top, int right, int bottom, int width, int height);

		/// <summary>
		/// Returns the object it replaced. Select it back before deleting the new object or the
		/// context.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr deviceContext, IntPtr objectHandle);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern bool SetBitmapDimensionEx(IntPtr bitmapHandle, int width, int height, ref Size dimension);

		/// <summary>
		/// The colour takes effect only while the stock DC brush is selected; the call returns the
		/// previous colour.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int SetDCBrushColor(IntPtr deviceContext, NativeColor color);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SetDCPenColor(IntPtr deviceContext, NativeColor color);

		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern bool StretchBlt(IntPtr destinationDeviceContext, int destinationXOrigin, int destinationYOrigin, int destinationWidth, int destinationHeight, IntPtr sourceDeviceContext, int sourceXOrigin, int sourceYOrigin, int sourceWidth, int sourceHeight, RasterOperation operation);

		/// <summary>
		/// transparentColor uses the NativeColor layout, and source pixels of that colour are
		/// skipped.
		/// </summary>
		[DllImport("Msimg32.dll")]
		public static extern bool TransparentBlt(IntPtr destinationDeviceContext, int horizontalDestination, int verticalDestination, int destinationWidth, int destinationHeight, IntPtr sourceDeviceContext, int horizontalSource, int verticalSource, int sourceWidth, int sourceHeight, uint transparentColor);

		/// <summary>
		/// The new context starts with a one-pixel monochrome bitmap, so select a bitmap into it
		/// before drawing. Free it with DeleteDC.
		/// </summary>
		[DllImport("gdi32.dll", SetLastError = true)]
		public static extern IntPtr CreateCompatibleDC(IntPtr deviceContext);

		/// <summary>
		/// Gives a client-area context, or the whole screen for a zero handle. Release it with
		/// ReleaseDC.
		/// </summary>
		[DllImport("User32.dll", SetLastError = true)]
		public static extern IntPtr GetDC(IntPtr windowHandle);

		[DllImport("User32.dll", SetLastError = true)]
		public static extern bool InvalidateRect(IntPtr window, ref Rect rect, bool erase);
	}
}
