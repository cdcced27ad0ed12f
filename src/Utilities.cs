/*
 * Static helpers: numeric-string checks and a mapping from the primary screen's working area to a
 * ScreenResolution value, which frmMain uses to rearrange its controls.
 */
namespace PocketCallBouncer
{
    public class Utilities
    {
        /// <summary>
        /// Returns false for null or empty input, otherwise the result of IsNumeric.
        /// </summary>
        public static bool IsNumericDecimalAndHasData(string theValue)
        {
            if (string.IsNullOrEmpty(theValue))
            {
                return false;
            }
            else
            {
                return IsNumeric(theValue);
            }
        }

        public static bool IsNumeric(string MayBeANum)
        {

            try
            {
                if (string.IsNullOrEmpty(MayBeANum)) return false;
                // Parsing uses the current culture, and any failure, including overflow, lands in
                // the catch and gives false, e.g. "12.5" is true and "555-1234" is false.
                double.Parse(MayBeANum);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static ScreenResolution GetCurrentScreenSize()
        {
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.PrimaryScreen;
            // The working area's Top is added so the strip above it counts toward the height, e.g.
            // Top 26 plus Height 294 gives 320.
            int height = screen.WorkingArea.Height + screen.WorkingArea.Top;
            int width = screen.WorkingArea.Width;

            // Width is matched first, then height within that width.
            switch (width)
            {
                case 240:
                    switch (height)
                    {
                        case 240:
                            return ScreenResolution.R240x240;
                        case 320:
                            return ScreenResolution.R240x320;
                        case 400:
                            return ScreenResolution.R240x400;
                    }
                    break;
                case 320:
                    switch (height)
                    {
                        case 320:
                            return ScreenResolution.R320x320;
                    }
                    break;
                case 480:
                    switch (height)
                    {
                        case 480:
                            return ScreenResolution.R480x480;
                        case 640:
                            return ScreenResolution.R480x640;
                        case 800:
                            return ScreenResolution.R480x800;
                    }
                    break;
            }
            // Any pair not listed, e.g. width 320 with height 240, falls through to here.
            return ScreenResolution.Unsupported;
        }

    }
}
