namespace ralsalio.prinora.api {

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/**   
 * Class to represent images.<br> 
 */  
public class Image : global::System.IDisposable {
  /// <summary>
  /// Wraps a native image. Pixel access copies native memory into managed arrays.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public Image(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Image obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Image() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The native image is deleted only when this wrapper owns it, and ownership is cleared
        // first so it is deleted once.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_Image(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Bitmap GetDotNetImage()
  {
	  // Builds an 8-bit indexed bitmap that shows each pixel byte as a gray level.
	  Bitmap bmp = new Bitmap(this.GetWidth(), this.GetHeight(), System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
	  // Palette returns a copy, so the edited palette must be assigned back to the bitmap.
	  System.Drawing.Imaging.ColorPalette pal = bmp.Palette;
	  for (int i = 0; i < 256; i++)
	  {
		  pal.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
	  }
	  bmp.Palette = pal;
	  Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
	  BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.WriteOnly, bmp.PixelFormat);
	  byte[] pixels = this.GetPixels();
	  int width = this.GetWidth();
	  for (int y = 0; y < bmp.Height; y++)
	  {
		  // Each row copies width bytes to Scan0 + y * Stride, because Stride can be padded past
		  // width. A width of 250 gives a stride of 252.
		  Marshal.Copy(pixels, y * width, bmpData.Scan0 + y * bmpData.Stride, width);
	  }
	  bmp.UnlockBits(bmpData);
	  return bmp;
  }

  /// <summary>
  /// The copy is owned by this wrapper and is deleted when it is disposed.
  /// </summary>
  public Image(Image i__Image) : this(PRINORA_WrapDotNetPINVOKE.new_Image(Image.getCPtr(i__Image)), true) {
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

/**   
 * According with the pixel format <br>
 * returns the pixels of the image<br> 
 */  
  public byte[] GetPixels() {
    IntPtr intPtr = PRINORA_WrapDotNetPINVOKE.Image_GetPixels(swigCPtr);
    // A null native buffer yields null instead of an empty array.
    if (intPtr == IntPtr.Zero)
		return null;

	byte[] pixels = null;
	try
	{
		// Size is one byte per pixel: a 320 x 480 image gives 153600 bytes.
		int size = GetWidth()*GetHeight();
		pixels = new byte[size];
		System.Runtime.InteropServices.Marshal.Copy(intPtr, pixels, 0, pixels.Length);
	}
	catch(Exception e)
	{
		System.Console.WriteLine("Exception for GetPixels :\n" +
			e.Message);
		// On a failed copy the message goes to the console and null is returned.
		return null;
	}

	return pixels;
  }

/**   
 * Returns width of the image in pixels.<br>
 * returns: the width of the image<br> 
 */  
  public int GetWidth() {
    return (int)PRINORA_WrapDotNetPINVOKE.Image_GetWidth(swigCPtr);
  }

/**   
 * Returns height of the image in pixels.<br>
 * returns: the height of the image<br> 
 */  
  public int GetHeight() {
    return (int)PRINORA_WrapDotNetPINVOKE.Image_GetHeight(swigCPtr);
  }

/**   
 * returns the pixel format of the image.<br>
 * returns: the pixel format of this <code>Image</code><br> 
 */  
  public Image.PixelFormat GetPixelFormat() {
    Image.PixelFormat ret = (Image.PixelFormat)PRINORA_WrapDotNetPINVOKE.Image_GetPixelFormat(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

/**   
 * Returns the number of bits per pixel of the image<br> 
 */  
  public int GetBitsPerPixel() {
    return (int)PRINORA_WrapDotNetPINVOKE.Image_GetBitsPerPixel(swigCPtr);
  }

/**   
 * Returns the image's horizontal resolution(dpi).<br>
 * returns: the image's horizontal resolution<br> 
 */  
  public float GetResolution() {
    return PRINORA_WrapDotNetPINVOKE.Image_GetResolution(swigCPtr);
  }

/**   
 * Returns a copy of acquisition conditions of the image.<br>
 * returns: the acquisition descriptor.<br> 
 */  
  public AcquisitionDescriptor GetAcquisitionDescriptor() {
    // The wrapper is created without ownership, so disposing it never deletes the native
    // descriptor.
    AcquisitionDescriptor ret = new AcquisitionDescriptor(PRINORA_WrapDotNetPINVOKE.Image_GetAcquisitionDescriptor(swigCPtr), false);
    return ret;
  }

/**   
 * Gets the image in the specified format.<br> 
 *  <br> 
 * Parameter i_ImageFormat :specifies the format of the image to get<br> 
 */  
  public byte[] GetAs(ImageFormat i_ImageFormat) {
    IntPtr intPtr = PRINORA_WrapDotNetPINVOKE.Image_GetAs(swigCPtr, (int)i_ImageFormat);
    if (intPtr == IntPtr.Zero)
		return null;

	byte[] image = null;
	try
	{
		// The array length comes from the native size for the same format, so the copy never
		// exceeds it.
		image = new byte[PRINORA_WrapDotNetPINVOKE.Image_GetAsSize(swigCPtr, (int)i_ImageFormat)];
		if (image == null)
			throw new Exception("Couldn't create the image data");
		System.Runtime.InteropServices.Marshal.Copy(intPtr, image, 0, image.Length);
	}
	catch(Exception e)
	{
		System.Console.WriteLine("Exception for GetAs :\n" +
			e.Message);
		return null;
	}

	return image;
  }

/**   
 * Gets the image size in the specified format.<br>
*/  
  internal int GetAsSize(ImageFormat i_ImageFormat) {
    return (int)PRINORA_WrapDotNetPINVOKE.Image_GetAsSize(swigCPtr, (int)i_ImageFormat);
  }
  public enum PixelFormat {
    GRAY_8,
  }
}

}
