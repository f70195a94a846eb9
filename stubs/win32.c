/*
 * A stand-in for the Win32 functions that Valbenor.Native imports from user32, gdi32, msimg32,
 * kernel32 and wininet, for running it under Mono on Linux; Valbenor.Native.dll.config maps
 * those DLLs here. Windows' drawing and windowing are not rebuilt: handles are entries of one
 * small table, windows are the X windows that Mono's Windows Forms makes, and no pixels are
 * drawn. Named pipes (Unix sockets, as .NET's own pipes use) and the connection check
 * (getifaddrs) do the real work. A failing call sets the Win32 error code in errno.
 */
#include <errno.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <time.h>
#include <unistd.h>
#include <X11/Xlib.h>

typedef int			BOOL;
typedef intptr_t	HANDLE;
typedef struct { int left, top, right, bottom; }						RECT;
typedef struct { int x, y; }											POINT;
typedef struct { int cx, cy; }											SIZE;
typedef struct { HANDLE hwnd; uint32_t message; uintptr_t wParam, lParam; uint32_t time; POINT pt; }	MSG;
typedef struct { uint8_t operation, flags, constantAlpha, format; }	BLENDFUNCTION;
typedef struct { uint32_t size; int tabLength, leftMargin, rightMargin; uint32_t drawn; }	DRAWTEXTPARAMS;
typedef struct { uint32_t upperLeft, lowerRight; }						GRADIENT_RECT;

/* Win32 error codes */
#define ERROR_FILE_NOT_FOUND			2
#define ERROR_INVALID_PARAMETER			87
#define ERROR_INVALID_NAME				123
#define ERROR_INVALID_WINDOW_HANDLE		1400

static int fail( int error )			{ errno = error; return 0; }

/* ---- the handle table ---- */

enum { FREE, DC, PEN, BRUSH, BITMAP, OTHER };

typedef struct
{
	int		kind, stock;
	/* a DC: the window it was given for (0: the screen), whether it is a memory DC, what is selected */
	HANDLE	window;
	int		memory;
	HANDLE	pen, brush, bitmap;
	uint32_t brushColor, penColor;
	/* a bitmap */
	int		width, height;
	SIZE	dimension;
} Object;

#define OBJECTS		1024
#define FIRST		0x10000

static Object	objects[OBJECTS];

static Object *object( HANDLE handle )
{
	if ( handle < FIRST || handle >= FIRST + OBJECTS || objects[handle - FIRST].kind == FREE )
		return NULL;
	return &objects[handle - FIRST];
}

static Object *get( HANDLE handle, int kind )
{
	Object *o = object( handle );
	return o && o->kind == kind ? o : NULL;
}

static HANDLE create( int kind )
{
	int i;
	for ( i = 0; i < OBJECTS; i++ )
		if ( objects[i].kind == FREE )
		{
			memset( &objects[i], 0, sizeof objects[i] );
			objects[i].kind = kind;
			return FIRST + i;
		}
	return 0;
}

/* Made on first use and never freed. */
static HANDLE stock( HANDLE *slot, int kind )
{
	if ( !*slot && ( *slot = create( kind ) ) )
		objects[*slot - FIRST].stock = 1;
	return *slot;
}

HANDLE GetStockObject( int index )
{
	static HANDLE	stocks[20];
	if ( index < 0 || index > 19 || index == 9 )
		return 0;
	return stock( &stocks[index], index <= 5 || index == 18 ? BRUSH : index <= 8 || index == 19 ? PEN : OTHER );
}

HANDLE GetSysColorBrush( int index )
{
	static HANDLE	brushes[31];
	return index < 0 || index > 30 ? 0 : stock( &brushes[index], BRUSH );
}

/* A new DC with the stock black pen and white brush selected; a memory DC also gets a 1x1 bitmap. */
static HANDLE createDC( HANDLE window, int memory )
{
	static HANDLE	oneByOne;
	HANDLE			dc		= create( DC );
	Object			*d		= object( dc );
	if ( !d )
		return 0;
	d->window		= window;
	d->memory		= memory;
	d->pen			= GetStockObject( 7 );
	d->brush		= GetStockObject( 0 );
	d->brushColor	= 0xFFFFFF;
	if ( memory && !oneByOne && stock( &oneByOne, BITMAP ) )
		objects[oneByOne - FIRST].width = objects[oneByOne - FIRST].height = 1;
	d->bitmap		= memory ? oneByOne : 0;
	return dc;
}

/* ---- windows, from the X server named by DISPLAY ---- */

static Display	*display;
static int		xFailed;

static int onXError( Display *d, XErrorEvent *e )		{ xFailed = 1; return 0; }

static Display *openDisplay( void )
{
	return display ? display : ( display = XOpenDisplay( NULL ) );
}

/* Whether X knows the window; its attributes go into attributes. */
static int knownWindow( HANDLE window, XWindowAttributes *attributes )
{
	int		( *previous )( Display *, XErrorEvent * );
	int		known;
	if ( !window || !openDisplay() )
		return 0;
	xFailed		= 0;
	previous	= XSetErrorHandler( onXError );
	known		= XGetWindowAttributes( display, (Window)window, attributes ) && !xFailed;
	XSetErrorHandler( previous );
	return known;
}

HANDLE GetDC( HANDLE window )
{
	XWindowAttributes	attributes;
	if ( window && !knownWindow( window, &attributes ) )
		return fail( ERROR_INVALID_WINDOW_HANDLE );
	return createDC( window, 0 );
}

HANDLE GetWindowDC( HANDLE window )						{ return GetDC( window ); }

int ReleaseDC( HANDLE window, HANDLE dc )
{
	Object *d = get( dc, DC );
	if ( !d || d->memory || d->window != window )
		return 0;
	d->kind = FREE;
	return 1;
}

BOOL GetWindowRect( HANDLE window, RECT *rect )
{
	XWindowAttributes	attributes;
	Window				child;
	if ( !knownWindow( window, &attributes ) )
		return fail( ERROR_INVALID_WINDOW_HANDLE );
	XTranslateCoordinates( display, (Window)window, attributes.root, 0, 0, &rect->left, &rect->top, &child );
	rect->right		= rect->left + attributes.width;
	rect->bottom	= rect->top + attributes.height;
	return 1;
}

/* ---- the message queue ---- */

#define QUEUED		64

static MSG	queue[QUEUED];
static int	queued;

BOOL InvalidateRect( HANDLE window, RECT *rect, BOOL erase )
{
	XWindowAttributes	attributes;
	struct timespec		now;
	if ( !knownWindow( window, &attributes ) )
		return fail( ERROR_INVALID_WINDOW_HANDLE );
	XClearArea( display, (Window)window, rect->left, rect->top, rect->right - rect->left, rect->bottom - rect->top, True );
	XFlush( display );
	if ( queued < QUEUED )
	{
		clock_gettime( CLOCK_MONOTONIC, &now );
		queue[queued++] = (MSG){ window, 0x000F, 0, 0, now.tv_sec * 1000 + now.tv_nsec / 1000000 };
	}
	return 1;
}

BOOL PeekMessage( MSG *msg, HANDLE window, uint32_t min, uint32_t max, uint32_t remove )
{
	Window			root, child;
	int				x, y;
	unsigned int	mask;
	int				i;
	for ( i = 0; i < queued; i++ )
	{
		if ( ( window && queue[i].hwnd != window ) || ( ( min || max ) && ( queue[i].message < min || queue[i].message > max ) ) )
			continue;
		*msg = queue[i];
		if ( openDisplay() )
			XQueryPointer( display, DefaultRootWindow( display ), &root, &child, &msg->pt.x, &msg->pt.y, &x, &y, &mask );
		if ( remove & 1 )
			memmove( &queue[i], &queue[i + 1], ( --queued - i ) * sizeof queue[0] );
		return 1;
	}
	return 0;
}

/* ---- user32 drawing: checks its handles, draws nothing ---- */

int FillRect( HANDLE dc, RECT *rect, HANDLE brush )		{ return get( dc, DC ) && get( brush, BRUSH ); }
int FrameRect( HANDLE dc, RECT *rect, HANDLE brush )	{ return get( dc, DC ) && get( brush, BRUSH ); }
BOOL InvertRect( HANDLE dc, RECT *rect )				{ return get( dc, DC ) != NULL; }
BOOL DrawFocusRect( HANDLE dc, RECT *rect )				{ return get( dc, DC ) != NULL; }
int DrawCaption( HANDLE window, HANDLE dc, RECT *rect, unsigned flags )	{ return get( dc, DC ) != NULL; }

/* With BF_ADJUST, each side named in the flags moves inwards by the edge's width. */
BOOL DrawEdge( HANDLE dc, RECT *rect, unsigned edge, unsigned flags )
{
	int width = !!( edge & 0x3 ) + !!( edge & 0xC );
	if ( !get( dc, DC ) )
		return 0;
	if ( flags & 0x2000 )
	{
		if ( flags & 1 )	rect->left		+= width;
		if ( flags & 2 )	rect->top		+= width;
		if ( flags & 4 )	rect->right		-= width;
		if ( flags & 8 )	rect->bottom	-= width;
	}
	return 1;
}

/*
 * Lays text out in cells of 8 by 16 pixels, breaking lines at '\n' unless DT_SINGLELINE; with
 * DT_CALCRECT the rectangle is fitted to the text. Returns the text's height.
 */
static int layout( HANDLE dc, const char *text, int length, RECT *rect, unsigned format, int margins, uint32_t *drawn )
{
	int		lines = 1, column = 0, widest = 0, count = 0;
	if ( !get( dc, DC ) )
		return 0;
	for ( ; *text && count != length; text++ )
	{
		if ( ( *text & 0xC0 ) == 0x80 )
			continue;
		count++;
		if ( *text == '\n' && !( format & 0x20 ) )
			lines++, column = 0;
		else if ( ++column > widest )
			widest = column;
	}
	if ( format & 0x400 )
	{
		rect->right		= rect->left + margins + widest * 8;
		rect->bottom	= rect->top + lines * 16;
	}
	if ( drawn )
		*drawn = count;
	return lines * 16;
}

int DrawText( HANDLE dc, const char *text, int length, RECT *rect, unsigned format )
{
	return layout( dc, text, length, rect, format, 0, NULL );
}

int DrawTextEx( HANDLE dc, const char *text, int length, RECT *rect, unsigned format, DRAWTEXTPARAMS *parameters )
{
	if ( parameters->size != sizeof *parameters )
		return fail( ERROR_INVALID_PARAMETER );
	return layout( dc, text, length, rect, format, parameters->leftMargin + parameters->rightMargin, &parameters->drawn );
}

BOOL InflateRect( RECT *rect, int dx, int dy )
{
	rect->left -= dx;	rect->right += dx;
	rect->top -= dy;	rect->bottom += dy;
	return 1;
}

BOOL PtInRect( RECT *rect, POINT point )
{
	return point.x >= rect->left && point.x < rect->right && point.y >= rect->top && point.y < rect->bottom;
}

/* ---- gdi32 ---- */

HANDLE CreateCompatibleDC( HANDLE dc )					{ return dc && !get( dc, DC ) ? 0 : createDC( 0, 1 ); }

BOOL DeleteDC( HANDLE dc )
{
	Object *d = get( dc, DC );
	if ( !d || !d->memory )
		return 0;
	d->kind = FREE;
	return 1;
}

HANDLE CreateCompatibleBitmap( HANDLE dc, int width, int height )
{
	HANDLE	bitmap;
	if ( !get( dc, DC ) || width < 0 || height < 0 || !( bitmap = create( BITMAP ) ) )
		return 0;
	objects[bitmap - FIRST].width	= width;
	objects[bitmap - FIRST].height	= height;
	return bitmap;
}

HANDLE CreatePen( int style, int width, uint32_t color )		{ return create( PEN ); }
HANDLE CreateSolidBrush( uint32_t color )						{ return create( BRUSH ); }
HANDLE CreateHatchBrush( int style, uint32_t color )			{ return style < 0 || style > 5 ? 0 : create( BRUSH ); }
HANDLE CreatePatternBrush( HANDLE bitmap )						{ return get( bitmap, BITMAP ) ? create( BRUSH ) : 0; }

/* Puts a pen, brush or bitmap (a bitmap only into a memory DC) into the DC; returns the one it replaces. */
HANDLE SelectObject( HANDLE dc, HANDLE handle )
{
	Object	*d = get( dc, DC ), *o = object( handle );
	HANDLE	*slot, previous;
	if ( !d || !o )
		return 0;
	if ( o->kind == PEN )
		slot = &d->pen;
	else if ( o->kind == BRUSH )
		slot = &d->brush;
	else if ( o->kind == BITMAP && d->memory )
		slot = &d->bitmap;
	else
		return 0;
	previous	= *slot;
	*slot		= handle;
	return previous;
}

/* Frees a pen, brush or bitmap that is neither stock nor selected into a DC. */
BOOL DeleteObject( HANDLE handle )
{
	Object	*o = object( handle );
	int		i;
	if ( !o || o->stock || o->kind == DC || o->kind == OTHER )
		return 0;
	for ( i = 0; i < OBJECTS; i++ )
		if ( objects[i].kind == DC && ( objects[i].pen == handle || objects[i].brush == handle || objects[i].bitmap == handle ) )
			return 0;
	o->kind = FREE;
	return 1;
}

#define CLR_INVALID		0xFFFFFFFF

uint32_t GetDCBrushColor( HANDLE dc )			{ Object *d = get( dc, DC ); return d ? d->brushColor : CLR_INVALID; }
uint32_t GetDCPenColor( HANDLE dc )				{ Object *d = get( dc, DC ); return d ? d->penColor : CLR_INVALID; }

/* Stores the DC's pen or brush colour and returns the previous one. */
static uint32_t setColor( HANDLE dc, int pen, uint32_t color )
{
	Object		*d = get( dc, DC );
	uint32_t	*slot, previous;
	if ( !d )
		return CLR_INVALID;
	slot		= pen ? &d->penColor : &d->brushColor;
	previous	= *slot;
	*slot		= color;
	return previous;
}

uint32_t SetDCBrushColor( HANDLE dc, uint32_t color )	{ return setColor( dc, 0, color ); }
HANDLE SetDCPenColor( HANDLE dc, uint32_t color )		{ return setColor( dc, 1, color ); }

BOOL SetBitmapDimensionEx( HANDLE bitmap, int width, int height, SIZE *previous )
{
	Object *b = get( bitmap, BITMAP );
	if ( !b )
		return 0;
	*previous		= b->dimension;
	b->dimension	= (SIZE){ width, height };
	return 1;
}

BOOL GetBitmapDimensionEx( HANDLE bitmap, SIZE *dimension )
{
	Object *b = get( bitmap, BITMAP );
	if ( !b )
		return 0;
	*dimension = b->dimension;
	return 1;
}

int GetDeviceCaps( HANDLE dc, int index )
{
	Object *d = get( dc, DC );
	if ( !d )
		return 0;
	switch ( index )
	{
		case 8:		return d->memory ? objects[d->bitmap - FIRST].width : openDisplay() ? DisplayWidth( display, DefaultScreen( display ) ) : 0;
		case 10:	return d->memory ? objects[d->bitmap - FIRST].height : openDisplay() ? DisplayHeight( display, DefaultScreen( display ) ) : 0;
		case 12:	return 32;
		case 14:	return 1;
		case 88:
		case 90:	return 96;
		default:	return 0;
	}
}

BOOL Rectangle( HANDLE dc, int left, int top, int right, int bottom )							{ return get( dc, DC ) != NULL; }
BOOL RoundRect( HANDLE dc, int left, int top, int right, int bottom, int width, int height )	{ return get( dc, DC ) != NULL; }

/* The source must be a DC, or 0 for an operation that reads none. */
static BOOL blit( HANDLE destination, HANDLE source, uint32_t operation )
{
	switch ( operation & ~0xC0000000u )
	{
		case 0x00F00021:	/* PatternCopy */
		case 0x005A0049:	/* PatternInvert */
		case 0x00550009:	/* DestinationInvert */
		case 0x00000042:	/* Blackness */
		case 0x00FF0062:	/* Whiteness */
			if ( !source )
				return get( destination, DC ) != NULL;
	}
	return get( destination, DC ) && get( source, DC );
}

BOOL BitBlt( HANDLE destination, int x, int y, int width, int height, HANDLE source, int sourceX, int sourceY, uint32_t operation )
{
	return blit( destination, source, operation );
}

BOOL StretchBlt( HANDLE destination, int x, int y, int width, int height, HANDLE source, int sourceX, int sourceY, int sourceWidth, int sourceHeight, uint32_t operation )
{
	return blit( destination, source, operation );
}

/* ---- msimg32 ---- */

BOOL AlphaBlend( HANDLE destination, int x, int y, int width, int height, HANDLE source, int sourceX, int sourceY, int sourceWidth, int sourceHeight, BLENDFUNCTION blend )
{
	if ( get( destination, DC ) && get( source, DC ) && width >= 0 && height >= 0 && sourceWidth >= 0 && sourceHeight >= 0
		&& blend.operation == 0 && blend.format <= 1 )
		return 1;
	return fail( ERROR_INVALID_PARAMETER );
}

BOOL TransparentBlt( HANDLE destination, int x, int y, int width, int height, HANDLE source, int sourceX, int sourceY, int sourceWidth, int sourceHeight, uint32_t transparent )
{
	return get( destination, DC ) && get( source, DC ) && width > 0 && height > 0 && sourceWidth > 0 && sourceHeight > 0;
}

/* Horizontal and vertical rectangles only: the triangle records can't be passed by this declaration. */
BOOL GradientFill( HANDLE dc, const void *vertices, uint32_t vertexCount, GRADIENT_RECT *rects, uint32_t rectCount, uint32_t mode )
{
	uint32_t i;
	if ( !get( dc, DC ) || mode > 1 )
		return 0;
	for ( i = 0; i < rectCount; i++ )
		if ( rects[i].upperLeft >= vertexCount || rects[i].lowerRight >= vertexCount )
			return 0;
	return 1;
}

/* ---- kernel32: named pipes as the Unix sockets of .NET's own pipes ---- */

/* The socket of \\.\pipe\NAME: Path.GetTempPath() + "CoreFxPipe_" + NAME. */
static int pipeAddress( const char *name, struct sockaddr_un *address )
{
	const char	*folder = getenv( "TMPDIR" );
	if ( strncmp( name, "\\\\.\\pipe\\", 9 ) || !name[9] )
		return fail( ERROR_INVALID_NAME );
	memset( address, 0, sizeof *address );
	address->sun_family = AF_UNIX;
	snprintf( address->sun_path, sizeof address->sun_path, "%s/CoreFxPipe_%s", folder && *folder ? folder : "/tmp", name + 9 );
	return 1;
}

/* Listens on the pipe's socket; the handle is its descriptor. */
HANDLE CreateNamedPipe( const char *name, uint32_t openMode, uint32_t pipeMode, int maxInstances, int outBufferSize, int inBufferSize, int timeOut, void *securityAttributes )
{
	struct sockaddr_un	address;
	int					listener;
	if ( !pipeAddress( name, &address ) || ( listener = socket( AF_UNIX, SOCK_STREAM | SOCK_NONBLOCK, 0 ) ) < 0 )
		return -1;
	unlink( address.sun_path );
	if ( bind( listener, (struct sockaddr *)&address, sizeof address ) || listen( listener, maxInstances ) )
	{
		close( listener );
		return -1;
	}
	return listener;
}

/* Ends the connection of the client waiting on the pipe; the pipe stays for the next one. */
void DisconnectNamedPipe( HANDLE pipe )
{
	int client = accept( (int)pipe, NULL, NULL );
	if ( client >= 0 )
		close( client );
}

BOOL CallNamedPipe( const char *name, const char *in, int inSize, char *out, int outSize, int *bytesRead, int timeOut )
{
	struct sockaddr_un	address;
	struct timespec		pause = { 0, 10000000 };
	int					server, waited = 0;
	ssize_t				received;
	if ( !pipeAddress( name, &address ) || ( server = socket( AF_UNIX, SOCK_STREAM, 0 ) ) < 0 )
		return 0;
	while ( connect( server, (struct sockaddr *)&address, sizeof address ) )
	{
		if ( waited >= timeOut )
		{
			close( server );
			return fail( ERROR_FILE_NOT_FOUND );
		}
		nanosleep( &pause, NULL );
		waited += 10;
	}
	if ( send( server, in, inSize, MSG_NOSIGNAL ) != inSize || ( received = recv( server, out, outSize, 0 ) ) < 0 )
	{
		close( server );
		return 0;
	}
	close( server );
	if ( received < outSize )
		out[received] = 0;
	*bytesRead = received;
	return 1;
}

/* ---- wininet: connected when an interface other than loopback is up and running ---- */

BOOL InternetGetConnectedStateEx( int *flags, char *name, int nameLength, int reserved )
{
	struct ifaddrs	*all, *i;
	BOOL			connected = 0;
	if ( reserved )
		return fail( ERROR_INVALID_PARAMETER );
	*flags = 0;
	if ( name && nameLength > 0 )
		*name = 0;
	if ( getifaddrs( &all ) )
		return 0;
	for ( i = all; i && !connected; i = i->ifa_next )
		if ( ( i->ifa_flags & ( IFF_UP | IFF_RUNNING ) ) == ( IFF_UP | IFF_RUNNING ) && !( i->ifa_flags & IFF_LOOPBACK ) )
		{
			connected	= 1;
			*flags		= 2;	/* Lan */
			if ( name && nameLength > 0 )
				snprintf( name, nameLength, "%s", i->ifa_name );
		}
	freeifaddrs( all );
	return connected;
}

BOOL InternetGetConnectedState( int *flags, int reserved )
{
	return InternetGetConnectedStateEx( flags, NULL, 0, reserved );
}
