using System.Drawing;
using System.IO;

/// <summary>
/// Loads images by resource id from the res folder beside the program (&lt;id&gt;.bmp, .png,
/// .jpg, .ico), and PNG files by path. A resource that is not there gives null.
/// </summary>
internal class ImageFetcher
{
    public static readonly string resourceFolder =
        Path.Combine(Path.GetDirectoryName(typeof(ImageFetcher).Assembly.Location), "res");

    public static string resourcePath(int id, string extension)
    {
        return Path.Combine(resourceFolder, id + extension);
    }

    public Image getImageFromBitmapResource(int id)
    {
        return load(resourcePath(id, ".bmp"));
    }

    public Image getImageFromPngResource(int id)
    {
        return load(resourcePath(id, ".png"));
    }

    public Image getImageFromJpegResource(int id)
    {
        return load(resourcePath(id, ".jpg"));
    }

    public unsafe Image getImageFromPngFile(std.wstring* path)
    {
        return load(StringConverter.convert(path));
    }

    /// <summary>The file is read into memory first, so it is not kept open.</summary>
    private static Image load(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
    }
}
