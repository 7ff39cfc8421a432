/*
 * The application start-up settings that newer SDKs generate; written out for .NET Framework.
 */
namespace SSO_Extract;

internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
