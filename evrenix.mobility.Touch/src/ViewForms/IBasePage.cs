/*
 * Contract for pages exposing a single ApplyOnAppearing method that other code can call.
 */
namespace evrenix.mobility.Touch.ViewForms
{
    public interface IBasePage
    {
        void ApplyOnAppearing();
    }
}
