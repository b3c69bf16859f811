/*
 * Drives simulated acquisitions through a Recorder and checks what callers receive. Covered are
 * live frames with placement hints and error masks, best and all captures per descriptor,
 * segmented images, templates in two formats, image copies, bitmap conversion, and ISO or WSQ
 * export. xUnit builds a fresh test class per test, and Recorder.Open builds its own core with
 * SIM-1 initialized, so no capture state carries between tests. Tests needing finished captures go
 * through Run, which steps the acquisition until it completes; the others call StartOrContinue and
 * CaptureImage by hand to see intermediate frames.
 */
using System.Drawing;
using System.Linq;
using System.Text;
using ralsalio.prinora.api;
using Xunit;
using T = ralsalio.prinora.api.BiometricItemType;

namespace ralsalio.prinora.api.Tests
{
    public class CaptureTests
    {
        /// <summary>
        /// Open registers this recorder as the acquisition, item and live listener, so its lists
        /// fill only with the current test's events.
        /// </summary>
        private readonly Recorder events = new Recorder();
        /// <summary>
        /// The tests use it as the query descriptor for slap captures of several types (right four,
        /// both thumbs, both forefingers), not only SLAP_ALL, while a SLAP_LEFT_FOUR descriptor
        /// does not match a right-four capture.
        /// </summary>
        private static readonly AcquisitionDescriptor Slaps = new AcquisitionDescriptor(AcquisitionType.SLAP_ALL);

        /// <summary>
        /// The loop exits only once the state reads COMPLETED; each pass calls StartOrContinue and
        /// then, if the state is CAPTURING_DATA, CaptureImage.
        /// </summary>
        private Acquisition Run(AcquisitionType type, string config = "")
        {
            Acquisition acq = events.Open(type, config);
            while (acq.GetAcquisitionState() != AcquisitionState.COMPLETED)
            {
                acq.StartOrContinue();
                // The state is re-read after StartOrContinue, so CaptureImage runs only in
                // CAPTURING_DATA; any other state goes straight back to StartOrContinue.
                if (acq.GetAcquisitionState() == AcquisitionState.CAPTURING_DATA) acq.CaptureImage();
            }
            return acq;
        }

        [Fact]
        public void LiveFramesShowPlacement()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_LEFT_FOUR);
            // One StartOrContinue on a left-four slap is expected to deliver two live frames:
            // first one placed too high with an error mask, then one placed correctly with no
            // mask.
            acq.StartOrContinue();
            Image mask = events.Frames[0].GetErrorMask();
            byte[] pixels = mask.GetPixels();
            // With one byte per pixel, a 640-wide mask of height h gives 640*h/4 bytes, which is
            // exactly its first h/4 rows.
            int quarter = mask.GetWidth() * mask.GetHeight() / 4;

            Assert.Equal(2, events.Frames.Count);
            Assert.Equal(PlacementInformation.PLACEMENT_TOO_HIGH, events.Frames[0].GetPlacementInformation());
            Assert.True(events.Frames[0].HasErrorMask());
            Assert.Equal(640, mask.GetWidth());
            // Marked pixels (255) must fall inside those first rows, and every byte after them
            // must be zero.
            Assert.Contains((byte)255, pixels.Take(quarter));
            Assert.All(pixels.Skip(quarter), p => Assert.Equal(0, p));
            Assert.Equal(PlacementInformation.PLACEMENT_OK, events.Frames[1].GetPlacementInformation());
            Assert.False(events.Frames[1].HasErrorMask());
            Assert.False(events.Frames[1].IsTooStretched());
        }

        [Fact]
        public void ARolledFingersFirstFrameIsTooStretched()
        {
            Acquisition acq = events.Open(AcquisitionType.ROLLED_ALL);
            // For a rolled acquisition the first frame is flagged too stretched even though
            // placement is OK and no mask is set; frame images carry the acquisition's descriptor.
            acq.StartOrContinue();

            Assert.True(events.Frames[0].IsTooStretched());
            Assert.Equal(PlacementInformation.PLACEMENT_OK, events.Frames[0].GetPlacementInformation());
            Assert.False(events.Frames[0].HasErrorMask());
            Assert.False(events.Frames[1].IsTooStretched());
            Assert.True(events.FrameImages[0].GetAcquisitionDescriptor().IsActivated(T.BIOITEM_TYPE_ROLLED_LEFT_THUMB));
            Assert.Equal(320, events.FrameImages[1].GetHeight());
        }

        [Fact]
        public void BestCapturesAreOnePerGroupAndAllCapturesKeepRetakes()
        {
            // Open places this option after the STUB/DEVICES line, so quality 70 applies to this
            // acquisition's core.
            Acquisition acq = events.Open(AcquisitionType.SLAP_RIGHT_FOUR, "OPTION/TOOLS_QUALITY=70");
            // Two start-and-capture rounds of the same group give one best capture and two entries
            // in all captures.
            acq.StartOrContinue();
            acq.CaptureImage();
            acq.StartOrContinue();
            acq.CaptureImage();

            BiometricData[] best = acq.GetBestCaptures(Slaps);
            BiometricData[] all = acq.GetAllCaptures(Slaps);

            Assert.True(acq.HasCaptures(Slaps));
            Assert.False(acq.HasCaptures(new AcquisitionDescriptor(AcquisitionType.SLAP_LEFT_FOUR)));
            Assert.Single(best);
            Assert.Equal(2, all.Length);
            // A null descriptor yields null, not an empty array, from both queries.
            Assert.Null(acq.GetBestCaptures(null));
            Assert.Null(acq.GetAllCaptures(null));
            // Reading captures does not remove them.
            Assert.True(acq.HasCaptures(Slaps));
            // The best capture's template is expected to equal the second, retaken entry's.
            Assert.Equal(all[1].GetTemplate(T.BIOITEM_TYPE_FLAT_RIGHT_FORE, TemplateFormat.PROPRIETARY),
                         best[0].GetTemplate(T.BIOITEM_TYPE_FLAT_RIGHT_FORE, TemplateFormat.PROPRIETARY));
        }

        [Fact]
        public void ACaptureHoldsItsImageAndSegments()
        {
            BiometricData[] best = Run(AcquisitionType.SLAP_ALL).GetBestCaptures(Slaps);
            BiometricData right = best[0];

            // SLAP_ALL yields three best captures: two at 640x400 and one at 320x400. best[0]
            // holds the right-hand fingers and best[2] the left thumb.
            Assert.Equal(new[] { "640x400", "640x400", "320x400" }, best.Select(b => b.GetImage().GetWidth() + "x" + b.GetImage().GetHeight()).ToArray());
            Assert.True(right.HasImage());
            Assert.True(right.GetDescriptor().IsActivated(T.BIOITEM_TYPE_FLAT_RIGHT_LITTLE));
            Assert.False(right.GetDescriptor().IsActivated(T.BIOITEM_TYPE_FLAT_LEFT_LITTLE));
            Assert.True(right.HasSegmentedImage(T.BIOITEM_TYPE_FLAT_RIGHT_RING));
            Assert.False(right.HasSegmentedImage(T.BIOITEM_TYPE_FLAT_RIGHT_THUMB));
            // A segmented finger here is 160 wide, a quarter of the 640-wide four-finger image.
            Assert.Equal(160, right.GetSegmentedImage(T.BIOITEM_TYPE_FLAT_RIGHT_RING).GetWidth());
            Assert.True(best[2].HasSegmentedImage(T.BIOITEM_TYPE_FLAT_LEFT_THUMB));
        }

        [Fact]
        public void TemplatesComeInBothFormats()
        {
            BiometricData thumbs = Run(AcquisitionType.SLAP_BOTH_THUMBS).GetBestCaptures(Slaps)[0];

            byte[] iso = thumbs.GetTemplate(T.BIOITEM_TYPE_FLAT_LEFT_THUMB, TemplateFormat.ISO_19794_2_2005);
            byte[] own = thumbs.GetTemplate(T.BIOITEM_TYPE_FLAT_RIGHT_THUMB, TemplateFormat.PROPRIETARY);

            // Both template forms are checked only through fixed bytes: the ISO header and the
            // bytes at offsets 24 and 25. In the proprietary form, byte 0 is the finger's
            // BiometricItemType value and byte 1 lies in 1..100.
            Assert.Equal("FMR\0 20\0", Encoding.ASCII.GetString(iso, 0, 8));
            Assert.Equal(6, iso[24]);
            Assert.Equal(0, iso[25]);
            Assert.Equal((byte)T.BIOITEM_TYPE_FLAT_RIGHT_THUMB, own[0]);
            Assert.InRange(own[1], 1, 100);
            // HasTemplate is true for a covered finger even in a format not yet fetched. It is
            // false for a finger outside the capture, where GetTemplate returns null instead of
            // throwing.
            Assert.True(thumbs.HasTemplate(T.BIOITEM_TYPE_FLAT_RIGHT_THUMB, TemplateFormat.ISO_19794_2_2005));
            Assert.False(thumbs.HasTemplate(T.BIOITEM_TYPE_FLAT_RIGHT_FORE, TemplateFormat.ISO_19794_2_2005));
            Assert.Null(thumbs.GetTemplate(T.BIOITEM_TYPE_FLAT_RIGHT_FORE, TemplateFormat.PROPRIETARY));
        }

        [Fact]
        public void AnImageCopySurvivesItsSource()
        {
            Image image = Run(AcquisitionType.SLAP_BOTH_FOREFINGERS).GetBestCaptures(Slaps)[0].GetImage();
            // The middle copy is disposed while the copy made from it stays readable with the
            // source's pixels, so each copy holds its own data.
            Image copy = new Image(image);
            Image second = new Image(copy);
            copy.Dispose();

            Assert.Equal(image.GetPixels(), second.GetPixels());
            // 320x400 at 8 bits per pixel gives 128000 bytes.
            Assert.Equal(320 * 400, second.GetPixels().Length);
            Assert.Equal(8, second.GetBitsPerPixel());
            Assert.Equal(500f, second.GetResolution());
            Assert.Equal(Image.PixelFormat.GRAY_8, second.GetPixelFormat());
            Assert.True(second.GetAcquisitionDescriptor().IsActivated(T.BIOITEM_TYPE_FLAT_RIGHT_FORE));
            Assert.False(second.GetAcquisitionDescriptor().IsActivated(T.BIOITEM_TYPE_FLAT_RIGHT_MIDDLE));
        }

        [Fact]
        public void AnImageBecomesABitmap()
        {
            Image image = Run(AcquisitionType.HAND).GetBestCaptures(new AcquisitionDescriptor(AcquisitionType.HAND))[0].GetImage();

            Bitmap bitmap = image.GetDotNetImage();

            Assert.Equal(new Size(640, 800), bitmap.Size);
            // The corner pixel must be pure white and the centre pixel darker, with its red
            // channel under 200.
            Assert.Equal(Color.FromArgb(255, 255, 255), bitmap.GetPixel(0, 0));
            Assert.True(bitmap.GetPixel(320, 400).R < 200);
        }

        [Fact]
        public void AnImageExportsAsIsoOrWsq()
        {
            Image image = Run(AcquisitionType.SLAP_RIGHT_FOUR).GetBestCaptures(Slaps)[0].GetImage();

            byte[] iso = image.GetAs(ImageFormat.ISO_19794_4_2005);
            byte[] wsq = image.GetAs(ImageFormat.WSQ);

            Assert.Equal("FIR\0 10\0", Encoding.ASCII.GetString(iso, 0, 8));
            // ISO export is a 46-byte header followed by the pixels unchanged: 46 + 640*400 =
            // 256046 bytes.
            Assert.Equal(46 + 640 * 400, iso.Length);
            Assert.Equal(image.GetPixels(), iso.Skip(46).ToArray());
            // WSQ output is checked only through its first four and last two bytes and through the
            // size text found somewhere in the stream.
            Assert.Equal(new byte[] { 0xFF, 0xA0, 0xFF, 0xA8 }, wsq.Take(4).ToArray());
            Assert.Equal(new byte[] { 0xFF, 0xA1 }, wsq.Skip(wsq.Length - 2).ToArray());
            Assert.Contains("WIDTH 640 HEIGHT 400", Encoding.ASCII.GetString(wsq));
        }
    }
}
