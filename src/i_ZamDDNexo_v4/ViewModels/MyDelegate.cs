/*
 * Declares a parameterless, void-returning delegate type for the view models.
 */
namespace i_ZamDDNexo_v4.ViewModels
{
    public delegate void MyDelegate();
}
