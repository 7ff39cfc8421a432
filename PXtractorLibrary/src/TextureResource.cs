/*
 * Models one texture resource: its dimensions, pixel format, sampling settings and raw image
 * bytes. The nullable properties are the ones that exist only in some file versions and stay null
 * when a version omits them. BitmapFileExtension inspects the leading bytes of TextureData to
 * choose a file extension for export.
 */
namespace PXtractorLibrary;

public class TextureResource : BaseResource
{
    public override PXClassID FileType => PXClassID.TEXTURE_RESOURCE;

    /// <summary>
    /// When read by TextureResourceReader, this stays null for version 12 files, which lack the
    /// value.
    /// </summary>
    public int? HeaderUnknown1 { get; set; }
    public int TextureWidth { get; set; }
    public int TextureHeight { get; set; }
    public PX_PIXELFORMAT Pixelformat { get; set; }

    /// <summary>
    /// Byte count of TextureData as stored in the file; the reader reads exactly this many bytes
    /// into TextureData.
    /// </summary>
    public int TextureSize { get; set; }

    public PX_TEXTURE_ADDRESS? WrapX { get; set; }
    public PX_TEXTURE_ADDRESS? WrapY { get; set; }
    public PX_TEXTURE_ADDRESS? WrapZ { get; set; }
    public PX_FILTER? Filter { get; set; }
    public PX_TEXTURE_MAP_TYPE? TextureMapType { get; set; }
    public byte Type { get; set; }
    public byte MipMapCount { get; set; }
    public PX_TEXTURE_QUALITY_PRIORITY QualityPriority { get; set; }
    public PX_TEXTURE_FILE_FORMAT FileFormat { get; set; }
    public byte[] TextureData { get; set; }

    /// <summary>
    /// Signatures are tested in the order DDS, CRN, JPEG; for example, data starting with 0x48 0x78
    /// gives "crn". The length checks require three bytes for DDS and JPEG and two for CRN, and
    /// shorter or unmatched data gives an empty string.
    /// </summary>
    public string BitmapFileExtension
    {
        get
        {
            // DDS files start with 'DDS'
            if (TextureData.Length > 2 &&
                TextureData[0] == 0x44 && //D
                TextureData[1] == 0x44 && //D
                TextureData[2] == 0x53) //S
            {
                return "dds";
            }

            // CRN files start with 'Hx'
            if (TextureData.Length > 1 &&
                TextureData[0] == 0x48 && //H
                TextureData[1] == 0x78) //x
            {
                return "crn";
            }

            // JPEG files start with ÿØÿ
            if (TextureData.Length > 2 && TextureData[0] == 0xFF && TextureData[1] == 0xd8 && TextureData[2] == 0xff)
                return "jpg";

            // Unknown
            return string.Empty;
        }
    }
}
