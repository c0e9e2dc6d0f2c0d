/*
 * Scales a width and height pair in place so the longer side becomes the thumbnail size and the
 * shorter side keeps the aspect ratio.
 */
namespace LiteRecorderCommon
{
    public static class ScalingUtil
    {
        public static void ScaleToThumbnailSizeWithAspectRatio(ref int width, ref int height, int thumbnailSize)
        {
            int newWidth;
            int newHeight;

            // Figure out whether we're horizontal (aka landscape) or vertical (aka portrait)
            if (width > height)
            {
                // Horizontal
                newWidth = thumbnailSize;
                // Integer division truncates, so 1920x1080 at size 200 gives 1080*200/1920 =
                // 112.5, stored as 112.
                newHeight = (height * thumbnailSize) / width;
            }
            else
            {
                // Vertical
                newWidth = (width * thumbnailSize) / height;
                newHeight = thumbnailSize;
            }

            width = newWidth;
            height = newHeight;
        }
    }
}
