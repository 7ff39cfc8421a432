namespace PXtractorLibrary;

public enum PX_TEXTURE_FILE_FORMAT : byte
{
    PX_TFF_JPG = 0x1,
    PX_TFF_TGA = 0x2,
    PX_TFF_PNG = 0x3,
    PX_TFF_DDS = 0x4,
    PX_TFF_DDS_MIPMAPS = 0x20,
    PX_TFF_DTX = 0x22,
    PX_TFF_PVR3 = 0x23 // PVRTc compressed, not sure if this fits here
}
