// The texture resource files name this namespace; nothing in it is called yet.
namespace PXtractorLibrary.Services;
